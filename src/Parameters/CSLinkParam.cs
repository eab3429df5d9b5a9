/*
 * Exposes Link model objects as a Grasshopper parameter that pairs DataTypes.LinkType with Link.
 * It takes its labels from the LinkParam resource class and draws links through the inherited
 * preview helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel.Special;
using ConSteel.ModelObjects.Sections;
using Rhino.Geometry.Intersect;
using TeldaVel.Resources.Strings.Param;

namespace TeldaVel.Parameters
{
    public class CSLinkParam : BaseCSPreviewableParam<DataTypes.LinkType, Link>
    {
        /// <summary>
        /// LinkParam is imported by namespace, so the label lookups need no full resource path.
        /// </summary>
        public CSLinkParam()
            : base(LinkParam.LinkName,
                LinkParam.LinkNick,
                LinkParam.LinkDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("c4c4b784-55f7-4160-a992-bf84ef4b56bc"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LinkParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// The mesh and wire passes are forwarded unchanged, so any change to how links look
        /// belongs in the inherited helpers.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
