using System;
using System.Linq;
using ConSteel.Constants;
using ConSteel.ModelObjects;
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
using Xunit;
using CsLine = ConSteel.ModelObjects.Geometry.Line;
using RLine = Rhino.Geometry.Line;

namespace TeldaVel.Tests
{
    public class StructuralMemberTests
    {
        static readonly RLine Span = new RLine(new Point3d(0, 0, 0), new Point3d(6000, 0, 0));

        // the steel as the steel component makes it
        static ISteel Steel(string name)
        {
            var doc = new GH_Document();
            var c = doc.Place<SteelComponent>();
            c.Set(0, name);
            doc.Solve();
            return c.Single<ISteel>();
        }

        // a section built by the ConSteel section builder from a macro
        static Section Section(SectionMacro macro) =>
            SectionBuilder.BuildSectionByMacro(macro, Steel("S235"), macro.GetType().Name, eShapingMethod.Undefined, out _);

        static IGH_Component Line(GH_Document doc, RLine line)
        {
            var c = doc.Place<CSLineFromLineComponent>();
            c.Set(1, line);
            return c;
        }

        static IGH_Component Polygon(GH_Document doc, params Point3d[] corners)
        {
            var c = doc.Place<CSPolygonFromPolyLineComponent>();
            c.Set(1, new PolylineCurve(corners.Concat(new[] { corners[0] })));
            return c;
        }

        static IGH_Component Beam(GH_Document doc, Section section, RLine line)
        {
            var beam = doc.Place<BeamComponent>();
            beam.Wire(1, Line(doc, line));
            beam.Set(2, section);
            beam.Set(5, "B1");
            return beam;
        }

        // height (along world Z) of the beam meshes' vertices lying in the cross-section at x
        static double HeightAt(IGH_Component meshes, double x)
        {
            var zs = meshes.Out(0).Cast<Mesh>().SelectMany(m => m.Vertices.ToPoint3dArray()).Where(p => Math.Abs(p.X - x) < 1).Select(p => p.Z).ToList();
            return zs.Max() - zs.Min();
        }

        static IGH_Component MeshOf(GH_Document doc, IGH_Component beam)
        {
            var mesh = doc.Place<GetBeamMeshComponent>();
            mesh.Wire(0, beam);
            return mesh;
        }

        [Fact]
        public void BeamFromLineSectionAndSteel()
        {
            var doc = new GH_Document();
            var release = doc.Place<ReleaseComponent>();
            release.Set(0, "hinge");
            var beam = Beam(doc, Section(new RolledIorH()), Span);
            beam.Wire(3, release);
            beam.Set(6, new Vector3d(0, -1, 0));
            beam.Set(7, 30.0);
            ((Param_Number)beam.Params.Input[7]).UseDegrees = true;
            doc.Solve();

            Assert.Empty(beam.Errors());
            var b = beam.Single<Beam>();
            Assert.Equal("B1", b.Name);
            Assert.Equal("RolledIorH", b.Section.Name);
            Assert.Equal("S235", b.Section.Material.Name);
            Assert.Equal(6000, ((CsLine)b.Edge).Length, 6);
            // section Z turned from the edge's local Z onto the given direction (90°), plus the angle given in degrees
            Assert.Equal(Math.PI / 2 + Math.PI / 6, b.Direction_Rad, 6);
            Assert.Equal("hinge", b.ReleaseStart.Name);
            Assert.NotNull(b.ReleaseEnd);
            Assert.Equal(eEccType.CENTER_OF_GRAVITY, b.EccType);
            Assert.Same(SingletonElrofenLayer.Instance.DefaultElrofenLayer, b.Layer);
        }

        [Fact]
        public void TaperingChangesTheSectionHeightAlongTheBeam()
        {
            var doc = new GH_Document();
            var tapering = doc.Place<TaperingComponent>();
            tapering.Set(1, 600.0);
            tapering.Set(2, 300.0);
            var beam = Beam(doc, Section(new WeldedIorH { Height = 400 }), Span);
            beam.Wire(14, tapering);
            var mesh = MeshOf(doc, beam);
            doc.Solve();

            Assert.Empty(beam.Errors());
            Assert.Equal(600, HeightAt(mesh, 0), 3);
            Assert.Equal(300, HeightAt(mesh, 6000), 3);
        }

