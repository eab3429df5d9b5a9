/*
 * Exposes values typed as ISurfaceLoadBearing as one Grasshopper parameter wrapped by
 * DataTypes.SurfaceLoadBearingType. Any implementation of that type can travel through it and is
 * previewed by inherited helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using Rhino.Geometry.Intersect;
using TeldaVel.Resources.Strings.Param;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Parameters
{
    public class CSSurfaceLoadBearingParam : BaseCSPreviewableParam<DataTypes.SurfaceLoadBearingType, ISurfaceLoadBearing>
    {
        /// <summary>
        /// The labels come from the SurfaceLoadBearingParam resource class in the Param strings
        /// namespace.
        /// </summary>
        public CSSurfaceLoadBearingParam()
            : base(SurfaceLoadBearingParam.SurfaceLoadBearingName,
                SurfaceLoadBearingParam.SurfaceLoadBearingNick,
                SurfaceLoadBearingParam.SurfaceLoadBearingDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("23d94bbf-126b-4636-b79a-ea8088dfbd76"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.SurfaceLoadBearingObjectParameter;
            }
        }

        /// <summary>
        /// Senary shares the sixth toolbar section with the structural object and global settings
        /// parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// The viewport passes are forwarded unchanged.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
