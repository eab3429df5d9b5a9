/*
 * Registers an item-access Grasshopper parameter for section preview values. It is shown in the
 * third exposure band, with its labels taken from string resources.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Resources.Strings.Struct;
using TeldaVel.Util;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace TeldaVel.Parameters
{
    public class SectionPreviewParam
        : GH_Param<SectionPreviewType>
    {
        public SectionPreviewParam()
            : base(
                SectionPreview.SectionPreviewName,
                SectionPreview.SectionPreviewNick,
                SectionPreview.SectionPreviewDesc,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Saved definitions refer to the parameter through this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b2bc06b9-25a3-4a93-aad0-704a6314ce61");

        protected override Bitmap Icon => Properties.Resources.SectionPreviewParameter;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
