/*
 * Exposes point supports as a Grasshopper parameter that binds DataTypes.SupportPointType to
 * SupportPoint. It draws them through inherited preview helpers during viewport redraws.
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
using Rhino;

namespace TeldaVel.Parameters
{
    public class CSSupportPointParam : BaseCSPreviewableParam<DataTypes.SupportPointType, SupportPoint>
    {
        /// <summary>
        /// Localized resource entries supply the labels, and the two literals place it in the
        /// shared Pangolin parameter panel.
        /// </summary>
        public CSSupportPointParam()
            : base(Resources.Strings.Struct.SupportPoint.SupportPointName,
                Resources.Strings.Struct.SupportPoint.SupportPointNick,
                Resources.Strings.Struct.SupportPoint.SupportPointDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("dc6422f9-dd7d-4ec0-80d8-df2787967ed0"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PointSupportParameter;
            }
        }
        /// <summary>
        /// Fourth section, together with the other support and structural member parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// The shaded and wire passes each forward to their inherited counterpart.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
