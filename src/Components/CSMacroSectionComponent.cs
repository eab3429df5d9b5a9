/*
 * Builds a ConSteel section from a section macro the user picks on the canvas, and changes the
 * component's inputs to match that macro's parameters and stiffeners. Picking a macro goes from
 * the "Select Macro" button in the custom attributes, through a context menu, to
 * SetSectionMacroCode. That method removes every dynamic input and registers new ones in the order
 * of the macro descriptor's Params and then Stiffeners. SolveInstanceDerived reads the inputs back
 * in that same order, fills a macro object through the descriptor's setters and builds the
 * section. The macro code, a descriptor token, IsObsolete and NameNickFlipped are saved with the
 * document, and a token that no longer matches on load marks the component obsolete.
 */
using TeldaVel.Parameters;
using TeldaVel.Parameters.Structure;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace TeldaVel.Components
{
    public class CSMacroSectionComponent : CSObjectCreatorComponent<ConSteel.ModelObjects.Sections.Section>
    {
        #region Attributes
        /// <summary>
        /// Holds the CanvasFullNames setting that the current name/nickname state of the dynamic
        /// inputs was last matched to, so the swap handler only flips them when the setting really
        /// changes.
        /// </summary>
        private bool NameNickFlipped;
        #endregion

        #region Serialization Keys
        private const string KEY_SectionMacroCode = "CSSectionMacroComp_SectionMacroCode";
        private const string KEY_MacroDescriptionToken = "CSSectionMacroComp_MacroDescriptionToken";
        private const string KEY_IsObsolete = "CSSectionMacroComp_IsObsolete";
        private const string KEY_NameNickFlipped = "CSSectionMacroComp_NameNickFlipped";
        #endregion

        public override Guid ComponentGuid => new Guid("433da043-4b08-4a62-b6db-5d041b2f6e3c");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionFromMacroComponent;

        /// <summary>
        /// Only the inputs added for the current macro, each with the nickname and full name it was
        /// registered with; the fixed Name and Material inputs are never in this list, so clearing
        /// it leaves them in place.
        /// </summary>
        private List<(Grasshopper.Kernel.IGH_Param, string, string)>  DynamicParameters { get; }
        private ConSteel.ModelObjects.Sections.SectionMacroCode _sectionMacroCode;
        public ConSteel.ModelObjects.Sections.SectionMacroCode SectionMacroCode { get => _sectionMacroCode; private set => SetSectionMacroCode(value); }
        /// <summary>
        /// Descriptor lookup by macro code; the order of each descriptor's Params and Stiffeners
        /// fixes both the input layout and the order in which SolveInstanceDerived reads values.
        /// </summary>
        private IReadOnlyDictionary<ConSteel.ModelObjects.Sections.SectionMacroCode, ConSteel.ModelObjects.Sections.MacroDesc> MacroTypes => ConSteel.ModelObjects.Sections.SectionMacroDescriptor.Instance.Macros;


        // very carefully serialize bool and enum, + description token hash
        private bool IsObsolete { get; set; }

        public CSMacroSectionComponent()
          : base("Macro Section", "CSSection",
              "Creates a section in ConSteel model based on selected macro",
              "Pangolin", "Section")
        {
            DynamicParameters = new();
            Grasshopper.CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
            // Shows the enum name of the macro code's default value until a macro is chosen.
            Message = SectionMacroCode.ToString();
            NameNickFlipped = Grasshopper.CentralSettings.CanvasFullNames;
        }

        /// <summary>
        /// Adds one menu item per known macro code, labelled with its attribute name; each item's
        /// lambda keeps its own loop value, and choosing the macro already set does nothing because
        /// of the early return in SetSectionMacroCode.
        /// </summary>
        private void AddSectionMacroItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            foreach (var sectionMacroCode in MacroTypes.Keys)
                GH_Component.Menu_AppendItem(menu, $"Section Type: {MacroTypes[sectionMacroCode].MacroAttribute.Name}", new EventHandler((s, e) =>
                {
                    SetSectionMacroCode(sectionMacroCode, true);
                }));
        }

        private void HandleCanvasFullNamesChanged()
        {
            // Dynamic inputs are swapped when they are registered while CanvasFullNames is on, so
            // a change of the setting flips each of them once to keep that state, then records the
            // new value.
            if (Grasshopper.CentralSettings.CanvasFullNames != NameNickFlipped)
            {
                foreach (var (param, nick, name) in DynamicParameters)
                {
                    var tmp = param.Name; param.Name = param.NickName; param.NickName = tmp;
                }
                NameNickFlipped = Grasshopper.CentralSettings.CanvasFullNames;
            }
        }

        /// <summary>
        /// Replaces the whole set of dynamic inputs; withUndo is only true from the menu, so the
        /// call made by Read while loading records no undo step.
        /// </summary>
        private void SetSectionMacroCode(ConSteel.ModelObjects.Sections.SectionMacroCode newSectionMacroCode, bool withUndo = false)
        {
            if (SectionMacroCode == newSectionMacroCode) return;

            if (withUndo) RecordUndoEvent("SectionMacroCodeChange");

            _sectionMacroCode = newSectionMacroCode;
            // Unknown is given its enum name here without a lookup, because that code is also kept
            // out of the MacroTypes lookups further down.
            Message = SectionMacroCode == ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown ? ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown.ToString() : MacroTypes[SectionMacroCode].MacroAttribute.Name;

            // Each old dynamic input is unregistered and the parameter list and display are
            // refreshed one input at a time before the tracking list is cleared.
            foreach (var (param, nick, name) in DynamicParameters)
            {
                Params.UnregisterInputParameter(param);
                System.Threading.Thread.Sleep(5);
                Params.OnParametersChanged();
                OnDisplayExpired(true);
            }
            DynamicParameters.Clear();

            if(SectionMacroCode != ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown)
            {
                foreach(var param in MacroTypes[SectionMacroCode].Params)
                {
                    Grasshopper.Kernel.IGH_Param parameter;
                    // A unit of "boolean" gives a toggle input whose default is true for any
                    // nonzero descriptor default, e.g. 0 gives false and 2.5 gives true; every
                    // other unit gives a number input holding the default as is.
                    if (param.MacroParamAttribute.Unit == "boolean")
                    {
                        parameter = new Grasshopper.Kernel.Parameters.Param_Boolean();
                        ((Grasshopper.Kernel.Parameters.Param_Boolean)parameter).SetPersistentData(new Grasshopper.Kernel.Types.GH_Boolean(!(param.MacroParamAttribute.DefaultValue == 0)));
                    }
                    else
                    {
                        parameter = new Grasshopper.Kernel.Parameters.Param_Number();
                        ((Grasshopper.Kernel.Parameters.Param_Number)parameter).SetPersistentData(new Grasshopper.Kernel.Types.GH_Number(param.MacroParamAttribute.DefaultValue));
                    }
                    parameter.Description = param.MacroParamAttribute.Desc;
                    // The full name carries the unit, e.g. name "Height" with unit "mm" becomes
                    // "Height [mm]", while the nickname stays bare.
                    RegisterNewParamFancy(parameter, param.MacroParamAttribute.Nick, param.MacroParamAttribute.Name + $" [{param.MacroParamAttribute.Unit}]");
                }    
                
                foreach (var param in MacroTypes[SectionMacroCode].Stiffeners)
                {
                    Grasshopper.Kernel.IGH_Param parameter = null;
                    // Left and right edge stiffeners share one input type; left, right and pair
                    // intermediate stiffeners share another, and any other stiffener type stops
                    // the macro change with an exception.
                    switch (param.MacroStiffenerAttribute.StiffenerType)
                    {
                        case ConSteel.ModelObjects.Sections.StiffenerType.EdgeStiffenerLeft:
                        case ConSteel.ModelObjects.Sections.StiffenerType.EdgeStiffenerRight:
                            parameter = new EdgeStiffenerParam();
                            break;
                        case ConSteel.ModelObjects.Sections.StiffenerType.IntermediateStiffenerLeft:
                        case ConSteel.ModelObjects.Sections.StiffenerType.IntermediateStiffenerRight:
                        case ConSteel.ModelObjects.Sections.StiffenerType.IntermediateStiffenerPair:
                            parameter = new IntermediateStiffenerParam();
                            break;
                        default:
                            throw new NotImplementedException("Unknown stiffener type: " + param.MacroStiffenerAttribute.StiffenerType + " in section macro: " + SectionMacroCode);                           
                    }
                    if (parameter != null)
                    {
                        // Optional means an unconnected stiffener input does not stop the solve;
                        // SolveInstanceDerived then passes null for that stiffener.
                        parameter.Optional = true;
                        RegisterNewParamFancy(parameter, param.Nick, param.MemberName);
                    }
                }
            }

            // Runs after all inputs are rebuilt, so the layout and a fresh solve see the new input
            // list.
            OnAttributesChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Gives the input its name and nickname, swapped while CanvasFullNames is on, then
        /// registers it and tracks it with the unswapped values so later setting changes can flip
        /// it again.
        /// </summary>
        private void RegisterNewParamFancy(Grasshopper.Kernel.IGH_Param param, string nick, string name)
        {
            param.Name = name;
            param.NickName = nick;
            if (Grasshopper.CentralSettings.CanvasFullNames)
            {
                var tmp = param.Name; param.Name = param.NickName; param.NickName = tmp;
            }
            Params.RegisterInputParam(param);
            DynamicParameters.Add((param, nick, name));
            Params.OnParametersChanged();
            System.Threading.Thread.Sleep(5);
            OnDisplayExpired(true);
        }

        /// <summary>
        /// These two inputs always take indices 0 and 1; dynamic inputs follow from index 2, which
        /// SolveInstanceDerived relies on.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the section.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSSteelParam(), "Material", "M", "ConSteel Material of section",
                Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "The created ConSteel Section.",
                Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns null, with an error where one is raised, when no macro is chosen, the stored
        /// macro is obsolete, a required input is missing or the build fails.
        /// </summary>
        protected override Grasshopper.Kernel.Types.GH_Goo<ConSteel.ModelObjects.Sections.Section> SolveInstanceDerived(Grasshopper.Kernel.IGH_DataAccess DA)
        {

            if (SectionMacroCode == ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Choose a Section Macro!.");
                return null;
            }
            if (IsObsolete)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "The underlying section macro representation of the API was changed. Delete this component and place a new one.");
                return null;
            }

            List<double> parameters = new();
            List<ConSteel.ModelObjects.Sections.SecDraft_Stiffener> stiffeners = new List<ConSteel.ModelObjects.Sections.SecDraft_Stiffener>();
            string name = null;
            ConSteel.ModelObjects.Structural.ISteel material = null;
            
            // Walks input indices in registration order, e.g. a macro with 3 params and 2
            // stiffeners reads Name at 0, Material at 1, params at 2–4 and stiffeners at 5–6.
            int iRunTime = 0;
            if (!DA.GetData(iRunTime++, ref name)) return null;
            if (!DA.GetData(iRunTime++, ref material)) return null;


            foreach (var item in MacroTypes[SectionMacroCode].Params)
            {
                double dParam = 0;
                if (item.MacroParamAttribute.Unit == "boolean")
                {
                    bool bBool = false;
                    if (!DA.GetData(iRunTime++, ref bBool)) return null;
                    // Boolean inputs reach the macro as 1 or 0, matching the numeric setters used
                    // for every parameter.
                    dParam = bBool ? 1 : 0;
                }
                else
                {
                    if (!DA.GetData(iRunTime++, ref dParam)) return null;
                }
                parameters.Add(dParam);
            }

            foreach (var item in MacroTypes[SectionMacroCode].Stiffeners)
            {
                Grasshopper.Kernel.Types.IGH_Goo stiffenerParamValue = null;
                // The result is not checked, so an empty optional input leaves the value null, and
                // any value of another type also ends up as a null stiffener.
                DA.GetData<Grasshopper.Kernel.Types.IGH_Goo>(iRunTime++, ref stiffenerParamValue);

                ConSteel.ModelObjects.Sections.SecDraft_Stiffener stiffener = null;
                if (stiffenerParamValue is DataTypes.Structure.EdgeStiffenerType edgeType)
                    stiffener = edgeType.Value;
                else if (stiffenerParamValue is DataTypes.Structure.IntermediateStiffenerType interType)
                    stiffener = interType.Value;
                stiffeners.Add(stiffener);
            }

            // Creates the macro object with its parameterless constructor through the descriptor's
            // constructor info.
            var section = (ConSteel.ModelObjects.Sections.SectionMacro)MacroTypes[SectionMacroCode].Constructor.Invoke(null);

            var paramDescs = MacroTypes[SectionMacroCode].Params;
            // Index i lines up with parameters[i] because both come from the same Params list in
            // the same order, and any missing value has already returned.
            for (int i = 0; i < paramDescs.Count; i++)
                paramDescs[i].Setter(section, parameters[i]);

            var stiffenerDescs = MacroTypes[SectionMacroCode].Stiffeners;
            for (int i = 0; i < stiffenerDescs.Count; i++)
                stiffenerDescs[i].Setter(section, stiffeners[i]);

            string errStr = "";
            ConSteel.ModelObjects.Sections.Section sect;
            // When this component already owns an object at modifyIndex, that section is checked
            // to belong to this instance, passed to the build to be filled in place, and the index
            // is moved on; otherwise a new section is built.
            if(modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                sect = (ConSteel.ModelObjects.Sections.Section)ownedCSObjects[modifyIndex++];
                sect = ConSteel.ModelObjects.Sections.Section.BuildSectionByMacro(section, material, name, unchecked((ConSteel.Constants.eShapingMethod)(-1)), out errStr, sect);
            }
            else
                sect = ConSteel.ModelObjects.Sections.Section.BuildSectionByMacro(section, material, name, unchecked((ConSteel.Constants.eShapingMethod)(-1)), out errStr);

            // The error text is checked before the null result, so a reported build error wins
            // over the generic geometry message.
            if (errStr != "")
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, errStr);
                return null;
            }
            if (sect == null)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "The provided parameters resulted in invalid section geometry!");
                return null;
            }

            // Marks the section as owned by this component instance, which the owner check above
            // depends on when the section is reused in a later solve.
            sect.SetOwnerGuid(InstanceGuid, true);
            return new DataTypes.CSSectionType(sect);
        }

        #region Input/output override
        /// <summary>
        /// Stores the macro as its enum name and, for known macros, the descriptor's token so Read
        /// can detect a changed descriptor; component data follows through base.Write.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString(KEY_SectionMacroCode, SectionMacroCode.ToString());
            writer.SetString(KEY_MacroDescriptionToken, SectionMacroCode == ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown ? ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown.ToString() : MacroTypes[SectionMacroCode].GetSerializationToken());
            writer.SetBoolean(KEY_IsObsolete, IsObsolete);
            writer.SetBoolean(KEY_NameNickFlipped, NameNickFlipped);
            return base.Write(writer);
        }

        /// <summary>
        /// Every key is required: a missing key or an unparsable macro name makes Read return false
        /// before base.Read runs. Setting SectionMacroCode goes through SetSectionMacroCode, so the
        /// dynamic inputs are rebuilt before the saved base data is read.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string str = "";
            if (reader.TryGetString(KEY_SectionMacroCode, ref str))
            {
                if (Enum.TryParse(str, out ConSteel.ModelObjects.Sections.SectionMacroCode result))
                    SectionMacroCode = result;
                else
                    return false;
            }
            else return false;

            bool boolProperty = false;
            if (reader.TryGetBoolean(KEY_IsObsolete, ref boolProperty))
                IsObsolete = boolProperty;
            else return false;

            boolProperty = false;
            if (reader.TryGetBoolean(KEY_NameNickFlipped, ref boolProperty))
                NameNickFlipped = boolProperty;
            else return false;

            str = "";
            // A stored IsObsolete of true is never cleared here; a token that differs from the
            // current descriptor's token sets it, and Unknown is not compared.
            if (reader.TryGetString(KEY_MacroDescriptionToken, ref str))
            {
                if (SectionMacroCode != ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown)
                    if (str != MacroTypes[SectionMacroCode].GetSerializationToken())
                        IsObsolete = true;
            }
            else return false;

            // Layout is redone so the button bounds fit the rebuilt input list.
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();
            return base.Read(reader);
        }
        #endregion

        public override void CreateAttributes()
        {
            m_attributes = new MacroSectionComponentAttributes(this);
        }

        /// <summary>
        /// Extends the standard component box with a "Select Macro" button strip at the bottom that
        /// opens the macro menu on left click.
        /// </summary>
        class MacroSectionComponentAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
        {
            private CSMacroSectionComponent _owner;
            private System.Drawing.Rectangle ButtonBounds { get; set; }
            private System.Drawing.Font font;
            private const string ButtonText = "Select Macro";

            public MacroSectionComponentAttributes(CSMacroSectionComponent owner) : base(owner)
            {
                _owner = owner;
            }

            protected override void Layout()
            {
                base.Layout();

                // Until Render has stored a font, the label is measured as 72 pixels wide and 0
                // high, so the first layout uses these values.
                System.Drawing.Size labelSize = new System.Drawing.Size(72, 0);
                if (font != null)
                {
                    labelSize = System.Windows.Forms.TextRenderer.MeasureText(ButtonText, font);
                }

                System.Drawing.Rectangle rec0 = Grasshopper.Kernel.GH_Convert.ToRectangle(Bounds);
                if (labelSize.Width > rec0.Width)
                {
                    // Inflate grows both sides, so the width rises by twice the difference, e.g. a
                    // 100 px label on an 80 px box inflates by 20 and gives 120 px.
                    rec0.Inflate(labelSize.Width - rec0.Width, 0);
                }

                // Adds at least 22 px below the inputs, or the label height if that is taller.
                rec0.Height += (labelSize.Height < 22 ? 22 : labelSize.Height);

                System.Drawing.Rectangle buttonBounds = rec0;
                // The button takes the bottom 22 px and is then shrunk by 2 px on every side, e.g.
                // a box ending at y 100 gives a button from y 80 that is 18 px high.
                buttonBounds.Y = rec0.Bottom - 22;
                buttonBounds.Height = 22;
                buttonBounds.Inflate(-2, -2);

                Bounds = rec0;
                ButtonBounds = buttonBounds;
            }

            protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, System.Drawing.Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
            {
                base.Render(canvas, graphics, channel);
                // Drawn only on the objects channel; the button uses the error palette while no
                // macro is chosen.
                if (channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
                {
                    Grasshopper.GUI.Canvas.GH_Capsule capsule = Grasshopper.GUI.Canvas.GH_Capsule.CreateTextCapsule(ButtonBounds,
                        ButtonBounds, _owner.SectionMacroCode == ConSteel.ModelObjects.Sections.SectionMacroCode.Unknown ? Grasshopper.GUI.Canvas.GH_Palette.Error : Grasshopper.GUI.Canvas.GH_Palette.Normal,
                        ButtonText, 2, 0);
                    // Keeps the capsule's font so the next Layout can measure the label with it.
                    this.font = capsule.Font;
                    capsule.Render(graphics, Selected, Owner.Locked, false);
                    capsule.Dispose();
                }
            }


            public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDown(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
            {
                
                // A left click inside the button opens a newly built menu of macros at the mouse
                // position, and the event still goes on to the base handler.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && ((System.Drawing.RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                {
                    System.Windows.Forms.ContextMenuStrip contextMenu = new System.Windows.Forms.ContextMenuStrip();
                    _owner.AddSectionMacroItems(contextMenu);
                    contextMenu.Show(sender, e.ControlLocation);
                    
                }
                return base.RespondToMouseDown(sender, e);
                
            }

        }

    }
}
