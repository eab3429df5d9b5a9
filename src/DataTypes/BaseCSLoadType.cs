/*
 * Shared base for load goo that makes previews follow the load case colour. DrawViewportMeshes and
 * DrawViewportWires pick a colour and hand it to the abstract derived draw methods, which draw
 * only the load's own geometry.
 */
using ConSteel.ModelObjects.Load;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Base Type for Loads. Make sure, that the Preview is based on the LoadCasedefinition
    /// </summary>
    public abstract class BaseCSLoadType<T> : BaseCSType<T>, IGH_PreviewData where T : ILoad
    {
        public abstract Rhino.Geometry.BoundingBox ClippingBox { get; }

        protected abstract void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, System.Drawing.Color colorOverride);

        protected abstract void DrawViewportWiresDerived(GH_PreviewWireArgs args, System.Drawing.Color colorOverride);

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            DrawViewportMeshesDerived(args, GetPreviewColor(args.Material.Diffuse));
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            DrawViewportWiresDerived(args, GetPreviewColor(args.Color));
        }

        Color GetPreviewColor(Color original)
        {
            Color color = original;
            // Keeps Grasshopper's own colour (material diffuse for meshes, wire colour for wires)
            // when the value, its load case, style or style colour is null.
            if (Value?.LoadCase?.Style?.Color != null)
            {
                color = Color.FromArgb(Value.LoadCase.Style.Color.ARGB);
            }
            return color;
        }
    }
}
