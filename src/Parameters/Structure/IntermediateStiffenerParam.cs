/*
 * Registers a Grasshopper parameter that carries intermediate stiffener values one item at a time.
 * It has its own icon and sits in the third exposure band alongside the edge stiffener parameter.
 */
using Grasshopper;
using Grasshopper.Kernel;
using TeldaVel.DataTypes.Structure;
using TeldaVel.Resources.Strings.Struct;
using TeldaVel.Util;
using System.Drawing;
using System;

namespace TeldaVel.Parameters.Structure
{
    public class IntermediateStiffenerParam
        : GH_Param<IntermediateStiffenerType>
    {
        public IntermediateStiffenerParam()
            : base(
                IntermediateStiffener.IntermediateStiffenerName,
                IntermediateStiffener.IntermediateStiffenerNick,
                IntermediateStiffener.IntermediateStiffenerDesc,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Saved definitions find this parameter by this GUID, so it must stay fixed and unique.
        /// </summary>
        public override Guid ComponentGuid => new Guid("50d75dce-1118-473d-8688-31599b0aef00");

        protected override Bitmap Icon => Properties.Resources.IntermedierStiffenerParameter;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
