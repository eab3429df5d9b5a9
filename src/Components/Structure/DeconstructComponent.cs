/*
 * Splits one connected model object into one output per listed property, with the set of outputs
 * chosen by the object's runtime type. Each solve records the incoming type in InputObjectType,
 * but outputs exist only for OutputObjectType. Until the two agree, the solve stops with an error,
 * and the user must press the button drawn by DeconstructComponentUpdateButton, which calls
 * UpdateParams to replace the outputs. Property values are then written to outputs found by name,
 * and each output's Name and NickName are swapped whenever the canvas full-name setting changes.
 * The input type's assembly-qualified name is saved so that reading a file rebuilds the same
 * outputs.
 */
using System;
using System.Collections.Generic;
using ConSteel.ModelObjects;
using TeldaVel.Components.Deconstruct;
using TeldaVel.Components.DynamicComponent;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Deconstruct;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
using System.Drawing;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Properties;

namespace TeldaVel.Components.Structure {
    public class DeconstructComponent : CSComponent {
        // Protected variables
        protected const string KEY_InputTypeCode = "DeconstructComponent_InputTypeCode";
        // Public access to variables
        public System.Type InputObjectType { get; set; } = null;
        /// <summary>
        /// The type the current outputs were built for; it stays null until UpdateParams has run at
        /// least once.
        /// </summary>
        public System.Type OutputObjectType { get; set; } = null;
        // List of open wire endpoints
        protected List<IGH_Param> DynamicParameters { get; } = new List<IGH_Param>();
        //
        protected override Bitmap Icon => Properties.Resources.DeconstructComponent;
        public override Guid ComponentGuid => ComponentGuidStatic;
        public static Guid ComponentGuidStatic => new Guid(DeconstructGuids.DeconstructComponentGuid);

        // Constructor
        public DeconstructComponent() : base(
            ModelObjectRes.DeconstructComponent_Name,
            ModelObjectRes.DeconstructComponent_Nick,
            ModelObjectRes.DeconstructComponent_Desc,
            "Pangolin", "09 | Other") {
            // The handler walks only the outputs added through AddDynamicParameter, so toggling
            // the setting relabels them without rebuilding anything.
            CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
        }
        
        public override void CreateAttributes() {
            // Replacing the default attributes adds the clickable strip that triggers
            // UpdateParams.
            m_attributes = new DeconstructComponentUpdateButton(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager inputManager) {
            // The single item input at index 0 is what IsInputObjectValid reads.
            inputManager.AddParameter(new CSModelObjectParam() { Access = GH_ParamAccess.item });
        }

        /// <summary>
        /// Left empty on purpose, because every output is registered at runtime by
        /// AddDynamicParameter.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess) {
            if (!IsInputObjectValid(dataAccess, out var modelObject)) 
                return;

            // Checking dynamic output type
            if(OutputObjectType == InputObjectType) {
                // Sections are read through a proxy wrapper, so the properties listed for Section
                // are resolved on that proxy rather than on the raw object.
                modelObject = BuildProxyFromSpecialObjectsIfNeeded(modelObject);

                // This is the same list that UpdateParams used to register the outputs, so each
                // entry corresponds to an output that should exist under the looked-up name.
                var params1 = DeconstructParameters.GetParameterList(InputObjectType);
                foreach (var successfulParam in params1) {
                    FillDynamicOutput(successfulParam, modelObject, dataAccess);
                }
            }
        }

        private IModelObject BuildProxyFromSpecialObjectsIfNeeded(IModelObject specialObject) {
            switch (specialObject) {
                case ConSteel.ModelObjects.Sections.Section section:
                    return new SectionGrasshopperProxy(section);
                default:
                    return specialObject;
            }
        }

        public void FillDynamicOutput(ConSteelPropertyParameter parameter, IModelObject inputObject, IGH_DataAccess dataAccess) {
            var propertyValue = parameter.Property.GetValue(inputObject);
            // A null property value leaves that output without data instead of setting a null
            // item.
            if(propertyValue != null)
                SetOutputData(parameter, propertyValue, dataAccess);
        }