        [Fact]
        public void HaunchDeepensTheBeamOverItsLength()
        {
            var doc = new GH_Document();
            var haunch = doc.Place<HaunchComponent>();
            haunch.Set(1, 400.0);
            haunch.Set(2, 100.0);
            haunch.Set(3, 1000.0);
            haunch.Set(8, 6.0);
            haunch.Set(9, 10.0);
            haunch.Set(10, 150.0);
            var beam = Beam(doc, Section(new RolledIorH { Height = 300 }), Span);
            beam.Wire(13, haunch);
            var mesh = MeshOf(doc, beam);
            doc.Solve();

            Assert.Empty(haunch.Errors());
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
            var doc = new GH_Document();
            var polygon = Polygon(doc, new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 0), new Point3d(0, 3000, 0));
            var plate = doc.Place<PlateComponent>();
            plate.Wire(1, polygon);
            plate.Set(2, 20.0);
            plate.Set(3, Steel("S355"));
            doc.Solve();

            Assert.Empty(plate.Errors());
            var p = plate.Single<Plate>();
            Assert.Equal(20, p.Thickness);
            Assert.Equal("S355", p.Material.Name);
            var surface = plate.Params.Output[0].VolatileData.AllData(true).Cast<IGH_Goo>().Single().CastTo(out GH_Surface s) ? s : null;
            Assert.Equal(12e6, AreaMassProperties.Compute(new[] { surface.Value }).Area, 3);
        }

        [Fact]
        public void LineLinkHoldsBothLinesAndTheRelease()
        {
            var doc = new GH_Document();
            var release = doc.Place<ReleaseComponent>();
            release.Set(0, "spring");
            var link = doc.Place<LinkLineComponent>();
            link.Wire(2, Line(doc, Span));
            link.Wire(3, Line(doc, new RLine(new Point3d(0, 500, 0), new Point3d(6000, 500, 0))));
            link.Wire(4, release);
            link.Set(5, 0.5);
            doc.Solve();

            Assert.Empty(link.Errors());
            var l = link.Single<LinkLine>();
            Assert.Equal(500, l.LinkB.StartNode.Value.Y);
            Assert.Equal("spring", l.Release.Name);
            Assert.Equal(0.5, l.InterfacePosition);
        }

        [Fact]
        public void PointLinkHoldsItsPointsOnTheirEdges()
        {
            var doc = new GH_Document();
            var release = doc.Place<ReleaseComponent>();
            release.Set(0, "rigid");
            var link = doc.Place<LinkPointComponent>();
            link.Set(2, new GH_Point(new Point3d(3000, 0, 0)));
            link.Set(3, new GH_Point(new Point3d(3000, 0, 800)));
            link.Wire(4, Line(doc, Span));
            link.Wire(5, Line(doc, new RLine(new Point3d(0, 0, 800), new Point3d(6000, 0, 800))));
            link.Wire(6, release);
            doc.Solve();

            Assert.Empty(link.Errors());
            var l = link.Single<LinkPoint>();
            Assert.Equal(800, l.LinkB.Value.Z);
            Assert.Equal(800, l.LinkBRefEdge.StartNode.Value.Z);
        }

        [Fact]
        public void RigidBodyDiaphragmAndGroupHoldTheirObjects()
        {
            var doc = new GH_Document();
            var body = doc.Place<RigidBodyComponent>();
            body.Params.Input[1].AddSource(Line(doc, Span).Params.Output[0]);
            body.Params.Input[1].AddSource(Line(doc, new RLine(new Point3d(0, 0, 0), new Point3d(0, 0, 3000))).Params.Output[0]);
            var lts = doc.Place<CSLoadTransferSurfaceComponent>();
            lts.Wire(1, Polygon(doc, new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 4000, 0)));
            var diaphragm = doc.Place<DiaphragmComponent>();
            diaphragm.Wire(1, lts);
            var group = doc.Place<TeldaVel.Components.Structural.StructuralGroupComponent>();
            group.Set(0, "frames");
            var beam = Beam(doc, Section(new RolledIorH()), Span);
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
            var doc = new GH_Document();
            var beam = Beam(doc, Section(new RolledIorH()), Span);
            var portion = doc.Place<ModelPortionComponent>();
            portion.Set(0, "frame");
            portion.Wire(2, beam);
            var wizard = doc.Place<FrameCornerWizardComponent>();
            wizard.Wire(1, portion);
            doc.Solve();

            var w = wizard.Single<FrameCornerWizard>();
            Assert.True(w.On);
            Assert.Equal("frame", w.Portions.Single().Name);
        }

        [Fact]
        public void BeamMeshRunsAlongTheBeam()
        {
            var doc = new GH_Document();
            var mesh = MeshOf(doc, Beam(doc, Section(new RolledIorH { Height = 300, FlangeWidth = 150 }), Span));
            doc.Solve();

            var m = mesh.Out(0).Cast<Mesh>().Single();
            Assert.True(m.Faces.Count > 12);
            var box = new BoundingBox(m.Vertices.ToPoint3dArray());
            Assert.Equal(new Point3d(0, -75, -150), box.Min);
            Assert.Equal(new Point3d(6000, 75, 150), box.Max);
        }
    }
}
