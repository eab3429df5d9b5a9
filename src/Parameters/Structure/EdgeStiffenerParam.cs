/*
 * Registers an item-access Grasshopper parameter for edge stiffener values. It is placed in the
 * third exposure band, with its labels taken from string resources.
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
    public class EdgeStiffenerParam
        : GH_Param<EdgeStiffenerType>
    {
        public EdgeStiffenerParam()
            : base(
                EdgeStiffener.EdgeStiffenerName,
                EdgeStiffener.EdgeStiffenerNick,
                EdgeStiffener.EdgeStiffenerDesc,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Must stay constant, because saved definitions look the parameter up by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3396807f-08ff-4f65-b644-f978150635ac");

        protected override Bitmap Icon => Properties.Resources.EdgeStiffenerParameter;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
