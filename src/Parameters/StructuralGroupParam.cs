/*
 * Grasshopper parameter for structural groups, built on the shared base parameter that is generic
 * over the wrapper and the model type. Only its labels, identifier, icon and sixth exposure band
 * are set here, and all data behaviour comes from that base.
 */
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Resources.Strings.Struct;
using TeldaVel.Util;
using System;
using System.Drawing;

namespace TeldaVel.Parameters
{
    public class StructuralGroupParam :
        BaseCSParam<StructuralGroupType, ConSteel.ModelObjects.Structural.StructuralGroup>
    {
        public StructuralGroupParam()
            : base(
                  name: StructuralGroup.StructuralGroupName,
                  nickname: StructuralGroup.StructuralGroupNick,
                  description: StructuralGroup.StructuralGroupDesc,
                  category: "Pangolin",
                  subCategory: "00 | Parameters")
        { }

        /// <summary>
        /// Grasshopper matches this parameter in saved files by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3479971a-e7ba-4bc8-9582-9e0d00ce490a");
        protected override Bitmap Icon => Properties.Resources.StructuralGroupParameter;
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
