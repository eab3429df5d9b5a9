/*
 * Builds a section component whose inputs depend on a chosen section macro type: picking a type
 * from the menu behind a canvas button removes every dynamically added input and registers one
 * input per macro parameter and per stiffener. MacroTypes is the catalogue that drives both the
 * menu and the input layout. SolveInstanceDerived only hands off to the subclass's
 * SolveInstanceMacro once a type is chosen and the saved type is not flagged obsolete. Write and
 * Read persist the chosen type together with a serialization token of its descriptor, and a token
 * mismatch on load sets the obsolete flag.
 */
using ConSteel.ModelObjects.Sections;
using GH_IO.Serialization;
using TeldaVel.Components.General;
using TeldaVel.Parameters.Structure;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TeldaVel.Components
{
    public abstract class BaseMacroComponent : CSObjectCreatorComponent<Section>
    {
        // Change sensing fo flip name nick
        protected bool NameNickFlipped;

        // to be able to save and read section macro code
        private SectionMacroCode _sectionMacroCode;

        // keys to access persistent data
        protected const string KEY_SectionMacroCode = "CSSectionMacroComp_SectionMacroCode";
        protected const string KEY_MacroDescriptionToken = "CSSectionMacroComp_MacroDescriptionToken";
        protected const string KEY_IsObsolete = "CSSectionMacroComp_IsObsolete";
        protected const string KEY_NameNickFlipped = "CSSectionMacroComp_NameNickFlipped";

        public SectionMacroCode SectionMacroCode
        {
            get
            {
                return _sectionMacroCode;
            }
            protected set
            {
                // Goes through SetSectionMacroCode without an undo record, so setting it from Read
                // rebuilds the inputs but adds no undo entry.
                SetSectionMacroCode(value, false);
            }
        }
        protected IReadOnlyDictionary<SectionMacroCode, MacroDesc> MacroTypes { get; }

        /// <summary>
        /// Tracks the inputs this class added, so a later type change removes exactly these and
        /// leaves any inputs registered by subclasses in place.
        /// </summary>
        protected List<(IGH_Param param, string nick, string name)> DynamicParameters { get; } = new();

        public BaseMacroComponent(
            string name,
            string nickName,
            string description,
            string category,
            string subCategory,
            IReadOnlyDictionary<SectionMacroCode, MacroDesc> macroTypes) : base(name, nickName, description, category, subCategory)
        {
            MacroTypes = macroTypes;

            // With only one macro type in the catalogue there is nothing to pick, so that type is
            // applied at once and its inputs appear without using the menu.
            if (_sectionMacroCode == SectionMacroCode.Undefined && MacroTypes.Count == 1)
            {
                SetSectionMacroCode(MacroTypes.Single().Key);
            }
        }

        protected void AddSectionMacroItems(ToolStripDropDown menu)
        {
            foreach (var sectionMacroCode in MacroTypes.Keys)
            {
                // One item per catalogue entry; each handler captures its own loop key, so
                // clicking it selects that entry with an undo record.
                Menu_AppendItem(menu, $"Section Type: {MacroTypes[sectionMacroCode].MacroAttribute.Name}", (s, e) =>
                {
                    SetSectionMacroCode(sectionMacroCode, true);
                });
            }
        }

        private void SetSectionMacroCode(SectionMacroCode newSectionMacroCode, bool withUndo = false)
        {
            // Picking the type that is already active returns here, so existing inputs and their
            // wires are not torn down and rebuilt.
            if (SectionMacroCode.Equals(newSectionMacroCode))
            {
                return;
            }

            if (withUndo)
            {
                RecordUndoEvent("SectionMacroCodeChange");
            }

            _sectionMacroCode = newSectionMacroCode;

            Message = SectionMacroCode.Equals(SectionMacroCode.Undefined) ? SectionMacroCode.Undefined.ToString() : MacroTypes[SectionMacroCode].MacroAttribute.Name;

            // Every input added for the previous type is unregistered before the list is cleared,
            // so inputs from two types never sit side by side.
            foreach ((IGH_Param param, string nick, string name) param in DynamicParameters)
            {
                Params.UnregisterInputParameter(param.param);
                Thread.Sleep(5);
                Params.OnParametersChanged();
                OnDisplayExpired(true);
            }

            DynamicParameters.Clear();

            // Inputs are registered in descriptor order, all parameters first and then all
            // stiffeners, which sets the input index order of the component.
            if (!SectionMacroCode.Equals(SectionMacroCode.Undefined))
            {
                foreach (MacroParamDesc param in MacroTypes[SectionMacroCode].Params)
                {
                    IGH_Param newParam;
                    // A parameter whose unit is "boolean" becomes a toggle input whose default is
                    // true for any non-zero DefaultValue, for example 1.0 gives true and 0.0 gives
                    // false; any other unit becomes a number input seeded with DefaultValue.
                    if (param.MacroParamAttribute.Unit == "boolean")
                    {
                        newParam = new Param_Boolean();
                        ((Param_Boolean)newParam).SetPersistentData(new GH_Boolean(param.MacroParamAttribute.DefaultValue != 0.0f));
                    }
                    else
                    {
                        newParam = new Param_Number();
                        ((Param_Number)newParam).SetPersistentData(new GH_Number(param.MacroParamAttribute.DefaultValue));
                    }

                    newParam.Description = param.MacroParamAttribute.Desc;
                    // The input name carries the unit in brackets, for example a parameter named
                    // Height with unit mm is shown as "Height [mm]".
                    RegisterNewParamFancy(newParam, param.MacroParamAttribute.Nick,
                        $"{param.MacroParamAttribute.Name} [{param.MacroParamAttribute.Unit}]");
                }

                foreach (MacroStiffenerDesc stiffener in MacroTypes[SectionMacroCode].Stiffeners)
                {
                    IGH_Param newParam = null;
                    // Flange stiffeners use the edge stiffener input and chord or web stiffeners
                    // use the intermediate one; a type outside these five cases throws, naming the
                    // stiffener type and the macro.
                    switch (stiffener.MacroStiffenerAttribute.StiffenerType)
                    {
                        case StiffenerType.BottomFlange:
                        case StiffenerType.TopFlange:
                            newParam = new EdgeStiffenerParam();
                            break;
                        case StiffenerType.BottomChord:
                        case StiffenerType.TopChord:
                        case StiffenerType.Web:
                            newParam = new IntermediateStiffenerParam();
                            break;
                        default:
                            throw new NotImplementedException($"Unknown stiffener type: {stiffener.MacroStiffenerAttribute.StiffenerType} in section macro: {SectionMacroCode}");
                    }

                    if (newParam is not null)
                    {
                        // Stiffener inputs are optional, so the component still solves when none
                        // are connected.
                        newParam.Optional = true;
                        RegisterNewParamFancy(newParam, stiffener.Nick, stiffener.MemberName);
                    }
                }
            }
            // Refreshes the attributes and expires the solution so the new inputs are laid out and
            // the component recomputes with them.
            OnAttributesChanged();
            ExpireSolution(true);
        }

        private void RegisterNewParamFancy(IGH_Param param, string nick, string name)
        {
            param.Name = name;
            param.NickName = nick;

            // When the canvas is set to show full names, name and nickname are swapped on the
            // input, while DynamicParameters keeps the unswapped pair.
            if (Grasshopper.CentralSettings.CanvasFullNames)
            {
                string tempName = param.Name;
                param.Name = param.NickName;
                param.NickName = tempName;
            }

            Params.RegisterInputParam(param);
            DynamicParameters.Add((param, nick, name));
            Params.OnParametersChanged();
            Thread.Sleep(5);
            OnDisplayExpired(true);
        }

        protected sealed override GH_Goo<Section> SolveInstanceDerived(IGH_DataAccess DA)
        {
            // Without a chosen type there are no macro inputs, so a warning is raised and null is
            // returned instead of calling the subclass.
            if (SectionMacroCode.Equals(SectionMacroCode.Undefined))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Choose a Section Macro!.");
                return null;
            }

            // An obsolete component never reaches SolveInstanceMacro; the saved inputs no longer
            // match the descriptor, so the user is asked to place a new component.
            if (IsObsolete)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The underlying section macro representation of the API was changed. Delete this component and place a new one.");
                return null;
            }

            return SolveInstanceMacro(DA);
        }

        protected abstract GH_Goo<Section> SolveInstanceMacro(IGH_DataAccess DA);

        public override bool Write(GH_IWriter writer)
        {
            writer.SetString(KEY_SectionMacroCode, SectionMacroCode.ToString());
            // The token describes the current descriptor of the chosen type; Read compares it with
            // the catalogue to detect a changed descriptor.
            writer.SetString(KEY_MacroDescriptionToken, SectionMacroCode == SectionMacroCode.Undefined ? SectionMacroCode.Undefined.ToString() : MacroTypes[SectionMacroCode].GetSerializationToken());
            writer.SetBoolean(KEY_IsObsolete, IsObsolete);
            writer.SetBoolean(KEY_NameNickFlipped, NameNickFlipped);

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            string enumStr = "";
            // Every key written by Write is required here; a missing key or a type name that no
            // longer parses makes Read return false before base.Read runs.
            if (reader.TryGetString(KEY_SectionMacroCode, ref enumStr))
            {
                if (Enum.TryParse(enumStr, out SectionMacroCode smc))
                {
                    // Setting the property rebuilds the dynamic inputs for the stored type before
                    // base.Read is called.
                    SectionMacroCode = smc;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            bool isObsolete = false;
            if (reader.TryGetBoolean(KEY_IsObsolete, ref isObsolete))
            {
                IsObsolete = isObsolete;
            }
            else
            {
                return false;
            }

            bool nameNickFlipped = false;
            if (reader.TryGetBoolean(KEY_NameNickFlipped, ref nameNickFlipped))
            {
                NameNickFlipped = nameNickFlipped;
            }
            else
            {
                return false;
            }

            string macroDescriptionToken = "";
            if (reader.TryGetString(KEY_MacroDescriptionToken, ref macroDescriptionToken))
            {
                if (SectionMacroCode != SectionMacroCode.Undefined)
                {
                    // The type name may still parse while its descriptor has changed, for example
                    // after inputs were added to that macro; a differing token marks the component
                    // obsolete instead of failing the load.
                    if (macroDescriptionToken != MacroTypes[SectionMacroCode].GetSerializationToken())
                    {
                        IsObsolete = true;
                    }
                }
            }
            else
            {
                return false;
            }

            // need to redo the layout
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();

            return base.Read(reader);
        }

        public override void CreateAttributes() => m_attributes = new MacroSectionComponentAttributes(this);

        protected bool IsObsolete { get; set; }

        /// <summary>
        /// Draws the component with an extra "Select Macro" button below the standard body and
        /// opens the type menu when it is clicked.
        /// </summary>
        private class MacroSectionComponentAttributes : GH_ComponentAttributes
        {
            private BaseMacroComponent _owner;
            /// <summary>
            /// Taken from the capsule drawn in Render; it stays null until the first render, so
            /// Layout falls back to a fixed 72 px width until then.
            /// </summary>
            private Font font;
            private const string ButtonText = "Select Macro";

            private Rectangle ButtonBounds { get; set; }

            public MacroSectionComponentAttributes(BaseMacroComponent owner) : base(owner) { _owner = owner; }

            protected override void Layout()
            {
                base.Layout();

                var txtSize = new Size(72, 0);
                if (font is not null)
                {
                    txtSize = TextRenderer.MeasureText(ButtonText, font);
                }

                var bounds = GH_Convert.ToRectangle(Bounds);

                // Inflate widens both sides, so a 60 px body with 72 px of text grows by 12 on
                // each side to 84 px.
                if (txtSize.Width > bounds.Width)
                {
                    bounds.Inflate(txtSize.Width - bounds.Width, 0);
                }

                // The body grows by the text height, but by at least 22 px so the button always
                // fits.
                bounds.Height += txtSize.Height < 22 ? 22 : txtSize.Height;

                Rectangle button = bounds;
                // The button takes the bottom 22 px strip and is shrunk by 2 px on every side,
                // giving an 18 px tall button inset from the body edges.
                button.Y = bounds.Bottom - 22;
                button.Height = 22;
                button.Inflate(-2, -2);

                Bounds = bounds;
                ButtonBounds = button;
            }

            protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
            {
                base.Render(canvas, graphics, channel);

                if (channel == GH_CanvasChannel.Objects)
                {
                    // The button uses the warning palette while no type is chosen, flagging the
                    // component until a type is picked.
                    var capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, _owner.SectionMacroCode.Equals(SectionMacroCode.Undefined) ? GH_Palette.Warning : GH_Palette.Black, ButtonText, 2, 0);

                    font = capsule.Font;

                    capsule.Render(graphics, Selected, Owner.Locked, false);
                    capsule.Dispose();
                }
            }
            public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only a left click inside the button opens the menu; the event is still
                    // passed to the base handler so normal selection and dragging keep working.
                    if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    {
                        var menu = new ContextMenuStrip();
                        _owner.AddSectionMacroItems(menu);
                        menu.Show(sender, e.ControlLocation);
                    }
                }

                return base.RespondToMouseDown(sender, e);
            }
        }
    }
}
