// Stand-in for Grasshopper's preview plumbing (Grasshopper.Kernel: preview interfaces and argument classes, GH_PreviewUtil), written from TeldaVel's callers; nothing is drawn.
using System.Drawing;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_PreviewArgs { }

    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        /// <summary>
        /// Nothing sets it, so it is always null; in Grasshopper the arguments carry the viewport
        /// that is being drawn.
        /// </summary>
        public RhinoViewport Viewport { get; }
    }

    public interface IGH_PreviewObject
    {
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color color, int thickness)
        {
            Viewport = viewport; Pipeline = pipeline; Color = color; Thickness = thickness;
        }

        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(RhinoViewport viewport, DisplayPipeline pipeline, DisplayMaterial material, MeshingParameters meshingParameters)
        {
            Viewport = viewport; Pipeline = pipeline; Material = material; MeshingParameters = meshingParameters;
        }

        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
        public MeshingParameters MeshingParameters { get; }
    }

    public class GH_PreviewUtil
    {
        public void Redraw() { }
    }
}
