/*
 * Provides Grasshopper viewport preview for wrapped model objects that sit on a layer, and can
 * recolour that preview from the layer's own style. Each public draw call builds new preview
 * arguments. It swaps in the layer colour when the global preview-colour override is on and the
 * layer has its own style, then hands off to the abstract drawing method that each subclass
 * supplies. The clipping box reuses the bounding box that each subclass must provide.
 */
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Util;
using Rhino.Geometry;
using System.Drawing;

namespace TeldaVel.DataTypes
{
    public abstract class BaseCSLayeredType<T> :
        BaseCSType<T>,
        IGH_PreviewData
        where T : ConSteel.ModelObjects.ILayered, ConSteel.ModelObjects.IValidable, ConSteel.ModelObjects.IModelObject
    {
        public BoundingBox ClippingBox => Boundingbox;
        public abstract BoundingBox Boundingbox { get; }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // New arguments are built from the caller's viewport, pipeline, material and meshing
            // settings before any colour is applied.
            GH_PreviewMeshArgs derivedArgs = new GH_PreviewMeshArgs(args.Viewport, args.Pipeline, args.Material, args.MeshingParameters);

            Color color = Color.Black;
            // The colour starts as black and is only used when the override is on and the helper
            // returns true; otherwise the material is passed on untouched.
            if (GlobalMenuItemContainer.PreviewColorOverride && TryGetCustomColorFromCSStyle(ref color))
            {
                derivedArgs.Material.Diffuse = color;
                // Emission is set to black, so the tint comes from the diffuse colour set just
                // above.
                derivedArgs.Material.Emission = Color.Black;
            }

            DrawViewportMeshesDerived(derivedArgs);
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            GH_PreviewWireArgs derivedArgs;

            Color color = Color.Black;
            // Same rule as for meshes; when it fails, the caller's wire colour is kept.
            if (GlobalMenuItemContainer.PreviewColorOverride && TryGetCustomColorFromCSStyle(ref color))
            {
                derivedArgs = new GH_PreviewWireArgs(args.Viewport, args.Pipeline, color, args.Thickness);
            }
            else
            {
                derivedArgs = new GH_PreviewWireArgs(args.Viewport, args.Pipeline, args.Color, args.Thickness);
            }

            DrawViewportWiresDerived(derivedArgs);
        }

        protected abstract void DrawViewportMeshesDerived(GH_PreviewMeshArgs args);
        protected abstract void DrawViewportWiresDerived(GH_PreviewWireArgs args);

        /// <summary>
        /// Returns true only when the value's layer is a Layer, has a non-null style and has
        /// UseTypeStyle set to false. A layer of another type, or a null layer, gives null through
        /// the as-cast and the null-conditional, so the result is false.
        /// </summary>
        private bool TryGetCustomColorFromCSStyle(ref Color color)
        {
            var layer = Value.Layer as Layer;
            var style = layer?.Style;

            if (style != null && !layer.UseTypeStyle)
            {
                // The style colour is stored as a packed ARGB value and is unpacked into a
                // System.Drawing colour.
                color = Color.FromArgb(style.Color.ARGB);

                return true;
            }

            return false;
        }
    }
}
