/*
 * Grasshopper parameter for rigid bodies, built on the shared previewable base that is generic
 * over the wrapper and the model type. Besides its labels, identifier, icon and fourth exposure
 * band, it overrides both viewport draw methods so they use Grasshopper's standard mesh and wire
 * preview of the parameter's data.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Resources.Strings.Struct;
using TeldaVel.Util;
using System;
using System.Drawing;

namespace TeldaVel.Parameters
{
    public class RigidBodyParam : BaseCSPreviewableParam<RigidBodyType, ConSteel.ModelObjects.Structural.RigidBody>
    {
        public RigidBodyParam()
            : base(
                  name: RigidBody.RigidBodyName,
                  nickname: RigidBody.RigidBodyNick,
                  description: RigidBody.RigidBodyDesc,
                  category: "Pangolin",
                  subCategory: "00 | Parameters")
        { }

        public override Guid ComponentGuid => new Guid("268041e6-3d43-4388-b57f-e85b1a3cb798");
        protected override Bitmap Icon => Properties.Resources.RigidbodyParameter;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Both overrides pass straight to Grasshopper's built-in preview helpers, which draw the
        /// stored data that can be previewed.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
