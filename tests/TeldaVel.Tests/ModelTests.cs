/*
 * Tests that build a small steel frame on a Grasshopper document, gather it into a model component
 * and check what the model holds. They also check that saving to an .elrofen file and loading it
 * back keeps every object and value, and how the loader reacts to missing or foreign files. The
 * deconstruct tests check that properties and objects by type are exposed only after the output
 * layout is updated. BuildFrame places and wires the shared components for each test, Save adds a
 * connection component that writes the file when the document solves, and ClickUpdateOutput sends
 * the mouse click that refreshes a deconstructor's outputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using TeldaVel.Components;
using TeldaVel.Components.Deconstruct;
using TeldaVel.Components.DynamicComponent;
using TeldaVel.Components.General;
using TeldaVel.Components.Load;
using TeldaVel.Components.Structure;
using TeldaVel.DataTypes;
using Xunit;

namespace TeldaVel.Tests
{
    /// <summary>Model assembly, settings, portions, layers, .elrofen save and load, deconstruct.</summary>
    public class ModelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder name and
        /// files from tests running side by side do not collide. The folder is only created when a
        /// test writes into it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "teldavel-model-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Handles to the components that tests wire further or read from after BuildFrame. Beams
        /// holds the girder beam component only, not the column.
        /// </summary>
        private sealed class Frame
        {
            public IGH_Component Beams, LoadCase, Load, Model;
        }

        // a column and a girder of IPE 200 in S235 on two point supports, with a node load of -10 kN on the girder
        private static Frame BuildFrame(GH_Document doc)
        {
            var steel = doc.Place<SteelComponent>(); steel.Set(0, "S235");
            var bank = doc.Place<SectionBankPreviewComponent>(); bank.Set(1, "IPE 200");
            var section = doc.Place<SectionFromBankComponent>(); section.Wire(0, bank); section.Wire(1, steel);
            // The column runs from the origin 3000 up along Z and the girder starts at its top and
            // runs 4000 along X. The two supports at (0,0,0) and (4000,0,3000) therefore sit at
            // the column foot and at the girder's far end.
            var column = doc.Place<CSLineFromLineComponent>(); column.Set(1, new Line(0, 0, 0, 0, 0, 3000));
            var girder = doc.Place<CSLineFromLineComponent>(); girder.Set(1, new Line(0, 0, 3000, 4000, 0, 3000));
            var columnBeam = doc.Place<BeamComponent>(); columnBeam.Wire(1, column); columnBeam.Wire(2, section); columnBeam.Set(5, "C1");
            var girderBeam = doc.Place<BeamComponent>(); girderBeam.Wire(1, girder); girderBeam.Wire(2, section); girderBeam.Set(5, "G1");
            var supportModel = doc.Place<SupportComponent>();
            var supports = doc.Place<SupportPointComponent>();
            supports.Wire(1, columnBeam); supports.Wire(1, girderBeam); supports.Set(2, new Point3d(0, 0, 0), new Point3d(4000, 0, 3000)); supports.Wire(3, supportModel);
            var group = doc.Place<CSLGPermanentComponent>(); group.Set(0, "G");
            var loadCase = doc.Place<CSLoadCaseComponent>(); loadCase.Set(0, "Dead"); loadCase.Wire(1, group);
            var load = doc.Place<CSNodeLoadComponent>();
            // The load point (2000, 0, 3000) is the girder's midpoint. Input 8 gets -10.0, which
            // the tests later read back as the load's Z.
            load.Wire(1, loadCase); load.Wire(2, girderBeam); load.Set(3, new GH_Point(new Point3d(2000, 0, 3000))); load.Set(8, -10.0);
            var model = doc.Place<ConSteelModelComponent>();
            // Only beams, supports and load are wired in. Lines, section, steel, load case and
            // group can reach the model only through references, which the first test counts.
            model.Wire(0, columnBeam); model.Wire(0, girderBeam); model.Wire(0, supports); model.Wire(0, load); model.Set(1, "frame");
            return new Frame { Beams = girderBeam, LoadCase = loadCase, Load = load, Model = model };
        }

        private static Dictionary<string, int> Counts(ConSteelModel model) =>
            model.AsList.GroupBy(o => o.GetType().Name).ToDictionary(g => g.Key, g => g.Count());

        private static void ClickUpdateOutput(IGH_Component component)
        {
            // Casts to the stock component attributes so that layout and mouse handling can be
            // driven without a canvas.
            var attributes = (Grasshopper.Kernel.Attributes.GH_ComponentAttributes)((GH_Component)component).Attributes;
            // Bounds are computed by layout, so the click point must be taken only after it.
            attributes.PerformLayout();
            // The click lands centred horizontally, 11 units above the bottom of the bounds. After
            // it the tests expect the component's outputs to be rebuilt.
            var click = new PointF(attributes.Bounds.X + attributes.Bounds.Width / 2, attributes.Bounds.Bottom - 11);
            attributes.RespondToMouseDown(null, new GH_CanvasMouseEvent(MouseButtons.Left, click, System.Drawing.Point.Empty));
        }

        private IGH_Component Save(GH_Document doc, IGH_Component model, string path)
        {
            // A relative target path is resolved against the document's folder, so both the folder
            // and the document path must exist before solving. For example, "frame" becomes
            // <dir>/frame.elrofen in the load test.
            Directory.CreateDirectory(dir);
            doc.FilePath = Path.Combine(dir, "frame.gh");
            var connection = doc.Place<ConnectionComponent>();
            // Input 5 set to true makes the connection save when solved, and input 6 is the target
            // path. The connection is returned so that tests can read its errors.
            connection.Wire(0, model); connection.Set(5, true); connection.Set(6, path);
            doc.Solve();
            return connection;
        }

        [Fact]
        public void ModelComponentGathersObjectsAndWithReferencesWhatTheyReferTo()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var bare = doc.Place<ConSteelModelComponent>();
            // This second model gets only the girder beam, and input 3 is false, so it does not
            // follow the beam's references to line, section and steel.
            bare.Wire(0, frame.Beams); bare.Set(1, "girder"); bare.Set(3, false);
            doc.Solve();

            var model = frame.Model.Single<ConSteelModel>();
            Assert.Equal("frame", model.Name);
            var counts = Counts(model);
            var types = new[] { "Beam", "SupportPoint", "NodeLoad", "Section", "Steel", "LoadCase", "Permanent", "Line" };
            // Two beams bring two lines, the shared section brings one steel, and the node load
            // brings its load case and that case's permanent group. Each count must match exactly.
            Assert.Equal(new[] { 2, 2, 1, 1, 1, 1, 1, 2 }, types.Select(t => counts[t]));
            Assert.Equal("IPE 200", model.GetObjectList<Section>().Single().Name);

            var girder = bare.Single<ConSteelModel>();
            Assert.Equal("girder", girder.Name);
            Assert.Equal(new[] { "Beam" }, Counts(girder).Keys);
        }

        [Fact]
        public void SavedModelLoadsBackWithTheSameObjectsAndValues()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var connection = Save(doc, frame.Model, "frame"); // relative, no extension: <document folder>/frame.elrofen
            // The file already exists at this point, because Save solved the document once before
            // the loader was placed.
            var loader = doc.Place<ElrofenLoaderComponent>(); loader.Set(0, Path.Combine(dir, "frame.elrofen"));
            doc.Solve();

            Assert.Empty(connection.Errors());
            Assert.Empty(loader.Errors());
            var saved = frame.Model.Single<ConSteelModel>();
            var loaded = loader.Single<ConSteelModel>();
            Assert.Equal("frame", loaded.Name);
            // and the parts that hang on the section (its macro and outline)
            var parts = loaded.GetObjectList<Section>().Single().GetBackRefHoldersWhere<ModelObject>().Where(h => !(h is Beam))
                .SelectMany(h => ModelObject.VisitTree(h, o => o.InstanceGuid, eReferenceType.TEMP));
            // The loaded model must hold every saved object plus the objects reached from the
            // section through holders other than beams. Both sides are sorted Guid lists, so order
            // does not matter and any extra or lost Guid fails.
            Assert.Equal(saved.AsList.Select(o => o.InstanceGuid).Union(parts).OrderBy(g => g), loaded.AsList.Select(o => o.InstanceGuid).OrderBy(g => g));
            var byGuid = loaded.AsList.ToDictionary(o => o.InstanceGuid);
            // Each saved object is matched by Guid with its loaded copy and must show no differing
            // values.
            Assert.All(saved.AsList, o => Assert.Empty(o.Diff(byGuid[o.InstanceGuid])));
            var load = loaded.GetObjectList<NodeLoad>().Single();
            Assert.Equal(-10.0, load.Z);
            Assert.Equal("Dead", load.LoadCase.Name);
            // The load's structural object is the very instance held in the loaded model, so
            // references resolve to shared objects and not to separate copies.
            Assert.Same(byGuid[load.StructuralObject.InstanceGuid], load.StructuralObject);
            // The grade name S235 comes back as a yield strength of 235 on the steel.
            Assert.Equal(235, loaded.GetObjectList<Steel>().Single().Fy1);
        }

        [Fact]
        public void SaveMenuItemSavesAndObjectsOfTwoFilesWithOneGuidAreReported()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var path = Path.Combine(dir, "menu.elrofen");
            var connection = Save(doc, frame.Model, path);
            Assert.True(File.Exists(path)); // Save is on
            // With saving on solve turned off and the file deleted, only the menu item can write
            // the file again.
            connection.Set(5, false);
            File.Delete(path);
            connection.MenuItems().Single(i => i.Text == "Save ELROFEN import file.").PerformClick();
            Assert.True(File.Exists(path));

            // a model from one file joined with the steel from another: alike objects with one Guid pass, differing ones are reported
            var other = Path.Combine(dir, "other.elrofen");
            // other.elrofen is the same model text with only the steel grade changed. Its objects
            // keep the same Guids while the steel's values differ.
            File.WriteAllText(other, File.ReadAllText(path).Replace(">S235<", ">S355<"));
            // Builds a model from the first file plus the Steel objects taken out of a second file
            // by a model deconstructor. Both files carry a steel with the same Guid.
            IGH_Component Merge(string steelFile)
            {
                var loader = doc.Place<ElrofenLoaderComponent>(); loader.Set(0, path);
                var steelLoader = doc.Place<ElrofenLoaderComponent>(); steelLoader.Set(0, steelFile);
                var byType = doc.Place<DeconstructConsteelModel>(); byType.Wire(0, steelLoader);
                doc.Solve();
                // The deconstructor has outputs only after the update click, so the index of its
                // Steel output can be looked up only afterwards.
                ClickUpdateOutput(byType);
                var merged = doc.Place<ConSteelModelComponent>(); merged.Set(1, "merged"); merged.Wire(2, loader);
                merged.Wire(0, byType, byType.OutputObjectTypes.IndexOf(typeof(Steel)));
                return merged;
            }
            var alike = Merge(path);
            var differing = Merge(other);
            var saveAlike = Save(doc, alike, "alike");
            var saveDiffering = Save(doc, differing, "differing");
            Assert.Empty(saveAlike.Errors());
            // Identical copies of one Guid save without error. The S355 copy clashes with the S235
            // one, and the error names both values.
            Assert.Contains(saveDiffering.Errors(), e => e.Contains("used by two objects with different values") && e.Contains("S235 != S355"));
        }

        [Fact]
        public void LoaderReportsMissingOrForeignFiles()
        {
            Directory.CreateDirectory(dir);
            var text = Path.Combine(dir, "notes.txt");
            File.WriteAllText(text, "not a model");
            var broken = Path.Combine(dir, "broken.elrofen");
            // This file has the right extension, but its content lacks the structure of a model
            // file.
            File.WriteAllText(broken, "<model/>");
            var doc = new GH_Document();
            var missing = doc.Place<ElrofenLoaderComponent>(); missing.Set(0, Path.Combine(dir, "none.elrofen"));
            var foreign = doc.Place<ElrofenLoaderComponent>(); foreign.Set(0, text);
            var wrong = doc.Place<ElrofenLoaderComponent>(); wrong.Set(0, broken);
            doc.Solve();

            foreach (var loader in new[] { missing, foreign })
            {
                // A nonexistent path and a file that is not .elrofen both count as an invalid
                // path. They give only a warning, and the loader still outputs its default model,
                // which holds a single object named S235.
                Assert.Contains(loader.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.Contains("file path is invalid"));
                Assert.Equal("S235", loader.Single<ConSteelModel>().AsList.Single().Name); // the default model instead
            }
            // A readable .elrofen file with bad content gives no path warning. It gives an error
            // and an empty model instead.
            Assert.Empty(wrong.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Contains(wrong.Errors(), e => e.Contains("not an elrofen file"));
            Assert.Empty(wrong.Single<ConSteelModel>().AsList);
        }

        [Fact]
        public void DeconstructGivesPropertiesAfterUpdateOutput()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var deconstruct = doc.Place<DeconstructComponent>(); deconstruct.Wire(0, frame.Load);
            doc.Solve();
            // Before the click the deconstructor reports that its output type is outdated for the
            // NodeLoad it now receives.
            Assert.Contains(deconstruct.Errors(), e => e.Contains("output type is outdated"));

            ClickUpdateOutput(deconstruct);
            Assert.Empty(deconstruct.Errors());
            var properties = DeconstructParameters.GetParameterList(typeof(NodeLoad)).Select(p => p.Property.Name).ToList();
            // After the update there is one output per property listed for NodeLoad, in the same
            // order. A property's position in that list is therefore also its output index.
            Assert.Equal(properties.Count, deconstruct.Params.Output.Count);
            Assert.Equal(-10.0, deconstruct.Single<double>(properties.IndexOf("Z")));
            Assert.Equal("Dead", deconstruct.Single<LoadCase>(properties.IndexOf("LoadCase")).Name);
        }

        [Fact]
        public void DeconstructGivesEnumsCoordinatesResultSettingsAndPortionItems()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var portion = doc.Place<ModelPortionComponent>(); portion.Set(0, "Girders"); portion.Wire(2, frame.Beams); portion.Set(3, "Box");
            // the parts of the girder, of its line and of the line's start node, then of the load case and the portion
            (IGH_Component parts, Func<string, object> output) Parts(IGH_Component source, int sourceOutput, Type type)
            {
                var d = doc.Place<DeconstructComponent>(); d.Wire(0, source, sourceOutput);
                doc.Solve();
                ClickUpdateOutput(d);
                // The returned accessor reads the single item on the output that matches a
                // property of the given type.
                return (d, name => d.Out(Output(type, name)).Single());
            }
            // Output index of a property, found by its position in the type's parameter list;
            // IndexOf gives -1 if the property is absent.
            int Output(Type type, string property) => DeconstructParameters.GetParameterList(type).Select(p => p.Property.Name).ToList().IndexOf(property);
            var beam = Parts(frame.Beams, 0, typeof(Beam));
            // The deconstructors are chained: the beam's Edge output feeds a line deconstructor,
            // whose EndNode output feeds a node deconstructor.
            var line = Parts(beam.parts, Output(typeof(Beam), "Edge"), typeof(ConSteel.ModelObjects.Geometry.Line));
            var node = Parts(line.parts, Output(typeof(ConSteel.ModelObjects.Geometry.Line), "EndNode"), typeof(ConSteel.ModelObjects.Geometry.Node));
            var loadCase = Parts(frame.LoadCase, 0, typeof(LoadCase));
            var portionParts = Parts(portion, 0, typeof(ModelPortion));

            Assert.Equal(frame.Beams.Single<Beam>().FiniteElementType.ToString(), beam.output("FiniteElementType"));
            // The girder's end node is its far end at (4000, 0, 3000).
            Assert.Equal((4000.0, 0.0, 3000.0), (node.output("X"), node.output("Y"), node.output("Z")));
            // Properties that hold objects are passed on as the same instance.
            Assert.Same(frame.LoadCase.Single<LoadCase>().ResultSettings, loadCase.output("ResultSettings"));
            // An enum comes out as its name, and the portion's single item is the girder beam
            // itself.
            Assert.Equal(("Box", frame.Beams.Single<Beam>()), (portionParts.output("CornerType"), portionParts.output("Items")));
        }

        [Fact]
        public void DeconstructModelGivesObjectsByTypeAndWarnsOfNewTypes()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var deconstruct = doc.Place<DeconstructConsteelModel>(); deconstruct.Wire(0, frame.Model);
            doc.Solve();
            // Until the update click the model deconstructor has no outputs at all.
            Assert.Empty(deconstruct.Params.Output);

            ClickUpdateOutput(deconstruct);
            // Pairs each output with the object type behind it, then counts that output's items
            // per type name.
            var byType = deconstruct.OutputObjectTypes.Zip(deconstruct.Params.Output, (t, p) => (t.Name, p.VolatileDataCount)).ToDictionary(x => x.Name, x => x.VolatileDataCount);
            var types = new[] { "Beam", "SupportPoint", "NodeLoad", "Section", "Steel", "LoadCase", "Permanent" };
            Assert.Equal(new[] { 2, 2, 1, 1, 1, 1, 1 }, types.Select(t => byType[t]));
            var order = deconstruct.OutputObjectTypes.Select(t => t.GetPriority()).ToList();
            // Outputs must be ordered by ascending type priority.
            Assert.Equal(order.OrderBy(p => p), order);

            // A global settings object added to the model after the outputs were laid out makes
            // the deconstructor warn that this type is not suitable.
            frame.Model.Wire(0, doc.Place<GlobalModelSettingsComponents>());
            doc.Solve();
            Assert.Contains(deconstruct.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.Contains("GlobalSettingsObject is not suitable"));
        }

        [Fact]
        public void DeconstructOutputsAreRebuiltWhenADocumentIsRead()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            var objectParts = doc.Place<DeconstructComponent>(); objectParts.Wire(0, frame.Load);
            var modelParts = doc.Place<DeconstructConsteelModel>(); modelParts.Wire(0, frame.Model);
            doc.Solve();
            ClickUpdateOutput(objectParts);
            ClickUpdateOutput(modelParts);

            foreach (var written in new IGH_Component[] { objectParts, modelParts })
            {
                // Writing to a chunk and reading into a fresh instance mimics a document round
                // trip. The new instance gets no update click, so its outputs must be restored
                // from the chunk alone.
                var chunk = new GH_IO.Serialization.GH_Chunk("Object");
                ((GH_Component)written).Write(chunk);
                var read = (IGH_Component)Activator.CreateInstance(written.GetType());
                ((GH_Component)read).Read(chunk);
                doc.AddObject(read, false);
                read.Wire(0, written == objectParts ? frame.Load : frame.Model);
                doc.Solve();
                Assert.Empty(read.Errors());
                // The same output names and item counts as the original show that the layout was
                // rebuilt and filled.
                Assert.Equal(written.Params.Output.Select(p => (p.Name, p.VolatileDataCount)), read.Params.Output.Select(p => (p.Name, p.VolatileDataCount)));
            }
        }

        [Fact]
        public void SettingsPortionFolderLayerAndNameComponentsGiveTheirObjects()
        {
            var doc = new GH_Document();
            var frame = BuildFrame(doc);
            // Input 0 takes the load case, which appears as the settings' self-weight case. Input
            // 1 takes the eigenvalue limit.
            var settings = doc.Place<GlobalModelSettingsComponents>(); settings.Wire(0, frame.LoadCase); settings.Set(1, 4.0);
            var portion = doc.Place<ModelPortionComponent>();
            // The load is also wired into the portion, to check that a node load is refused with
            // an error while the beam is kept.
            portion.Set(0, "Girders"); portion.Wire(2, frame.Beams); portion.Wire(2, frame.Load); portion.Set(3, "Box");
            var folder = doc.Place<PortionFolderComponent>(); folder.Set(0, "Frames"); folder.Set(1, false); folder.Wire(2, portion);
            // An empty folder name must produce the required-name error.
            var unnamed = doc.Place<PortionFolderComponent>(); unnamed.Set(0, ""); unnamed.Wire(2, portion);
            var layer = doc.Place<CSLayerComponent>(); layer.Set(0, "Steel"); layer.Set(2, true); layer.Set(4, Color.Red);
            var name = doc.Place<GetNameComponent>(); name.Wire(0, folder);
            var config = doc.Place<ConfigurationComponent>(); config.Set(0, 2.5);
            doc.Solve();

            var gs = settings.Single<GlobalSettingsObject>();
            Assert.Equal(4.0, gs.EigenValueLimit);
            Assert.Equal("Dead", gs.SelfWeightCase.Name);
            var mp = portion.Single<ModelPortion>();
            Assert.Equal(("Girders", FrameCornerType.Box), (mp.Name, mp.CornerType));
            Assert.IsType<Beam>(Assert.Single(mp.Items));
            Assert.Contains(portion.Errors(), e => e.Contains("NodeLoad can not be assigned to a portion"));
            var pf = folder.Single<PortionFolder>();
            Assert.False(pf.IsVisible);
            Assert.Same(mp, Assert.Single(pf.Items));
            Assert.Contains("Name is required!", unnamed.Errors());
            var l = layer.Single<Layer>();
            Assert.True(l.Locked);
            Assert.Equal(Color.Red.ToArgb(), l.Style.Color.ARGB);
            // Setting a style colour produces a remark that mentions UseTypeStyle.
            Assert.Contains(layer.RuntimeMessages(GH_RuntimeMessageLevel.Remark), r => r.Contains("UseTypeStyle"));
            Assert.Equal("Frames", name.Single<string>());
            // The configuration component sets a static scaling factor, which outlives the test,
            // so it is reset at once.
            Assert.Equal(2.5, LoadDisplayProxy.ScalingFactor);
            LoadDisplayProxy.ScalingFactor = 1; // as other tests expect it

            // A second configuration component on the same document makes the first one warn that
            // only one is allowed.
            doc.Place<ConfigurationComponent>();
            doc.Solve();
            Assert.Contains(config.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.Contains("Only one"));
        }
    }
}
