/*
 * Exposes Section objects as a Grasshopper parameter that binds DataTypes.SectionType to Section.
 * It previews them by forwarding both viewport passes to inherited helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Sections;
using Rhino.Geometry.Intersect;

namespace TeldaVel.Parameters
{
    public class CSSectionParam : BaseCSPreviewableParam<DataTypes.SectionType, Section>
    {
        public CSSectionParam()
            : base(Resources.Strings.Struct.Section.SectionName,
                Resources.Strings.Struct.Section.SectionNick,
                Resources.Strings.Struct.Section.SectionDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Fixed Guid that saved definitions use to restore this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("05150080-9298-46dd-bcce-2882e82cbceb"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.SectionParameter;
            }
        }
        /// <summary>
        /// Tertiary gives sections the third toolbar section, between the materials and the
        /// structural members.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Each pass is forwarded unchanged with its preview arguments.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
