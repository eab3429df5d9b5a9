/*
 * Exposes structural plates as a Grasshopper parameter that binds DataTypes.PlateType to Plate. It
 * draws plates in the viewport by routing both preview passes to inherited helpers.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using System;
using System.Drawing;

using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using Rhino;
using Rhino.Geometry.Intersect;
using ConSteel.ModelObjects;

namespace TeldaVel.Parameters
{
    public class CSPlateParam : BaseCSPreviewableParam<DataTypes.PlateType, Plate>
    {
        public CSPlateParam()
            : base(Resources.Strings.Struct.Plate.Plate_Name,
                Resources.Strings.Struct.Plate.Plate_Nick,
                Resources.Strings.Struct.Plate.Plate_Description,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Grasshopper stores this Guid in saved definitions to recreate the parameter, so it must
        /// never change or collide with another Guid.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("70728885-8777-4e07-80e5-f3c0e6276360"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PlateParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// The mesh pass gives the shaded look and the wire pass gives the outlines. Both are
        /// delegated, so the two stay consistent.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
