/*
 * Adds three toggle items to a Grasshopper context menu, each flipping a static flag shared by
 * every document: IOController.Modify, the layer-colour preview override, or the
 * reference-line-only wireframe mode. AppendCommonMenuItems is the entry point; the private
 * constructor builds the handlers, makes sure the root document has an IOController, and appends
 * the items with their tick marks read from the current flag values, so the ticks are fresh each
 * time the menu is built.
 */
using Grasshopper.Kernel;
using System;
using System.Windows.Forms;

namespace TeldaVel.Util
{
    public class GlobalMenuItemContainer
    {
        public static bool PreviewColorOverride { get; set; } = true;
        public static bool WireFrameRefLines { get; set; } = true;
        /// <summary>
        /// Static and shared by all documents; nothing in this class changes it.
        /// </summary>
        public static double GlobalScalingFactor { get; set; } = 1.0;
        private IGHDocumentRootAware DocumentObject { get; }
        private GH_Document GH_Document
            => DocumentObject.GH_DocumentRoot;


        private event EventHandler OnToggleModifyClicked;
        private event EventHandler OnTogglePreviewColorClicked;
        private event EventHandler OnToggleWireFrameRefLines;
        private GlobalMenuItemContainer(IGHDocumentRootAware documentAware, ToolStripDropDown menu)
        {
            DocumentObject = documentAware;


            //Enable Event listeners
            OnToggleModifyClicked = new EventHandler(a_ToggleModifyClicked);
            OnTogglePreviewColorClicked = new EventHandler(a_OnTogglePreviewColorClicked);
            OnToggleWireFrameRefLines = new EventHandler(a_OnToggleWireframeRefLinesClicked);

            // The return value is not needed; the call only ensures a controller exists for the
            // root document, creating it if absent.
            IOController.GetInstance(GH_Document);

            //AsMenuItems and respective events
            GH_DocumentObject.Menu_AppendItem(
                menu: menu,
                text: "Toggle modify mode (only overwrite attributes where possible)",
                click: OnToggleModifyClicked,
                enabled: true,
                 @checked: IOController.Modify);
            GH_DocumentObject.Menu_AppendItem(
                menu: menu,
                text: "Toggle preview color override with layer style",
                click: OnTogglePreviewColorClicked,
                enabled: true,
                @checked: PreviewColorOverride);
            GH_DocumentObject.Menu_AppendItem(
                menu: menu,
                text: "Toggle wireframe preview only shows reference lines",
                click: OnToggleWireFrameRefLines,
                enabled: true,
                @checked: WireFrameRefLines);

        }
        public static void AppendCommonMenuItems(IGHDocumentRootAware docObject, ToolStripDropDown menu)
        {
            // The instance is not stored; it stays reachable through the click delegates held by
            // the menu items.
            new GlobalMenuItemContainer(docObject, menu);
        }
        public void a_ToggleModifyClicked(object sender, EventArgs e)
        {
            IOController.Modify = !IOController.Modify;
        }
        public void a_OnTogglePreviewColorClicked(object sender, EventArgs e)
        {
            PreviewColorOverride = !PreviewColorOverride;
            // The preview flags only matter when drawing, so the viewports are redrawn for the
            // change to show.
            new GH_PreviewUtil().Redraw();
        }
        public void a_OnToggleWireframeRefLinesClicked(object sender, EventArgs e)
        {
            WireFrameRefLines = !WireFrameRefLines;
            new GH_PreviewUtil().Redraw();
        }
    }
}
