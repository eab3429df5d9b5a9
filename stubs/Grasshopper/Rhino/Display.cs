// Stand-in for RhinoCommon's document and display (Rhino.RhinoDoc, Rhino.Display, Rhino.DocObjects.Tables), written from TeldaVel's callers. There is no Rhino view: draw calls do nothing.
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        internal RhinoDoc() { }
        // the stand-in host has one document, with no view
        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public ViewTable Views { get; } = new ViewTable();
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ViewTable
    {
        internal ViewTable() { }
        public RhinoView ActiveView => null;
    }
}

namespace Rhino.Display
{
    public class RhinoView
    {
        internal RhinoView() { }
        public Bitmap CaptureToBitmap(Size size) => null;
    }

    public class RhinoViewport
    {
        internal RhinoViewport() { }
        public Point3d CameraLocation { get; internal set; }
    }

    public class DisplayMaterial
    {
        internal DisplayMaterial() { }
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }
        public Color Diffuse { get; set; }
        public Color Emission { get; set; }
        internal double Transparency { get; }
    }

    public class Text3d
    {
        public Text3d(string text, Plane plane, double height) { Text = text; TextPlane = plane; Height = height; }
        public string Text { get; set; }
        public Plane TextPlane { get; set; }
        internal double Height { get; }
        // the extent of the text line, estimated at 0.6 height per character
        public BoundingBox BoundingBox => new BoundingBox(new[]
            { TextPlane.Origin, TextPlane.PointAt(0.6 * Height * (Text?.Length ?? 0), Height) });
    }

    public class DisplayPipeline
    {
        internal DisplayPipeline() { }
        // returns whether the line was drawn: never, there is no view (DiaphragmType discards the result)
        public bool DrawLine(Line line, Color color) => false;
        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) { }
        public void DrawArc(Arc arc, Color color) { }
        public void DrawCurve(Curve curve, Color color) { }
        public void DrawCurve(Curve curve, Color color, int thickness) { }
        public void DrawPoint(Point3d point, Color color) { }
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
        public void DrawMeshWires(Mesh mesh, Color color) { }
        public void Draw2dText(string text, Color color, Point3d worldPosition, bool middleJustified) { }
        public void Draw2dText(string text, Color color, Point3d worldPosition, bool middleJustified, int height) { }
        public void EnableDepthTesting(bool enable) { }
    }
}
