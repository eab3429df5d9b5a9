/*
 * Exposes plate supports as a Grasshopper parameter that binds DataTypes.SupportPlateType to
 * SupportPlate. It previews them through the inherited mesh and wire helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using Rhino.Geometry.Intersect;

namespace TeldaVel.Parameters
{
    public class CSSupportPlateParam : BaseCSPreviewableParam<DataTypes.SupportPlateType, SupportPlate>
    {
        public CSSupportPlateParam()
            : base(Resources.Strings.Struct.SupportPlate.SupportPlateName,
                Resources.Strings.Struct.SupportPlate.SupportPlateNick,
                Resources.Strings.Struct.SupportPlate.SupportPlateDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// The Guid is persisted in saved definitions.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b583f5c6-2cf6-46f8-978f-5bc3cc2a86f5"); }
        }

        /// <summary>
        /// The resource is named PlateSupportParameter, with the words in the reverse order of the
        /// class name, so keep both in step when renaming.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PlateSupportParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Rhino draws meshes and wires in separate passes, and both are delegated with unchanged
        /// arguments.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
