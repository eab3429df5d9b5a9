/*
 * These xUnit tests place TeldaVel Grasshopper components in a document, feed their inputs, solve,
 * and then check the ConSteel objects, meshes and runtime messages the components produce. Every
 * component goes through Place, which wires an input from a component argument, sets it from any
 * other non-null value, and leaves it untouched for null. All components a test places share the
 * doc field, so they are solved together by one doc.Solve call, and all wiring and setting must
 * happen before that call. The helpers build beams on one 6 m span along world X, along with
 * haunches, tapering and closed outlines, and HeightAt reads section heights back from preview
 * meshes.
 */
using System;
using System.Linq;
using ConSteel.Constants;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using TeldaVel.Components;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using Xunit;
using CsLine = ConSteel.ModelObjects.Geometry.Line;
using RLine = Rhino.Geometry.Line;

namespace TeldaVel.Tests
{
    public class StructuralMemberTests
    {
        /// <summary>
        /// Beams built by Beam lie on this line, so x = 0 and x = 6000 in HeightAt are the beam's
        /// start and end.
        /// </summary>
        static readonly RLine Span = new RLine(new Point3d(0, 0, 0), new Point3d(6000, 0, 0));
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets an empty document of
        /// its own.
        /// </summary>
        readonly GH_Document doc = new GH_Document();

        // the steel as the steel component makes it
        static ISteel Steel(string name)
        {
            // Steel is static, so it uses its own document rather than the doc field; that
            // document is solved at once, so the material exists before Section needs it.
            var doc = new GH_Document();
            var c = doc.Place<SteelComponent>();
            // Input 0 takes the grade name, for example "S235", which the tests later read back as
            // the material name.
            c.Set(0, name);
            doc.Solve();
            return c.Single<ISteel>();
        }

        // a section built by the ConSteel section builder from a macro
        static Section Section(SectionMacro macro) =>
            SectionBuilder.BuildSectionByMacro(macro, Steel("S235"), macro.GetType().Name, eShapingMethod.Undefined, out _);

