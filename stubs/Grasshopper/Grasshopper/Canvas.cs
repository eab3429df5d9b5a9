// Stand-in for Grasshopper's canvas UI (Grasshopper.GUI, Grasshopper.GUI.Canvas, Grasshopper.Kernel.Attributes, attribute and convert helpers), written from TeldaVel's callers; nothing is drawn.
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        public GH_CanvasMouseEvent(MouseButtons button, PointF canvasLocation, Point controlLocation)
        {
            Button = button; CanvasLocation = canvasLocation; ControlLocation = controlLocation;
        }

        public MouseButtons Button { get; }
        public PointF CanvasLocation { get; }
        public Point ControlLocation { get; }
    }
}

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { Objects }
    public enum GH_ObjectResponse { Ignore }
    public enum GH_Palette { Black, Warning }

    public class GH_Canvas : Control { }

    public class GH_Capsule
    {
        private GH_Capsule() { }

        public Font Font { get; set; }

        /// <summary>
        /// Every argument is ignored here and Render below draws nothing, whereas Grasshopper's
        /// capsule is shaped from the boxes, palette, text and radius and painted on the canvas.
        /// </summary>
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, int highlight, int radius)
            => new GH_Capsule { Font = SystemFonts.DefaultFont };

        public void Render(Graphics graphics, bool selected, bool locked, bool hidden) { }
        public void Dispose() { }
    }
}



namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
        void ExpireLayout();
        void PerformLayout();
    }

    public static class GH_Convert
    {
        public static Rectangle ToRectangle(RectangleF rectangle) => Rectangle.Round(rectangle);
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
    {
        public GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }
        public RectangleF Bounds { get; set; }
        public bool Selected { get; set; }

        public void ExpireLayout() { }
        public void PerformLayout() => Layout();

        protected virtual void Layout() { }
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }
        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }

    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        public GH_ComponentAttributes(IGH_Component owner) : base(owner) { }

        /// <summary>
        /// The box is always 100 wide and 20 high per row of the longer parameter side, so 3 inputs
        /// and 1 output give 60. Grasshopper instead sizes component attributes from parameter
        /// names and icons.
        /// </summary>
        protected override void Layout()
        {
            int rows = System.Math.Max(1, System.Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count));
            Bounds = new RectangleF(0, 0, 100, 20 * rows);
        }
    }
}
