/*
 * xUnit tests that place TeldaVel components in a fresh GH_Document, set or wire their inputs by
 * index, solve the document and check the ConSteel objects on the outputs. They cover lines, arcs
 * and polygons made from Rhino curves and cast back, steel and concrete materials with defaults
 * and input errors, filtering of the section bank, sections from bank entries and from macros, and
 * stiffeners on a cold-formed omega. Expected areas and second moments are worked out by hand from
 * the section dimensions. Macro components are given their macro through SelectMacro, after which
 * the tests check or look up their inputs by nickname.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using Grasshopper.Kernel;
using TeldaVel.Components;
using Xunit;
using R = Rhino.Geometry;

namespace TeldaVel.Tests
{
    public class GeometryMaterialSectionTests
    {
        /// <summary>
        /// A closed rectangle in the XY plane, built as a five-point polyline whose last point
        /// repeats the first. Example: Rectangle(0, 0, 4, 3) has sides 4 and 3 and a perimeter of
        /// 14.
        /// </summary>
        static R.PolylineCurve Rectangle(double x0, double y0, double x1, double y1) => new R.PolylineCurve(new[]
            { new R.Point3d(x0, y0, 0), new R.Point3d(x1, y0, 0), new R.Point3d(x1, y1, 0), new R.Point3d(x0, y1, 0), new R.Point3d(x0, y0, 0) });

        // what the "Select Macro" button's menu does when one of its items is clicked
        static void SelectMacro(IGH_Component c, string macroName)
        {
            var menu = new ContextMenuStrip();
            // AddSectionMacroItems is non-public, so it is reached by reflection. If it is
            // renamed, GetMethod returns null and the Invoke throws.
            typeof(BaseMacroComponent).GetMethod("AddSectionMacroItems", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { menu });
            // Single fails the test if no item, or more than one, has the expected text.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Section Type: " + macroName).PerformClick();
        }

        [Fact]
        public void LineFromRhinoLine()
        {
            var doc = new GH_Document();
            var c = doc.Place<CSLineFromLineComponent>();
            // (1, 2, 3) to (4, 6, 3) differs by 3 and 4, so the length is 5 and the end node's X
            // is 4.
            c.Set(1, new R.Line(1, 2, 3, 4, 6, 3));
            doc.Solve();

            var line = c.Single<Line>();
            Assert.Equal(5, line.Length, 9);
            Assert.Equal(4, line.EndNode.Value.X, 9);
            // The output records the component that made it.
            Assert.Equal(c.InstanceGuid, line.OwnerGuid);
            Assert.NotNull(line.Layer);
        }

        [Fact]
        public void ArcFromRhinoArc()
        {
            var doc = new GH_Document();
            var c = doc.Place<CSArcFromArcComponent>();
            var plane = new R.Plane(new R.Point3d(1, 2, 3), new R.Vector3d(1, 0, 0), new R.Vector3d(0, 1, 0));
            // The plane's origin is (1, 2, 3). A radius of 2 over π/2 starts at origin + 2X = (3,
            // 2, 3) and ends at origin + 2Y = (1, 4, 3), giving the asserted X of 3 and Y of 4.
            c.Set(1, new R.Arc(plane, 2, Math.PI / 2));
            doc.Solve();

            var arc = c.Single<Arc>();
            Assert.Equal(2, arc.Radius, 9);
            Assert.Equal(90, arc.AngleDeg, 6);
            Assert.Equal(3, arc.StartNode.Value.X, 6);
            Assert.Equal(4, arc.EndNode.Value.Y, 6);
        }

        [Fact]
        public void PolygonFromClosedOutlineOfLinesAndArcsWithHole()
        {
            var doc = new GH_Document();
            var c = doc.Place<CSPolygonFromPolyLineComponent>();
            // The outline joins a 4-long base with a half circle through (2, 2), with centre (2,
            // 0) and radius 2, so the edges are a line of 4 and a 180° arc.
            var outline = R.Curve.JoinCurves(new R.Curve[] { new R.LineCurve(new R.Point3d(0, 0, 0), new R.Point3d(4, 0, 0)),
                new R.ArcCurve(new R.Arc(new R.Point3d(4, 0, 0), new R.Point3d(2, 2, 0), new R.Point3d(0, 0, 0))) }, 1e-6).Single();
            c.Set(1, outline);
            // The hole's corners lie within 2 of (2, 0) and above the base, so it sits inside the
            // half disk. Its sides of 1 and 0.8 give the 3.6 perimeter.
            c.Set(2, Rectangle(1.5, 0.2, 2.5, 1));
            doc.Solve();

            Assert.Empty(c.Errors());
            var polygon = c.Single<Polygon>();
            Assert.Equal(4, Assert.IsType<Line>(polygon.Edges[0]).Length, 9);
            var arc = Assert.IsType<Arc>(polygon.Edges[1]);
            Assert.Equal(2, arc.Radius, 9);
            Assert.Equal(180, arc.AngleDeg, 6);
            Assert.True(polygon.IsValid());
            var hole = polygon.Holes.Single();
            Assert.Equal(4, hole.Edges.Count);
            Assert.Equal(3.6, hole.Edges.Cast<Line>().Sum(l => l.Length), 9);
        }

        [Fact]
        public void PolygonRejectsOpenOutlineAndStrayHole()
        {
            var doc = new GH_Document();
            var open = doc.Place<CSPolygonFromPolyLineComponent>();
            // Three points with no return to the start make an open curve.
            open.Set(1, new R.PolylineCurve(new[] { new R.Point3d(0, 0, 0), new R.Point3d(4, 0, 0), new R.Point3d(4, 3, 0) }));
            var stray = doc.Place<CSPolygonFromPolyLineComponent>();
            stray.Set(1, Rectangle(0, 0, 4, 3));
            // This hole reaches x = 5, past the outline's right side at x = 4.
            stray.Set(2, Rectangle(3, 1, 5, 2));
            doc.Solve();

            Assert.Empty(open.Out(0));
            Assert.Contains(open.Errors(), e => e.Contains("curve must be closed"));
            Assert.Empty(stray.Out(0));
            Assert.Contains(stray.Errors(), e => e.Contains("Hole does not completely overlap"));
        }

        [Fact]
        public void ConSteelGeometryCastsBackIntoRhinoInputs()
        {
            var doc = new GH_Document();
            var line = doc.Place<CSLineFromLineComponent>();
            line.Set(1, new R.Line(0, 0, 0, 3, 4, 0));
            var lineAgain = doc.Place<CSLineFromLineComponent>();
            // Wiring one component's output into another's Rhino-curve input checks that ConSteel
            // geometry casts back. The 3-4-5 line keeps its length of 5 but comes out as a new
            // object.
            lineAgain.Wire(1, line);
            var arc = doc.Place<CSArcFromArcComponent>();
            // The arc through (2, 0), (0, 2) and (-2, 0) is a half circle of radius 2 that ends at
            // x = -2.
            arc.Set(1, new R.Arc(new R.Point3d(2, 0, 0), new R.Point3d(0, 2, 0), new R.Point3d(-2, 0, 0)));
            var arcAgain = doc.Place<CSArcFromArcComponent>();
            arcAgain.Wire(1, arc);
            var polygon = doc.Place<CSPolygonFromPolyLineComponent>();
            polygon.Set(1, Rectangle(0, 0, 4, 3));
            var polygonAgain = doc.Place<CSPolygonFromPolyLineComponent>();
            polygonAgain.Wire(1, polygon);
            doc.Solve();

            Assert.Equal(5, lineAgain.Single<Line>().Length, 9);
            Assert.NotSame(line.Single<Line>(), lineAgain.Single<Line>());
            Assert.Equal(180, arcAgain.Single<Arc>().AngleDeg, 6);
            Assert.Equal(-2, arcAgain.Single<Arc>().EndNode.Value.X, 6);
            // 14 is the rectangle's perimeter, 4 + 3 + 4 + 3.
            Assert.Equal(14, polygonAgain.Single<Polygon>().Edges.Cast<Line>().Sum(l => l.Length), 9);
        }

        [Fact]
        public void SteelFromInputsAndDefaults()
        {
            var doc = new GH_Document();
            var c = doc.Place<SteelComponent>();
            c.Set(0, "S355");
            c.Set(6, 355.0);
            c.Set(8, 490.0);
            var bad = doc.Place<SteelComponent>();
            bad.Set(0, "bad");
            // A zero on input 3 is expected to be rejected, leaving no output.
            bad.Set(3, 0.0);
            doc.Solve();

            // Inputs left unset take the defaults asserted below for elasticity and density.
            var steel = c.Single<Steel>();
            Assert.Equal("S355", steel.Name);
            Assert.Equal(355, steel.Fy1);
            Assert.Equal(490, steel.Fu1);
            Assert.Equal(210000, steel.Elasticity);
            Assert.Equal(7850, steel.Density);
            Assert.Empty(bad.Out(0));
            Assert.Contains(bad.Errors(), e => e.Contains("greater than 0"));
        }

        [Fact]
        public void ConcreteFromInputsAndDefaults()
        {
            var doc = new GH_Document();
            var c = doc.Place<ConcreteComponent>();
            c.Set(0, "C30/37");
            c.Set(3, 1.3);
            c.Set(6, 30.0);
            c.Set(16, 1.75);
            var bad = doc.Place<ConcreteComponent>();
            bad.Set(0, "bad");
            // An unknown material model name is expected to give an error and no output.
            bad.Set(9, "NoSuchModel");
            doc.Solve();

            var concrete = c.Single<Concrete>();
            Assert.Equal("C30/37", concrete.Name);
            Assert.Equal(30, concrete.Fck);
            Assert.Equal(1.75, concrete.Exponent);
            Assert.Equal(27085, concrete.Elasticity);
            Assert.Equal(1.3, concrete.GammacE);
            Assert.Equal(2.1, concrete.FinalCreep);
            Assert.Equal(ConcreteMaterialModelType.Linear, concrete.ModelType);
            Assert.Empty(bad.Out(0));
            Assert.NotEmpty(bad.Errors());
        }

        [Fact]
        public void SectionBankFiltersByNameMacroAndOrigin()
        {
            var doc = new GH_Document();
            var byName = doc.Place<SectionBankPreviewComponent>();
            // Input 1 is a regular expression on the section name. Assert.Equal on the sequences
            // below also checks their order.
            byName.Set(1, @"^IPE \d+$");
            var byMacro = doc.Place<SectionBankPreviewComponent>();
            byMacro.Set(0, "RolledCHS");
            var byOrigin = doc.Place<SectionBankPreviewComponent>();
            // An origin pattern that matches nothing is expected to give an empty output.
            byOrigin.Set(2, "^American$");
            doc.Solve();

            Assert.Empty(byName.Errors());
            Assert.Equal(new[] { "IPE 200", "IPE 300" }, byName.Out(0).Cast<SectionBank.SectionPreview>().Select(p => p.Name));
            Assert.Equal(new[] { "CHS 114.3x4", "CHS 168.3x6.3" }, byMacro.Out(0).Cast<SectionBank.SectionPreview>().Select(p => p.Name));
            Assert.Empty(byOrigin.Out(0));
        }

        [Fact]
        public void SectionFromBankPreviewHasItsArea()
        {
            var doc = new GH_Document();
            var bank = doc.Place<SectionBankPreviewComponent>();
            bank.Set(1, "^HEB 300$");
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S235");
            var c = doc.Place<SectionFromBankComponent>();
            c.Wire(0, bank);
            c.Wire(1, steel);
            doc.Solve();

            var section = c.Single<Section>();
            Assert.Equal("HEB 300", section.Name);
            // Same checks that the section holds the steel component's own object.
            Assert.Same(steel.Single<Steel>(), section.Material);
            // flanges 300 x 19, web (300 - 2*19) x 11
            Assert.Equal(2 * 300 * 19 + 262 * 11, section.Area, 6);
            // Iy is the 300 x 300 outer rectangle minus the two 289 x 262 gaps beside the web,
            // with 289 being 300 - 11: 300·300³/12 - 289·262³/12.
            Assert.Equal(300 * Math.Pow(300, 3) / 12 - 289 * Math.Pow(262, 3) / 12, section.Iy, 3);
            Assert.Equal(c.InstanceGuid, section.OwnerGuid);
        }

        [Fact]
        public void MacroSectionHasTheAreaOfItsDimensions()
        {
            var doc = new GH_Document();
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S355");
            var c = doc.Place<MacroSectionComponent>();
            c.Set(0, "RHS 200x100x10");
            c.Wire(1, steel);
            doc.Solve();
            // Before a macro is chosen, the component warns.
            Assert.Contains(c.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.StartsWith("Choose a Section Macro!"));

            SelectMacro(c, "Rectangular hollow section");
            Assert.Equal(new[] { "N", "M", "h", "b", "t" }, c.Params.Input.Select(p => p.NickName));
            c.Set(2, 200.0);
            c.Set(3, 100.0);
            c.Set(4, 10.0);
            doc.Solve();

            var section = c.Single<Section>();
            Assert.Equal("RHS 200x100x10", section.Name);
            // A hollow rectangle: 200 x 100 outside and 180 x 80 inside for t = 10, giving an area
            // of 20000 - 14400 = 5600.
            Assert.Equal(200 * 100 - 180 * 80, section.Area, 6);
            Assert.Equal((100 * Math.Pow(200, 3) - 80 * Math.Pow(180, 3)) / 12, section.Iy, 3);

            // With t = 60, the two walls (2 x 60 = 120) are wider than b = 100; the test expects
            // no output and an error.
            c.Set(4, 60.0);
            doc.Solve();
            Assert.Empty(c.Out(0));
            Assert.NotEmpty(c.Errors());
        }

        [Fact]
        public void MacroChoiceIsSavedAndAChangedMacroIsReportedObsolete()
        {
            var doc = new GH_Document();
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S235");
            var saved = doc.Place<MacroSectionComponent>();
            SelectMacro(saved, "Circular hollow section");
            var chunk = new GH_IO.Serialization.GH_Chunk("Component");
            // Write and Read round-trip the macro choice through a chunk, as the CHS inputs N, M,
            // d, t on the reopened component show.
            Assert.True(saved.Write(chunk));

            var opened = doc.Place<MacroSectionComponent>();
            Assert.True(opened.Read(chunk));
            opened.Set(0, "CHS");
            opened.Wire(1, steel);
            doc.Solve();
            Assert.Equal(new[] { "N", "M", "d", "t" }, opened.Params.Input.Select(p => p.NickName));
            // the stand-in draws circles as 64-gons
            var ring = Math.PI / 4 * (168.3 * 168.3 - 155.7 * 155.7);
            // 155.7 is 168.3 less twice 6.3, and the tolerance is 0.5% of the ring area.
            Assert.Equal(ring, opened.Single<Section>().Area, ring * 0.005);

            // Overwriting the saved macro description makes the reopened component report a
            // changed API and give no output.
            chunk.SetString("CSSectionMacroComp_MacroDescriptionToken", "a macro of an older API");
            var outdated = doc.Place<MacroSectionComponent>();
            outdated.Read(chunk);
            outdated.Set(0, "CHS");
            outdated.Wire(1, steel);
            doc.Solve();
            Assert.Empty(outdated.Out(0));
            Assert.Contains(outdated.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.Contains("API was changed"));
        }

        [Fact]
        public void MacroSectionTakesStiffenersFromTheirComponents()
        {
            var doc = new GH_Document();
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S350GD");
            var stiffener = doc.Place<IntermediateStiffenerComponent>();
            stiffener.Set(3, 8.0);
            var c = doc.Place<MacroSectionComponent>();
            c.Set(0, "Omega");
            c.Wire(1, steel);
            SelectMacro(c, "Cold-formed omega");
            // WS is located by nickname among the chosen macro's inputs.
            c.Wire(c.Params.Input.FindIndex(p => p.NickName == "WS"), stiffener);
            var edge = doc.Place<EdgeStiffenerComponent>();
            edge.Set(0, "DoubleFolded");
            // This edge stiffener is not wired to the section; only its own output is checked.
            edge.Set(4, 12.0);
            doc.Solve();

            var section = c.Single<Section>();
            Assert.True(section.Area > 0);
            var omega = section.GetBackRefHoldersWhere<ColdOmegaWithCFS>().Single();
            Assert.Same(stiffener.Single<SecDraft_IntermediateStiffener>(), omega.WebStiffener);
            Assert.Equal(8, omega.WebStiffener.Height);
            // the omega's feet are its first fold; with none given, each foot is the only fold
            Assert.Equal(new[] { omega.Leg }, omega.CFSEdgeBottom.Length);
            var folded = edge.Single<SecDraft_EdgeStiffener>();
            Assert.Equal(new[] { 20f, 12f }, folded.Length);
        }

        [Fact]
        public void OmegaTakesOneSingleFoldedEdgeStiffenerAsALipOnItsFoot()
        {
            var doc = new GH_Document();
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S350GD");
            var c = doc.Place<MacroSectionComponent>();
            c.Set(0, "Omega");
            c.Wire(1, steel);
            SelectMacro(c, "Cold-formed omega");
            // 118.5 in the area below is 120 - 1.5.
            c.Set(2, 120.0); c.Set(3, 80.0); c.Set(4, 25.0); c.Set(5, 1.5); c.Set(6, 80.0);
            doc.Solve();
            // t x developed centre line: two webs of 118.5 / sin 80, the top flange and two feet
            var plain = (2 * 118.5 / Math.Sin(80 * Math.PI / 180) + 80 + 2 * 25) * 1.5;
            Assert.Equal(plain, c.Single<Section>().Area, 6);

            var edge = doc.Place<EdgeStiffenerComponent>();
            edge.Set(1, 15.0);
            // A single-folded stiffener of 15 on EB extends the fold lengths to {25, 15} and adds
            // 15 x 1.5 = 22.5 to the area.
            c.Wire(c.Params.Input.FindIndex(p => p.NickName == "EB"), edge);
            doc.Solve();
            var section = c.Single<Section>();
            Assert.Equal(new[] { 25f, 15f }, section.GetBackRefHoldersWhere<ColdOmegaWithCFS>().Single().CFSEdgeBottom.Length);
            Assert.Equal(plain + 15 * 1.5, section.Area, 6);

            // Switching the stiffener to double folded is expected to leave no output and exactly
            // one error.
            edge.Set(0, "DoubleFolded");
            doc.Solve();
            Assert.Empty(c.Out(0));
            Assert.Contains("only have one folded edge stiffener", c.Errors().Single());
        }

        [Fact]
        public void RCMacroBuildsAConcreteSection()
        {
            var doc = new GH_Document();
            var concrete = doc.Place<ConcreteComponent>();
            concrete.Set(0, "C25/30");
            // The RC macro component is placed by its component Guid rather than by type.
            var c = doc.Place(new Guid("95843547-4ed7-48b5-8d37-159b9258cfc0"));
            c.Set(0, "RC 300x500");
            c.Wire(1, concrete);
            c.Set(4, 500.0);
            c.Set(5, 300.0);
            doc.Solve();

            var section = c.Single<Section>();
            Assert.Same(concrete.Single<Concrete>(), section.Material);
            // A plain 300 x 500 rectangle: area 150000 and Iy = 300·500³/12.
            Assert.Equal(300 * 500, section.Area, 6);
            Assert.Equal(300 * Math.Pow(500, 3) / 12, section.Iy, 3);
        }
    }
}
