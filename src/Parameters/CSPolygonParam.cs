/*
 * Exposes Polygon geometry as a Grasshopper parameter wrapped by CSPolygonType, which resolves
 * through the DataTypes import. Polygons are previewed through the inherited mesh and wire
 * helpers.
 */
using System;
using TeldaVel.DataTypes;

using System.Drawing;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.Kernel.Parameters;

namespace TeldaVel.Parameters
{
    public class CSPolygonParam : BaseCSPreviewableParam<CSPolygonType, Polygon>
    {
        public CSPolygonParam()
            : base(Resources.Strings.Geometry.Polygon.Polygon_Name,
                Resources.Strings.Geometry.Polygon.Polygon_Nick,
                Resources.Strings.Geometry.Polygon.Polygon_Description,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("d2bcc54f-6d93-4bb2-818f-e813d7772fbf"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PolygonParameter;
            }
        }

        /// <summary>
        /// Primary places it in the first toolbar section, ahead of the material, section and
        /// structural parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Both overrides only forward the preview arguments, so changes to how polygons look
        /// belong in the helpers.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