        /// <summary>
        /// Each argument goes to the input with the same index, so a null keeps a slot, and that
        /// input keeps its default.
        /// </summary>
        IGH_Component Place<T>(params object[] inputs) where T : IGH_Component, new()
        {
            var c = doc.Place<T>();
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] is IGH_Component source) c.Wire(i, source);
                else if (inputs[i] != null) c.Set(i, inputs[i]);
            return c;
        }

        /// <summary>
        /// The leading null skips input 0, so the line goes to input 1; Polygon and most other
        /// helpers follow the same pattern.
        /// </summary>
        IGH_Component Line(RLine line) => Place<CSLineFromLineComponent>(null, line);
        /// <summary>
        /// The first corner is appended again to close the outline, so four corners give a
        /// five-point closed polyline.
        /// </summary>
        IGH_Component Polygon(params Point3d[] corners) =>
            Place<CSPolygonFromPolyLineComponent>(null, new PolylineCurve(corners.Concat(new[] { corners[0] })));
        /// <summary>
        /// The edge line goes to input 1, the section to input 2 and the name "B1" to input 5, with
        /// inputs 3 and 4 left at their defaults.
        /// </summary>
        IGH_Component Beam(SectionMacro macro) => Place<BeamComponent>(null, Line(Span), Section(macro), null, null, "B1");
        IGH_Component Release(string name) => Place<ReleaseComponent>(name);
        /// <summary>
        /// The 600 and 300 are the heights the tapering test expects at x = 0 and x = 6000,
        /// overriding the section's own 400.
        /// </summary>
        IGH_Component Tapering() => Place<TaperingComponent>(null, 600.0, 300.0);
        /// <summary>
        /// Each haunch test changes a single default, so each placed haunch should trip exactly one
        /// check. The section goes to input 7, tw to input 8, and 10 and 150 to inputs 9 and 10.
        /// </summary>
        IGH_Component Haunch(double start = 400, double end = 100, double length = 1000, Section section = null, double tw = 6) =>
            Place<HaunchComponent>(null, start, end, length, null, null, null, section, tw, 10.0, 150.0);
        IGH_Component MeshOf(IGH_Component beam) => Place<GetBeamMeshComponent>(beam);

        // height (along world Z) of the beam meshes' vertices lying in the cross-section at x
        static double HeightAt(IGH_Component meshes, double x)
        {
            // A vertex counts as lying in the cross-section at x when it is within 1 of x along
            // world X.
            var zs = meshes.Out(0).Cast<Mesh>().SelectMany(m => m.Vertices.ToPoint3dArray()).Where(p => Math.Abs(p.X - x) < 1).Select(p => p.Z).ToList();
            // If no vertex lies near x, Max on the empty list throws, and the test fails instead
            // of passing by accident.
            return zs.Max() - zs.Min();
        }

        [Fact]
        public void BeamFromLineSectionAndSteel()
        {
            var beam = Beam(new RolledIorH());
            beam.Wire(3, Release("hinge"));
            // Input 6 takes the direction that the section's Z is turned onto.
            beam.Set(6, new Vector3d(0, -1, 0));
            beam.Set(7, 30.0);
            ((Param_Number)beam.Params.Input[7]).UseDegrees = true;
            doc.Solve();

            Assert.Empty(beam.Errors());
            var b = beam.Single<Beam>();
            Assert.Equal(("B1", "RolledIorH", "S235"), (b.Name, b.Section.Name, b.Section.Material.Name));
            Assert.Equal(6000, ((CsLine)b.Edge).Length, 6);
            // section Z turned from the edge's local Z onto the given direction (90°), plus the angle given in degrees
            Assert.Equal(Math.PI / 2 + Math.PI / 6, b.Direction_Rad, 6);
            Assert.Equal("hinge", b.ReleaseStart.Name);
            Assert.NotNull(b.ReleaseEnd);
            // No layer is wired to input 0, so the beam is expected to fall back to the default
            // layer.
            Assert.Same(SingletonElrofenLayer.Instance.DefaultElrofenLayer, b.Layer);
        }

        [Fact]
        public void TaperingChangesTheSectionHeightAlongTheBeam()
        {
            var beam = Beam(new WeldedIorH { Height = 400 });
            // Input 14 takes the tapering.
            beam.Wire(14, Tapering());
            var mesh = MeshOf(beam);
            doc.Solve();

            Assert.Empty(beam.Errors());
            Assert.Equal(600, HeightAt(mesh, 0), 3);
            Assert.Equal(300, HeightAt(mesh, 6000), 3);
        }

        [Fact]
        public void HaunchDeepensTheBeamOverItsLength()
        {
            var beam = Beam(new RolledIorH { Height = 300 });
            // Input 13 takes the haunch. Its default length of 1000 is the L checked below and the
            // x at which the height falls to 100.
            beam.Wire(13, Haunch());
            var mesh = MeshOf(beam);
            doc.Solve();

            Assert.Empty(beam.Errors());
            Assert.Equal(1000, beam.Single<Beam>().GetBackRefHoldersWhere<HaunchedMember>().Single().L);
            // at the start the haunch (400 high) sits on the section's box, which the preview inflates by 1; it ends 100 high
            Assert.Equal(300 + 1 + 400, HeightAt(mesh, 0), 3);
            Assert.Equal(100, HeightAt(mesh, 1000), 3);
            Assert.Equal(300, HeightAt(mesh, 6000), 3);
        }

        [Fact]
        public void PlateFromPlanarOutline()
        {
            var outline = Polygon(new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 0), new Point3d(0, 3000, 0));
            // Inputs are layer (0), outline (1), thickness (2) and material (3). The layer comes
            // from a layer component named "roof".
            var plate = Place<PlateComponent>(Place<CSLayerComponent>("roof"), outline, 20.0, Steel("S355"));
            doc.Solve();

            var p = plate.Single<Plate>();
            Assert.Equal((20.0, "S355"), (p.Thickness, p.Material.Name));
            // The polygon is expected to share the plate's layer as well as the plate itself.
            Assert.Equal(("roof", "roof"), (p.Layer.Name, p.Polygon.Layer.Name));
            Assert.True(plate.Params.Output[0].VolatileData.AllData(true).Cast<IGH_Goo>().Single().CastTo(out GH_Surface surface));
            // The 4000 by 3000 outline gives an area of 12e6.
            Assert.Equal(12e6, AreaMassProperties.Compute(new[] { surface.Value }).Area, 3);
        }

        [Fact]
        public void LinksHoldTheirLinesPointsAndRelease()
        {
            // Input 2 takes line A and input 3 line B, 500 apart. The release goes to input 4 and
            // the interface position 0.5 to input 5.
            var lines = Place<LinkLineComponent>(null, null, Line(Span), Line(new RLine(new Point3d(0, 500, 0), new Point3d(6000, 500, 0))), Release("spring"), 0.5);
            var points = Place<LinkPointComponent>(null, null, new GH_Point(new Point3d(3000, 0, 0)), new GH_Point(new Point3d(3000, 0, 800)),
                Line(Span), Line(new RLine(new Point3d(0, 0, 800), new Point3d(6000, 0, 800))), Release("rigid"));
            // Input 9 takes the direction the link's local Z is turned onto.
            points.Set(9, new Vector3d(0, -1, 0));
            // a slanted link given its own local Z stays unturned
            var slanted = Place<LinkPointComponent>(null, null, new GH_Point(new Point3d(3000, 0, 0)), new GH_Point(new Point3d(3000, 444, 956)),
                Line(Span), Line(new RLine(new Point3d(0, 444, 956), new Point3d(6000, 444, 956))), Release("rigid"));
            // The vector (0, -956, 444) is perpendicular to the link (0, 444, 956), since -956·444
            // + 444·956 = 0, so it already is the link's local Z.
            slanted.Set(9, new Vector3d(0, -956, 444));
            doc.Solve();

            var l = lines.Single<LinkLine>();
            // LinkB is the second line, so its start node lies at y = 500.
            Assert.Equal((500.0, "spring", 0.5), (l.LinkB.StartNode.Value.Y, l.Release.Name, l.InterfacePosition));
            var p = points.Single<LinkPoint>();
            Assert.Equal((800.0, 800.0, "rigid"), (p.LinkB.Value.Z, p.LinkBRefEdge.StartNode.Value.Z, p.Release.Name));
            // the link's local Z, world X for a vertical link, is turned about the link onto the given -Y
            Assert.Equal(-Math.PI / 2, p.RotationRad, 6);
            Assert.Equal(0, slanted.Single<LinkPoint>().RotationRad, 6);
        }

        [Fact]
        public void LineLinkTakesABeamAndLinesOnATurnedGrid()
        {
            // two 6 m lines 1.5 m apart, turned 30 degrees about Z: their lengths and end offsets differ in the last digits
            Point3d At(double x, double y) => new Point3d(x * Math.Cos(Math.PI / 6) - y * Math.Sin(Math.PI / 6), x * Math.Sin(Math.PI / 6) + y * Math.Cos(Math.PI / 6), 0);
            var beam = Place<BeamComponent>(null, Line(new RLine(At(0, 0), At(6000, 0))), Section(new RolledIorH()), null, null, "B1");
            var link = Place<LinkLineComponent>(null, null, beam, Line(new RLine(At(0, 1500), At(6000, 1500))), Release("rigid"));
            doc.Solve();

            Assert.Empty(link.Errors());
            // Reference equality shows the link reuses the beam's own edge object as LinkA, not an
            // equal copy.
            Assert.Same(beam.Single<Beam>().Edge, link.Single<LinkLine>().LinkA);
        }

        [Fact]
        public void RigidBodyDiaphragmAndGroupHoldTheirObjects()
        {
            var body = Place<RigidBodyComponent>(null, Line(Span));
            // The second line is added as an extra source on input 1, so the body holds both lines
            // in wiring order, with lengths 6000 then 3000.
            body.Params.Input[1].AddSource(Line(new RLine(new Point3d(0, 0, 0), new Point3d(0, 0, 3000))).Params.Output[0]);
            var lts = Place<CSLoadTransferSurfaceComponent>(null, Polygon(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 4000, 0)));
            var diaphragm = Place<DiaphragmComponent>(null, lts);
            var group = Place<Components.Structural.StructuralGroupComponent>("frames");
            var beam = Beam(new RolledIorH());
            // Input 12 takes the structural group, which is named "frames" on its input 0.
            beam.Wire(12, group);
            doc.Solve();

            Assert.Equal(new[] { 6000.0, 3000.0 }, body.Single<RigidBody>().Items.Select(e => ((CsLine)e).Length));
            Assert.Same(lts.Single<LoadTransferSurface>(), diaphragm.Single<Diaphragm>().LoadTransferSurface);
            Assert.Same(group.Single<StructuralGroup>(), beam.Single<Beam>().StructuralGroup);
            Assert.Equal("frames", beam.Single<Beam>().StructuralGroup.Name);
        }

        [Fact]
        public void FrameCornerWizardHoldsItsPortions()
        {
            // The model portion is named "frame" at input 0 and takes the beam at input 2.
            var wizard = Place<FrameCornerWizardComponent>(null, Place<ModelPortionComponent>("frame", null, Beam(new RolledIorH())));
            doc.Solve();

            var w = wizard.Single<FrameCornerWizard>();
            // The wizard is expected to be on without any input setting it.
            Assert.True(w.On);
            Assert.Equal("frame", w.Portions.Single().Name);
        }

        [Fact]
        public void BeamMeshRunsAlongTheBeamThroughTheSectionCentroid()
        {
            var mesh = MeshOf(Beam(new RolledAngle { Height = 100, Width = 100, Thickness = 10 }));
            doc.Solve();

            var m = mesh.Out(0).Cast<Mesh>().Single();
            // More than 12 faces shows the mesh follows the angle's outline rather than a plain
            // box.
            Assert.True(m.Faces.Count > 12);
            var box = new BoundingBox(m.Vertices.ToPoint3dArray());
            Assert.Equal((0.0, 6000.0), (box.Min.X, box.Max.X));
            // the line runs through the angle's centroid, (100·10·50 + 90·10·5) / 1900 from its heel (vertices are single precision)
            var c = Math.Round((100 * 10 * 50 + 90 * 10 * 5) / 1900.0, 3);
            // Sorting makes the check independent of which side the heel lands on; rounding to 3
            // digits absorbs single-precision error.
            Assert.Equal(new[] { c, 100 - c }, new[] { -box.Min.Y, box.Max.Y }.Select(v => Math.Round(v, 3)).OrderBy(v => v));
            Assert.Equal(new[] { c, 100 - c }, new[] { -box.Min.Z, box.Max.Z }.Select(v => Math.Round(v, 3)).OrderBy(v => v));
        }

        [Fact]
        public void BeamRefusesTaperingAndHaunchesItsSectionCannotTake()
        {
            var rolled = Beam(new RolledIorH());
            rolled.Wire(14, Tapering());
            var hollow = Beam(new RolledRHS());
            hollow.Wire(13, Haunch());
            var both = Beam(new WeldedIorH());
            both.Wire(13, Haunch());
            both.Wire(14, Tapering());
            var elements = Beam(new RolledIorH());
            // Input 10 takes the finite element count, and 33 is expected to be rejected.
            elements.Set(10, 33);
            doc.Solve();

            Assert.Contains("Only RHS, welded I or H", rolled.Errors().Single());
            Assert.Contains("I or H like sections", hollow.Errors().Single());
            Assert.Contains("can not have haunches", both.Errors().Single());
            Assert.Contains("finite element count", elements.Errors().Single());
            // A refused beam puts nothing on output 0.
            Assert.All(new[] { rolled, hollow, both, elements }, c => Assert.Empty(c.Out(0)));
        }

        [Fact]
        public void HaunchNeedsFallingHeightsAndOneProfile()
        {
            var rising = Haunch(start: 100, end: 400);
            var shortOne = Haunch(length: 50);
            var twoProfiles = Haunch(section: Section(new RolledIorH()));
            var thin = Haunch(tw: 0.2);
            // Only the section is given, at input 7, with no tw, so the haunch is built from the
            // profile and its type is Section.
            var rolled = Place<HaunchComponent>(null, 400.0, 100.0, null, null, null, null, Section(new RolledIorH()));
            doc.Solve();

            Assert.Contains("Start height must be larger", rising.Errors().Single());
            Assert.Contains("at least 100 mm", shortOne.Errors().Single());
            Assert.Contains("Provide either a HotRolled I section, or Tf", twoProfiles.Errors().Single());
            Assert.Contains("larger than 0.25", thin.Errors().Single());
            Assert.Equal(HaunchType.Section, rolled.Single<HaunchedMember>().Type);
        }

        [Fact]
        public void PlateNeedsAPlanarOutlineAndAThickness()
        {
            // The third corner is raised 500, so the outline is not planar. The error is reported
            // on the polygon component, and the plate gets no outline.
            var bent = Polygon(new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 500), new Point3d(0, 3000, 0));
            var onBent = Place<PlateComponent>(null, bent, null, Steel("S235"));
            var square = Polygon(new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0), new Point3d(0, 1000, 0));
            // A thickness of 0 is an error, while 100 on a 1000 square only warns and still yields
            // a plate.
            var flat = Place<PlateComponent>(null, square, 0.0, Steel("S235"));
            var fine = Place<PlateComponent>(null, square, 100.0, Steel("S235"));
            doc.Solve();

            Assert.Contains("planar", bent.Errors().Single());
            Assert.Empty(onBent.Out(0));
            Assert.Contains("thickness must be", flat.Errors().Single());
            Assert.Contains("very small finite element size", fine.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Single());
            Assert.Single(fine.Out(0));
        }

        [Fact]
        public void LinksNeedMatchingGeometry()
        {
            IGH_Component LineLink(RLine b) => Place<LinkLineComponent>(null, null, Line(Span), Line(b), Release("rigid"));
            // The cases differ from the 6000 span in one way each: 5000 long, running in reverse,
            // shifted by 1000, or with interface position 2.
            var shorter = LineLink(new RLine(new Point3d(0, 500, 0), new Point3d(5000, 500, 0)));
            var reversed = LineLink(new RLine(new Point3d(6000, 500, 0), new Point3d(0, 500, 0)));
            var shifted = LineLink(new RLine(new Point3d(1000, 500, 0), new Point3d(7000, 500, 0)));
            var capped = LineLink(new RLine(new Point3d(0, 500, 0), new Point3d(6000, 500, 0)));
            capped.Set(5, 2.0);
            // LinkA is 10 off the span in Y, so it is not on the edge given.
            var off = Place<LinkPointComponent>(null, null, new GH_Point(new Point3d(3000, 10, 0)), new GH_Point(new Point3d(3000, 0, 800)),
                Line(Span), Line(new RLine(new Point3d(0, 0, 800), new Point3d(6000, 0, 800))), Release("rigid"));
            doc.Solve();

            Assert.Contains("equal length", shorter.Errors().Single());
            Assert.Contains("must form a rectangle", reversed.Errors().Single());
            Assert.Contains("must form a rectangle", shifted.Errors().Single());
            Assert.Equal(1, capped.Single<LinkLine>().InterfacePosition);
            Assert.Contains("capped between 0 and 1", capped.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Single());
            Assert.Contains("LinkA is not on provided edge", off.Errors().Single());
        }

        [Fact]
        public void LoadsAndSupportsTakeBeamsPlatesAndSurfacesAsTheirKinds()
        {
            var beam = Beam(new RolledIorH());
            var outline = Polygon(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 4000, 0));
            var plate = Place<PlateComponent>(null, outline, null, Steel("S235"));
            var lts = Place<CSLoadTransferSurfaceComponent>(null, outline);
            // These two parameters are placed bare in the document, so each only accepts the
            // outputs that convert to its kind.
            var structural = new CSStructuralObjectParam();
            var bearing = new CSSurfaceLoadBearingParam();
            doc.AddObject(structural, false);
            doc.AddObject(bearing, false);
            // The beam and the plate feed the structural parameter, while the plate and the
            // surface feed the load-bearing one, and each is expected in source order.
            structural.AddSource(beam.Params.Output[0]);
            structural.AddSource(plate.Params.Output[0]);
            bearing.AddSource(plate.Params.Output[0]);
            bearing.AddSource(lts.Params.Output[0]);
            doc.Solve();

            Assert.Equal(new object[] { beam.Single<Beam>(), plate.Single<Plate>() },
                structural.VolatileData.AllData(true).Cast<CSStructuralObjectType>().Select(t => t.Value));
            Assert.Equal(new object[] { plate.Single<Plate>(), lts.Single<LoadTransferSurface>() },
                bearing.VolatileData.AllData(true).Cast<SurfaceLoadBearingType>().Select(t => t.Value));
            // The beam output converts to a Guid equal to the beam's InstanceGuid.
            Assert.True(beam.Params.Output[0].VolatileData.AllData(true).Cast<IGH_Goo>().Single().CastTo(out GH_Guid id));
            Assert.Equal(beam.Single<Beam>().InstanceGuid, id.Value);
        }
    }
}
