/*
 * Adds a clickable button strip under a Grasshopper component's standard body. Layout grows the
 * body and reserves the strip at its bottom. Render draws the button and stores the capsule's font
 * so the next Layout can measure the text. A left click inside the strip asks the owning component
 * to update its parameters.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

namespace TeldaVel.Components.Deconstruct
{
    public class DeconstructConsteelModelUpdateButton : GH_ComponentAttributes
    {
        private Font Font { get; set; }
        private DeconstructConsteelModel OwnerComponent { get; set; }
        public string ButtonText { get; private set; } = "Update output";
        private Rectangle ButtonBounds { get; set; }

        public DeconstructConsteelModelUpdateButton(DeconstructConsteelModel owner)
            : base(owner)
        {
            OwnerComponent = owner;
        }

        protected override void Layout()
        {
            base.Layout();

            // Until Render has stored a font, the text is taken as 72 wide and 0 high, so the
            // strip still gets its 22 pixel minimum height.
            Size size = new Size(72, 0);
            if (null != Font)
            {
                size = TextRenderer.MeasureText(ButtonText, Font);
            }

            Rectangle rectangle = GH_Convert.ToRectangle(Bounds);

            if (size.Width > rectangle.Width)
            {
                // Inflate widens both sides, so the width grows by twice the gap: text 100 wide
                // and a body 80 wide give a body 120 wide.
                rectangle.Inflate(size.Width - rectangle.Width, 0);
            }
            rectangle.Height += (size.Height < 22 ? 22 : size.Height);

            Rectangle buttonBounds = rectangle;
            // The button takes the bottom 22 pixels and is then shrunk by 2 pixels on every side,
            // leaving an 18 pixel high capsule.
            buttonBounds.Y = (rectangle.Bottom - 22);
            buttonBounds.Height = 22;
            buttonBounds.Inflate(-2, -2);

            Bounds = rectangle;
            ButtonBounds = buttonBounds;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Capsule gH_Capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, ButtonText, 2, 0);
                // Kept so that the next Layout measures the text with the font the capsule
                // actually draws it in.
                Font = gH_Capsule.Font;
                gH_Capsule.Render(graphics, Selected, Owner.Locked, false);
                gH_Capsule.Dispose();
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                {
                    OwnerComponent.UpdateParams();
                }
            }

            // The event is still passed to the base, so the click also reaches the default
            // handling.
            return base.RespondToMouseDown(sender, e);
        }
    }
}