        public void SetOutputData(ConSteelPropertyParameter parameter, object propertyValue,
            IGH_DataAccess dataAccess) {
            // The descriptor's access mode decides between a single value and a list; tree access
            // has no conversion and only reports an error.
            switch (parameter.Parameter.Access) {
                case GH_ParamAccess.item:
                    dataAccess.SetData(GetParamsActualName(parameter),
                        TypeMaps_Helper.GetSingleParamObjectFromAPIObject(propertyValue));
                    break;
                case GH_ParamAccess.list:
                    dataAccess.SetDataList(GetParamsActualName(parameter),
                        TypeMaps_Helper.GetListParamObjectFromAPIObject(propertyValue));
                    break;
                case GH_ParamAccess.tree:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Incorrect input datatype!");
                    break;
            }
        }

        public bool IsInputObjectValid(IGH_DataAccess DA, out IModelObject objectToDeconstruct) {
            // Assigned up front so that every early return hands back null.
            objectToDeconstruct = null; // can also be accessed by out bool

            // Input validation
            var tempInput = new CSModelObjectType();
            // Fails when nothing is connected or the data cannot be converted to a model object.
            if (!DA.GetData(0, ref tempInput)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can be only used with Model Objects!");
                return false;
            }

            // Getting input type
            InputObjectType = tempInput.Value.GetType();
            // InputObjectType has already been overwritten above, even when this check fails, so
            // the next button press rebuilds the outputs for the most recently seen type.
            if (InputObjectType != OutputObjectType) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "The output type is outdated. Click on Update output button to use this component.");
                return false;
            }
            
