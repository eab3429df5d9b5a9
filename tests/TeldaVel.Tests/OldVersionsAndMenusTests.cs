/*
 * Tests for components kept from older plug-in versions and for the context menus shared by the
 * plug-in's components. Upgraders are found by class name after the plug-in assembly is loaded
 * into the component server. Each one replaces a placed old component, and the tests check the new
 * Guid, the parameter nicknames and which wires survive, and that the upgraded model, connection
 * and load combination components still work. Other tests click menu items that lock or unlock all
 * plug-in components, flip global settings and pick enum values, and they fill a value list from
 * an enum input and round-trip deconstructor state through a chunk.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ConSteel.Constants;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using TeldaVel.Components.Deconstruct;
using TeldaVel.Components.General;
using TeldaVel.Components.Load;
using TeldaVel.Components;
using TeldaVel.Components.Structure;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;
using Xunit;

namespace TeldaVel.Tests
{
    public class OldVersionsAndMenusTests
    {
        /// <summary>
        /// Loading the assembly registers its upgraders with the server. Single throws if no
        /// upgrader, or more than one, has the given name.
        /// </summary>
        private static IGH_UpgradeObject Upgrader(string name)
        {
            Instances.ComponentServer.LoadAssembly(typeof(GrasshopperComponentsInfo).Assembly);
            return Instances.ComponentServer.Upgraders.Single(u => u.GetType().Name == name);
        }

        /// <summary>
        /// Space-separated nicknames, the form that the upgrader cases compare against.
        /// </summary>
        private static string NickNames(System.Collections.Generic.IEnumerable<IGH_Param> ps) => string.Join(" ", ps.Select(p => p.NickName));

        /// <summary>
        /// Returns the first item with exactly this text, and throws if the menu has no such item.
        /// </summary>
        private static ToolStripItem MenuItem(IGH_DocumentObject obj, string text) => obj.MenuItems().First(i => i.Text == text);

        // Each upgrader, found by the host through its source Guid, swaps the hidden old component on the document
        // for the current one: wires on the parameters it keeps stay, and the parameters it sets are there.
        [Theory]
        [InlineData("ConnectionComponentUpgrader_2_1", 1, true, "M Live A D T S F Dscr ED", "BR PSR")]
        [InlineData("ElrofenLoaderComponentUpgrader_2_1", 0, false, "F", "M")]
        [InlineData("CSInputComponentUpgrader_2_1", 0, false, "T R", "M")]
        [InlineData("DeconstructBeamComponentUpgrader_2_1", -1, false, "MO", "")]
        [InlineData("DeconstructSectionComponentUpgrader_2_1", -1, false, "MO", "")]
        [InlineData("ConSteelModelComponentUpgrader_3_1", 0, true, "MO N CSM Ref", "CSM")]
        [InlineData("CSLoadCombinationComponentUpgrader_3_1", 0, true, "N LC F T Calc FO SO EN BS RS", "Comb")]
        [InlineData("LoadTransferSurfaceComponentUpgrader", 1, true, "N P SB B EZ UD", "LTS")]
        public void UpgraderTurnsTheOldComponentIntoTheNewOne(string upgraderName, int keptInput, bool keptOutput, string inputs, string outputs)
        {
            var upgrader = Upgrader(upgraderName);
            var doc = new GH_Document();
            var old = doc.Place(upgrader.UpgradeFrom);
            Assert.Equal(GH_Exposure.hidden, ((GH_Component)old).Exposure);
            var source = doc.Place<Param_GenericObject>();
            var recipient = doc.Place<Param_GenericObject>();
            // A keptInput of -1 leaves the old component unwired. Otherwise the source goes into
            // that input.
            if (keptInput >= 0) old.Params.Input[keptInput].AddSource(source);
            // Output 0 of the old component feeds a recipient, to see whether the upgrade keeps
            // that wire (keptOutput) or drops it.
            recipient.AddSource(old.Params.Output[0]);

            var upgraded = (IGH_Component)upgrader.Upgrade(old, doc);

            Assert.Equal(upgrader.UpgradeTo, upgraded.ComponentGuid);
            Assert.Contains(upgraded, doc.Objects);
            // The old component must be gone from the document, not left beside the new one.
            Assert.DoesNotContain(old, doc.Objects);
            Assert.Equal(inputs, NickNames(upgraded.Params.Input));
            Assert.Equal(outputs, NickNames(upgraded.Params.Output));
            if (keptInput >= 0) Assert.Same(source, upgraded.Params.Input[keptInput].Sources.Single());
            if (keptOutput) Assert.Same(upgraded.Params.Output[0], recipient.Sources.Single());
            else Assert.Empty(recipient.Sources);
        }

        // An old model component, upgraded, builds one model from all that was wired into it, collecting references.
        [Fact]
        public void UpgradedModelComponentBuildsTheModel()
        {
            var doc = new GH_Document();
            var support = doc.Place<SupportComponent>();
            var other = doc.Place<SupportComponent>();
            // The old component is placed by its static Guid. Both supports go into input 0 and
            // the name into input 1.
            var old = doc.Place(Components.OldComponents._3._1.ConSteelModelComponent_3_1.ComponentGuidStatic);
            old.Wire(0, support);
            old.Wire(0, other);
            old.Set(1, "M1");

            var upgraded = (ConSteelModelComponent)Upgrader("ConSteelModelComponentUpgrader_3_1").Upgrade(old, doc);
            doc.Solve();

            // The upgrade sets input 3 to true; in the model tests, false on that input stops
            // references from being collected.
            Assert.True(((Param_Boolean)upgraded.Params.Input[3]).PersistentData.Single().Value);
            var model = upgraded.Single<ConSteel.ModelObjects.General.ConSteelModel>();
            Assert.Equal("M1", model.Name);
            Assert.Contains(support.Single<Support>(), model.AsList);
            Assert.Contains(other.Single<Support>(), model.AsList);
        }

        // An old connection component, upgraded, solves with its new Descript inputs left as they come and saves the model.
        [Fact]
        public void UpgradedConnectionComponentSavesTheModel()
        {
            var doc = new GH_Document();
            var model = doc.Place<ConSteelModelComponent>();
            model.Wire(0, doc.Place<SupportComponent>());
            model.Set(1, "M1");
            var old = doc.Place(Components.OldComponents._2._1.ConnectionComponent_2_1.ComponentGuidStatic);
            // The path is unique and deleted at the end, so no run sees another run's file.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "teldavel-upgraded-" + Guid.NewGuid().ToString("N") + ".elrofen");
            // Save-on-solve and the path are set only on the old component, so the file can appear
            // only if the upgrade carries them over.
            old.Set(5, true);
            old.Set(6, path);

            var upgraded = (ConnectionComponent)Upgrader("ConnectionComponentUpgrader_2_1").Upgrade(old, doc);
            upgraded.Wire(0, model);
            doc.Solve();

            Assert.Empty(upgraded.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Concat(upgraded.Errors()));
            Assert.True(System.IO.File.Exists(path));
            System.IO.File.Delete(path);
        }

        // The old combination type is carried over to the new enum: ULS and the seismic ones by name, SLS as the
        // characteristic one, anything else as Undefined.
        [Theory]
        [InlineData("ULS", LoadCombinationType.ULS)]
        [InlineData("SLS", LoadCombinationType.SLSCharacteristic)]
        [InlineData("SeismicULS", LoadCombinationType.SeismicULS)]
        [InlineData("SeismicSLS", LoadCombinationType.SeismicSLSCharacteristic)]
        [InlineData("ULTIMATE", LoadCombinationType.Undefined)]
        public void LoadCombinationUpgraderMapsTheOldType(string oldType, LoadCombinationType newType)
        {
            var doc = new GH_Document();
            var old = doc.Place(Components.OldComponents._3._1.CSLoadCombinationComponent_3_1.ComponentGuidStatic);
            // Input 3 holds the old combination type as text.
            old.Set(3, oldType);

            var upgraded = (CSLoadCombinationComponent)Upgrader("CSLoadCombinationComponentUpgrader_3_1").Upgrade(old, doc);

            var type = (EnumParam<LoadCombinationType>)upgraded.Params.Input[3];
            // The mapped enum value appears as both the parameter's default and its persisted
            // text.
            Assert.Equal(newType, type.DefaultValue);
            Assert.Equal(newType.ToString(), type.PersistentData.Single().Value);
        }

        [Fact]
        public void DisableAndEnableAllLockAndUnlockEveryPangolinComponent()
        {
            var doc = new GH_Document();
            var support = doc.Place<SupportComponent>();
            var model = doc.Place<ConSteelModelComponent>();
            model.Wire(0, support);
            model.Set(1, "M1");
            var other = doc.Place<Param_GenericObject>();
            doc.Solve();
            Assert.Single(model.Out(0));

            // One click locks every plug-in component on the document and leaves other objects
            // unlocked. Locked components then have empty outputs.
            MenuItem(model, "Disable All Pangolin components.").PerformClick();
            Assert.True(model.Locked && support.Locked);
            Assert.False(other.Locked);
            Assert.Empty(model.Out(0));
            Assert.Empty(support.Out(0));

            // Enabling from a different component than the one used for disabling shows that the
            // item acts on the whole document. The outputs return without a further Solve call.
            MenuItem(support, "Enable All Pangolin components.").PerformClick();
            Assert.False(model.Locked || support.Locked);
            Assert.Single(model.Out(0));
            Assert.Single(support.Out(0));
        }

        [Fact]
        public void GlobalMenuItemsToggleTheirSettings()
        {
            var doc = new GH_Document();
            var model = doc.Place<ConSteelModelComponent>();
            var support = doc.Place<SupportComponent>();
            // Pairs each menu text with a getter for the static setting that the item flips.
            var toggles = new (string text, Func<bool> state)[]
            {
                ("Toggle modify mode (only overwrite attributes where possible)", () => IOController.Modify),
                ("Toggle preview color override with layer style", () => GlobalMenuItemContainer.PreviewColorOverride),
                ("Toggle wireframe preview only shows reference lines", () => GlobalMenuItemContainer.WireFrameRefLines),
            };
            foreach (var (text, state) in toggles)
            {
                // Static settings keep whatever state earlier tests left, so each check is
                // relative to the current state. Each toggle is clicked twice, which restores that
                // state.
                var before = state();
                var item = (ToolStripMenuItem)MenuItem(model, text);
                Assert.Equal(before, item.Checked);
                item.PerformClick();
                Assert.Equal(!before, state());
                MenuItem(support, text).PerformClick(); // the object creators carry the same items
                Assert.Equal(before, state());
            }
        }

        [Fact]
        public void ValueListWiredToAnEnumInputIsFilledAndItsChoiceReachesTheComponent()
        {
            var doc = new GH_Document();
            var support = doc.Place<SupportComponent>();
            var list = doc.Place<GH_ValueList>();

            // Wiring alone fills the list: its nickname becomes the enum's name and its items the
            // enum's names in declaration order.
            support.Params.Input[1].AddSource(list);

            Assert.Equal(nameof(eSupportType), list.NickName);
            Assert.Equal(Enum.GetNames(typeof(eSupportType)), list.ListItems.Select(i => i.Name));
            list.SelectItem(list.ListItems.FindIndex(i => i.Name == "SURFACE"));
            doc.Solve();
            Assert.Equal(eSupportType.SURFACE, support.Single<Support>().SupportType);

            // a second list on the same input is left as it is
            var second = doc.Place<GH_ValueList>();
            support.Params.Input[1].AddSource(second);
            Assert.Empty(second.ListItems);
        }

        [Fact]
        public void EnumParameterMenuSetsTheValue()
        {
            var doc = new GH_Document();
            var support = doc.Place<SupportComponent>();
            var type = (EnumParam<eSupportType>)support.Params.Input[1];
            doc.Solve();
            // With no choice made, the type is Point, and Point is shown checked in the menu.
            Assert.Equal(eSupportType.Point, support.Single<Support>().SupportType);
            Assert.True(((ToolStripMenuItem)MenuItem(type, "Point")).Checked);

            // No Solve follows this click, so the menu item itself must set the value and bring
            // the new support type to the output.
            MenuItem(type, "SUPPORT_EDGE").PerformClick();

            Assert.Equal(eSupportType.SUPPORT_EDGE, support.Single<Support>().SupportType);
            Assert.True(((ToolStripMenuItem)MenuItem(type, "SUPPORT_EDGE")).Checked);
            Assert.False(((ToolStripMenuItem)MenuItem(type, "Point")).Checked);
        }

        // The deconstructors keep the object types behind their outputs: written and read into a new instance, the
        // same outputs come back and carry the same values.
        [Theory]
        [InlineData(typeof(DeconstructComponent), false)]
        [InlineData(typeof(DeconstructConsteelModel), true)]
        public void DeconstructStateWrittenAndReadBackRebuildsTheSameOutputs(Type type, bool fromModel)
        {
            var doc = new GH_Document();
            var support = doc.Place<SupportComponent>();
            support.Set(0, "S1");
            var model = doc.Place<ConSteelModelComponent>();
            model.Wire(0, support);
            model.Set(1, "M1");
            IGH_Component Deconstructor()
            {
                // Created by reflection, so both deconstructor types go through the same steps.
                var c = (IGH_Component)Activator.CreateInstance(type);
                doc.AddObject(c, false);
                c.Wire(0, fromModel ? model : support);
                return c;
            }
            var written = Deconstructor();
            doc.Solve();
            // UpdateParams is invoked by reflection instead of the click, to lay out the outputs
            // before they are written.
            type.GetMethod("UpdateParams").Invoke(written, null);
            var chunk = new GH_Chunk("Deconstruct");
            Assert.True(((GH_DocumentObject)written).Write(chunk));

            var read = Deconstructor();
            // The read instance gets no update, so its outputs can only come from the chunk.
            Assert.True(((GH_DocumentObject)read).Read(chunk));
            doc.Solve();

            Assert.NotEmpty(read.Params.Output);
            Assert.Equal(NickNames(written.Params.Output), NickNames(read.Params.Output));
            Assert.Empty(read.Errors());
            // Values are compared output by output, with each output's items joined into one
            // string.
            Assert.Equal(Enumerable.Range(0, read.Params.Output.Count).Select(i => string.Join(";", written.Out(i))),
                         Enumerable.Range(0, read.Params.Output.Count).Select(i => string.Join(";", read.Out(i))));
        }
    }
}
