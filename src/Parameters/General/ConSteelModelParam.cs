using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources.Strings.General;
using TeldaVel.Util;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TeldaVel.Parameters.General
{
    /// <summary>
    /// A parameter class for ConSteel Model.
    /// The parameter wraps and stores a ConSteelModel.
    /// </summary>
    public class ConSteelModelParam :
        GH_PersistentParam<ConSteelModelType>,
        IGH_PreviewObject
    {
        /// <summary>
        /// Gets the ConSteel Model name.
        /// </summary>
        public static string ParamName => ConsteelModel.ModelName;
        /// <summary>
        /// Gets the ConSteel Model nick.
        /// </summary>
        public static string ParamNick => ConsteelModel.ModelNick;
        /// <summary>
        /// Gets the ConSteel Model description.
        /// </summary>
        public static string ParamDescription => ConsteelModel.ModelDescription;
        /// <summary>
        /// Gets the icon for the ConSteel Model parameter.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.ConsteelModelParameter;
        /// <summary>
        /// Gets the exposure settings for the parameter.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
        /// <summary>
        /// Initializes a new instance of the ConSteelModelParam class.
        /// The constructor sets the parameter's name, nickname, description, and category.
        /// </summary>
        public ConSteelModelParam()
          : base(ParamName, ParamNick, ParamDescription, "Pangolin", "00 | Parameters")
        { }

        /// <summary>
        /// Gets the unique identifier for the component's GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("71d83f49-3e89-4477-9c43-c8bfb7635d59");

        /// <summary>
        /// Getter for multiple ConSteelModelType values; accepts without prompting the user.
        /// </summary>
        /// <param name="values">List of retrieved ConSteelModelType values.</param>
        /// <returns>Always <see cref="GH_GetterResult.accept"/>.</returns>
        /// <remarks>
        /// DO NOT DELETE!! Defining this and <see cref="Prompt_Singular(ref ConSteelModelType)"/> enables the userinterface to set the volatile data of the parameter.
        /// </remarks>
        protected override GH_GetterResult Prompt_Plural(ref List<ConSteelModelType> values) => GH_GetterResult.accept;
        /// <summary>
        /// Getter for a single ConSteelModelType value; accepts without prompting the user.
        /// </summary>
        /// <param name="value">Retrieved ConSteelModelType value.</param>
        /// <returns>Always <see cref="GH_GetterResult.accept"/>.</returns>
        /// <remarks>
        /// DO NOT DELETE!! Defining this and <see cref="Prompt_Plural(ref List{ConSteelModelType})"/> enables the userinterface to set the volatile data of the parameter.
        /// </remarks>
        protected override GH_GetterResult Prompt_Singular(ref ConSteelModelType value) => GH_GetterResult.accept;

        #region Preview
        /// <summary>
        /// Grasshopper sets this when the user toggles the parameter's preview and skips drawing
        /// while it is true.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Always true, so the preview toggle is offered even before the parameter holds any data.
        /// </summary>
        public bool IsPreviewCapable => true;
        /// <summary>
        /// Recomputed from the current data each time Grasshopper asks. Items that cannot be
        /// previewed add nothing, and with no previewable items the box is empty.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <summary>
        /// Virtual so that derived parameters can replace the drawing. By default, each item is
        /// drawn through Grasshopper's standard helper in the parameter's preview colours.
        /// </summary>
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        /// <summary>
        /// Wires use the same standard helper, so meshes and wires follow the same selection
        /// colouring.
        /// </summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        #endregion
    }
}