            // Validating input type
            if (!DeconstructParameters.TypeIsSupported(InputObjectType)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "The introduced Model Object cannot be deconstructed.");
                return false;
            }
            
            // Only reached once the type matches the current outputs and has a table entry.
            objectToDeconstruct = tempInput.Value;
            // Successful validation 
            return true;
        }

        /// <summary>
        /// SwapIfNecessary exchanges Name and NickName on the registered outputs when the setting
        /// flips, so which field is used for the lookup must follow the same setting.
        /// </summary>
        public string GetParamsActualName(ConSteelPropertyParameter parameter)
            => (CentralSettings.CanvasFullNames) ? parameter.Parameter.NickName : parameter.Parameter.Name;

        public void UpdateParams() {
            // Returns without changes when the outputs are already built for this type, or when
            // the type has no entry, in which case the old outputs stay in place.
            if (OutputObjectType == InputObjectType || !DeconstructParameters.TypeIsSupported(InputObjectType)) return;
            
            // Old outputs are removed before the new ones are added, so switching from one type to
            // another never mixes their outputs.
            ClearDynamicParameters();

            foreach (var param in DeconstructParameters.GetParameterList(InputObjectType)) {
                AddDynamicParameter(param.Parameter);
            }

            // Recording the type only after the outputs exist makes the next solve pass the
            // equality check in IsInputObjectValid.
            OutputObjectType = InputObjectType;
            // Passing true expires the solution and recomputes it at once, so the new outputs are
            // filled right after the click.
            ExpireSolution(true); //recompute instance
        }

        private void HandleCanvasFullNamesChanged() {
            DynamicParameters.ForEach(param => SwapIfNecessary(param));
        }

        private void SwapIfNecessary(IGH_Param param) {
            // Example: with Name "Length" and NickName "L", 6 <= 1 is false, so the full name is
            // not shown. If CanvasFullNames is true, the swap puts "Length" into NickName.
            if (IsFullNameDisplayed(param) != CentralSettings.CanvasFullNames) {
                // If the NickName is actually the full name (i.e., longer), then they need to be swapped.
                // This allows toggling back and forth between short and full names independently of their
                // position in the parameter list.  It is also persistent across serialization, even
                // when Params.Names are kept as the initial (short) names.
                var nickName = param.NickName;
                var name = param.Name;
                
                param.NickName = name;
                param.Name = nickName;
            }
        }

        private bool IsFullNameDisplayed(IGH_Param param) {
            // Treats the longer string as the full name; equal lengths count as the full name
            // already being displayed.
            return param.Name.Length <= param.NickName.Length;
        }

        private void AddDynamicParameter(IGH_Param param) {
            // The swap happens before registration so that a new output appears in the current
            // naming mode.
            SwapIfNecessary(param);
            
            Params.RegisterOutputParam(param);

            DynamicParameters.Add(param);
            // Notifies Grasshopper after each registration so the parameter layout is rebuilt.
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }
        
        private void ClearDynamicParameters() {
            foreach (var param in DynamicParameters) {
                // Only outputs tracked in DynamicParameters are removed; the list is cleared
                // afterwards to keep both in step.
                Params.UnregisterOutputParameter(param);
            }

            DynamicParameters.Clear();
            
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }
        
        //overriding for serialization purposes
        public override bool Write(GH_IWriter writer) {
            // The input type is written so the outputs can be rebuilt on reading
            if (InputObjectType != null) {
                // The assembly-qualified name lets Type.GetType resolve the type from any loaded
                // assembly when reading.
                writer.SetString(KEY_InputTypeCode, InputObjectType.AssemblyQualifiedName);
            }
            else {
                // An empty string marks that no input type was ever seen; Read treats this as "no
                // outputs to rebuild".
                writer.SetString(KEY_InputTypeCode, "");
            }
            
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader) {
            string assemblyName = "";
            // If the key is absent, assemblyName keeps its empty initial value and the component
            // starts with no input type.
            reader.TryGetString(KEY_InputTypeCode, ref assemblyName);
            if (assemblyName != "") {
                // Type.GetType returns null when the name cannot be resolved, and the read then
                // stops before base.Read.
                var type = System.Type.GetType(assemblyName);
                if (type != null) {
                    InputObjectType = type;
                    // OutputObjectType is still null at this point, so UpdateParams rebuilds the
                    // outputs ahead of base.Read.
                    UpdateParams();
                }
                else {
                    return false; // Something went wrong
                }
            }
            else {
                InputObjectType = null;
            }
            

            // The layout is recalculated so the bounds and button position account for the rebuilt
            // outputs.
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();

            return base.Read(reader);
        }
    }

    public class DeconstructComponentUpdateButton : GH_ComponentAttributes {
        /// <summary>
        /// Stays null until the first render, so Layout falls back to a 72-pixel button text width.
        /// </summary>
        private Font Font { get; set; } = null;

        private DeconstructComponent OwnerComponent { get; set; }

        /// <summary>
        /// Set in Layout, then used both for drawing and for hit-testing mouse clicks.
        /// </summary>
        private Rectangle ButtonBounds { get; set; }

        public string ButtonText { get; private set; } = "Update output";

        public DeconstructComponentUpdateButton(DeconstructComponent owner)
            : base(owner) {
            OwnerComponent = owner;
        }

        protected override void Layout() {
            // Default layout
            base.Layout();

            // Calculate some text sizes
            Size buttonTextSize = new Size(72, 0);
            // Inflate grows the rectangle by the given amount on each side. For example, text 100
            // wide on a node 80 wide inflates by 20, giving a width of 120.
            if (Font != null) buttonTextSize = System.Windows.Forms.TextRenderer.MeasureText(ButtonText, Font);

            // Define the standard rectangle, and give it a 22px high button
            Rectangle nodeBounds = GH_Convert.ToRectangle(Bounds);

            // Change the width of the rectangle to take captions into account.
            if (buttonTextSize.Width > nodeBounds.Width) nodeBounds.Inflate((buttonTextSize.Width - nodeBounds.Width), 0);

            // Define the button as a separate sub rectangle.
            nodeBounds.Height += (buttonTextSize.Height < 22) ? 22 : buttonTextSize.Height;
            Rectangle buttonBounds = nodeBounds;
            // The button occupies the bottom 22 pixels and is shrunk by 2 on every side, so it is
            // drawn 18 pixels high and 4 pixels narrower than the node.
            buttonBounds.Y = nodeBounds.Bottom - 22;
            buttonBounds.Height = 22;
            buttonBounds.Inflate(-2, -2);

            // Pass out final bounds.
            Bounds = nodeBounds;
            ButtonBounds = buttonBounds;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) {
            base.Render(canvas, graphics, channel);

            if (channel == GH_CanvasChannel.Objects) {
                GH_Capsule button = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, ButtonText, 2, 0);
                // The capsule's font is kept so that the next Layout measures the text with it.
                Font = button.Font;
                button.Render(graphics, Selected, Owner.Locked, false);
                button.Dispose();
            }
        }

        /// <summary>
        /// A left click inside the button rebuilds the outputs, and every click is still passed on
        /// so selection and dragging keep working.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) {
            //Handling left button mouse click
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                // Update output type on button click
                if(((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    OwnerComponent.UpdateParams();
            }

            // Pass regular mouse clicks to base object
            return base.RespondToMouseDown(sender, e);
        }
    }
}
