/*
 * Exposes edge supports as a Grasshopper parameter that binds DataTypes.SupportEdgeType to
 * SupportEdge. It draws them by passing both viewport passes to inherited helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using Rhino.Geometry.Intersect;
using ConSteel.ModelObjects;
using TeldaVel.Resources.Strings.Struct;

namespace TeldaVel.Parameters
{
    public class CSSupportEdgeParam : BaseCSPreviewableParam<DataTypes.SupportEdgeType, SupportEdge>
    {
        /// <summary>
        /// Edge is the resource class from the Struct strings namespace, and its three entries give
        /// the name, nickname and description.
        /// </summary>
        public CSSupportEdgeParam()
            : base(Edge.SupportEdgeName,
                Edge.SupportEdgeNick,
                Edge.SupportEdgeDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// This Guid identifies the parameter in saved files, so keep it unchanged.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b2f04b5e-bce2-4ff9-aebc-cede75a9f933"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.EdgeSupportParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Both passes forward the preview arguments untouched.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
