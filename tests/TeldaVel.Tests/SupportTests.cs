using System.Linq;
using ConSteel.Constants;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.Components;
using Xunit;
using CSLine = ConSteel.ModelObjects.Geometry.Line;

namespace TeldaVel.Tests
{
    public class SupportTests
    {
        // a support model of the given geometric type, every direction fixed
        static IGH_Component SupportModel(GH_Document doc, string type)
        {
            var s = doc.Place<SupportComponent>();
            s.Set(1, type);
            return s;
        }

        static Steel S235() => new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 360, 40, 40);

        // a beam on the line: line -> edge -> beam; the section is built directly (the section bank file is not
        // found from the test runner's shadow copy)
        static IGH_Component BeamOn(GH_Document doc, Line line)
        {
            var edge = doc.Place<CSLineFromLineComponent>();
            edge.Set(1, line);
            var beam = doc.Place<BeamComponent>();
            beam.Wire(1, edge);
            // The section is built in place, so the test does not depend on a file on disk.
            beam.Set(2, SectionBuilder.BuildSectionByMacro(new RolledIorH(), S235(), "I 300", eShapingMethod.Undefined, out _));
            beam.Set(5, "B1");
            return beam;
        }

        // a 4 m x 2 m plate in the XY plane
        static IGH_Component Plate(GH_Document doc)
        {
            var polygon = doc.Place<CSPolygonFromPolyLineComponent>();
            // The first point is repeated at the end to close the outline; units are millimetres.
            polygon.Set(1, new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 2000, 0), new Point3d(0, 2000, 0), new Point3d(0, 0, 0) }));
            var plate = doc.Place<PlateComponent>();
            plate.Wire(1, polygon);
            plate.Set(2, 20.0);
            plate.Set(3, S235());
            return plate;
        }

        [Fact]
        public void SupportModelFromStiffnesses()
        {
            var doc = new GH_Document();
            var s = doc.Place<SupportComponent>();
            s.Set(0, "Roller");
            // Stiffness inputs left unset stay rigid (positive infinity), as the Z and W checks
            // show; 0 means free.
            s.Set(2, 0.0);   // X free
            s.Set(3, 5.5);   // Y semi-rigid
            s.Set(5, 0.0);   // XX free
            doc.Solve();

            var support = s.Single<Support>();
            Assert.Empty(s.Errors());
            Assert.Equal("Roller", support.Name);
            // The geometric type input was not set, so this checks its default.
            Assert.Equal(eSupportType.Point, support.SupportType);
            Assert.Equal(0, support.X);
            Assert.Equal(5.5, support.Y);
            Assert.True(double.IsPositiveInfinity(support.Z));
            Assert.Equal(0, support.XX);
            Assert.True(double.IsPositiveInfinity(support.W));
        }

        [Fact]
        public void PointSupportAtBeamNodeKeepsModelAndPosition()
        {
            var doc = new GH_Document();
            var beam = BeamOn(doc, new Line(0, 0, 0, 6000, 0, 0));
            var model = SupportModel(doc, "Point");
            var sp = doc.Place<SupportPointComponent>();
            sp.Wire(1, beam);
            sp.Set(2, new Point3d(6000, 0, 0));
            sp.Wire(3, model);
            doc.Solve();

            Assert.Empty(sp.Errors());
            var point = sp.Single<SupportPoint>();
            var b = beam.Single<Beam>();
            Assert.Same(b, point.StructuralObject);
            Assert.Same(b.Edge, point.Edge);
            Assert.Same(model.Single<Support>(), point.Support);
            Assert.Equal(6000, point.CSPoint.Value.X, 6);
            Assert.Equal(eDirectionType.GLOBAL, point.DirectionType);
            // The coordinate system is placed at the support point, not at the beam start.
            Assert.Equal(6000, point.CoordinateSystem.O.X, 6);
        }

        [Fact]
        public void EdgeSupportAlongBeamEdge()
        {
            var doc = new GH_Document();
            var beam = BeamOn(doc, new Line(0, 0, 0, 0, 5000, 0));
            var es = doc.Place<SupportEdgeComponent>();
            es.Wire(1, beam);
            es.Wire(2, SupportModel(doc, "SUPPORT_EDGE"));
            // Setting this input makes the direction INDIRECT instead of GLOBAL.
            es.Set(4, true);
            doc.Solve();

            Assert.Empty(es.Errors());
            var edge = es.Single<SupportEdge>();
            Assert.Same(beam.Single<Beam>().Edge, edge.Edge);
            Assert.Equal(eDirectionType.INDIRECT, edge.DirectionType);
            // The output goo must cast to the support wrapper holding the same support object as
            // the edge.
            Assert.True(es.Params.Output[0].VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.IGH_Goo>().Single().CastTo(out DataTypes.SupportType support));
            Assert.Same(edge.Support, support.Value);
        }

        [Fact]
        public void SupportPlateUnderWholePlate()
        {
            var doc = new GH_Document();
            var plate = Plate(doc);
            var sp = doc.Place<SupportPlateComponent>();
            sp.Wire(1, plate);
            sp.Wire(2, SupportModel(doc, "SURFACE"));
            // The plane's X axis is world Y, which the X.Y check below relies on.
            sp.Set(3, new Plane(Point3d.Origin, Vector3d.YAxis, -Vector3d.XAxis));
            doc.Solve();

            Assert.Empty(sp.Errors());
            var support = sp.Single<SupportPlate>();
            var p = plate.Single<Plate>();
            Assert.Same(p, support.Plate);
            Assert.Same(p.Polygon, support.Polygon);
            Assert.Equal(eDirectionType.USER_DEFINED, support.DirectionType);
            Assert.Equal(1, support.Plane.X.Y, 6);
        }

        [Fact]
        public void ReleaseAtBeamEnd()
        {
            var doc = new GH_Document();
            var release = doc.Place<ReleaseComponent>();
            release.Set(0, "Hinge");
            release.Set(5, 0.0); // YY free
            var beam = BeamOn(doc, new Line(0, 0, 0, 6000, 0, 0));
            // Input 4 is the release at the beam's end, and ReleaseEnd is checked against it.
            beam.Wire(4, release);
            doc.Solve();

            Assert.Empty(release.Errors());
            var r = release.Single<Release>();
            Assert.Equal(0, r.YY);
            Assert.True(double.IsPositiveInfinity(r.X));
            Assert.Same(r, beam.Single<Beam>().ReleaseEnd);
        }

        [Fact]
        public void PointSupportChecksPointAndModelType()
        {
            var doc = new GH_Document();
            var beam = BeamOn(doc, new Line(0, 0, 0, 6000, 0, 0));
            var off = doc.Place<SupportPointComponent>();
            off.Wire(1, beam);
            // This is 200 off the beam's axis, so it is not on the beam.
            off.Set(2, new Point3d(3000, 200, 0));
            off.Wire(3, SupportModel(doc, "Point"));
            var edgeModel = doc.Place<SupportPointComponent>();
            edgeModel.Wire(1, beam);
            edgeModel.Set(2, new Point3d(3000, 0, 0));
            // The point is on the beam, but an edge model cannot be used for a point support.
            edgeModel.Wire(3, SupportModel(doc, "SUPPORT_EDGE"));
            doc.Solve();

            Assert.Empty(off.Out(0));
            // Only the start is fixed; the message continues after it.
            Assert.StartsWith("The specified point is not on the structural objects reference geometry.", off.Errors().Single());
            Assert.Empty(edgeModel.Out(0));
            Assert.Equal("The support model must be of SupportPoint type.", edgeModel.Errors().Single());
        }

        [Fact]
        public void PointSupportInBeamLocalSystem()
        {
            var doc = new GH_Document();
            var beam = BeamOn(doc, new Line(0, 0, 0, 0, 6000, 0));
            var sp = doc.Place<SupportPointComponent>();
            sp.Wire(1, beam);
            sp.Set(2, new Point3d(0, 2000, 0));
            sp.Wire(3, SupportModel(doc, "Point"));
            sp.Set(4, Plane.WorldYZ);
            // Switching to the beam's local system overrides the plane set above, which is why one
            // remark is expected. The beam runs along world Y, so local x follows Y.
            sp.Set(5, true);
            doc.Solve();

            var point = sp.Single<SupportPoint>();
            Assert.Equal(eDirectionType.INDIRECT, point.DirectionType);
            Assert.Equal(2000, point.CoordinateSystem.O.Y, 6);
            Assert.Equal(1, point.CoordinateSystem.X.Y, 6);   // local x along the beam
            Assert.Single(sp.RuntimeMessages(GH_RuntimeMessageLevel.Remark));   // the given plane is ignored
        }

        [Fact]
        public void PointSupportOnPlateSurface()
        {
            var doc = new GH_Document();
            var plate = Plate(doc);
            var on = doc.Place<SupportPointComponent>();
            on.Wire(1, plate);
            on.Set(2, new Point3d(1000, 1500, 0));
            on.Wire(3, SupportModel(doc, "Point"));
            // A point on a plate cannot take this eccentricity.
            on.Set(7, 50.0);
            var off = doc.Place<SupportPointComponent>();
            off.Wire(1, plate);
            // This is 300 above the plate's plane at z = 0, so it is off the surface.
            off.Set(2, new Point3d(1000, 1500, 300));
            off.Wire(3, SupportModel(doc, "Point"));
            doc.Solve();

            var point = on.Single<SupportPoint>();
            Assert.Same(plate.Single<Plate>(), point.StructuralObject);
            Assert.Null(point.Edge);
            Assert.Equal(1500, point.CSPoint.Value.Y, 6);
            Assert.Single(on.RuntimeMessages(GH_RuntimeMessageLevel.Remark));   // eccentricity ignored on plates
            Assert.Equal("The point is not on the plate surface.", off.Errors().Single());
        }

        [Fact]
        public void EdgeSupportOnPlateTakesTheOverlap()
        {
            var doc = new GH_Document();
            var plate = Plate(doc);
            IGH_Component EdgeSupport(Line? line)
            {
                var es = doc.Place<SupportEdgeComponent>();
                es.Wire(1, plate);
                es.Wire(2, SupportModel(doc, "SUPPORT_EDGE"));
                if (line != null)
                {
                    var edge = doc.Place<CSLineFromLineComponent>();
                    edge.Set(1, line.Value);
                    es.Wire(8, edge);
                }
                return es;
            }
            // This coincides with the plate's right edge from corner to corner, so nothing is
            // clipped.
            var whole = EdgeSupport(new Line(4000, 0, 0, 4000, 2000, 0));
            // The line runs from x = -1000 to 2500 along the plate's bottom edge (0 to 4000), so
            // only the overlap from 0 to 2500 should survive, with one remark reporting the
            // clipping.
            var partial = EdgeSupport(new Line(-1000, 0, 0, 2500, 0, 0));
            // At y = 3000 this line lies wholly beyond the plate's 0 to 2000 span in Y, so there
            // is no overlap: the component gives no output and an error.
            var outside = EdgeSupport(new Line(0, 3000, 0, 4000, 3000, 0));
            // Without a line, a support edge on a plate has nothing to attach to, which must be an
            // error.
            var none = EdgeSupport(null);
            doc.Solve();

            Assert.Empty(whole.Errors());
            var edge = (CSLine)partial.Single<SupportEdge>().Edge;
            Assert.Equal(0, edge.StartNode.Value.X, 6);
            Assert.Equal(2500, edge.EndNode.Value.X, 6);
            // The clipped line is a new object, so it belongs to the support edge component rather
            // than to a line component.
            Assert.Equal(partial.InstanceGuid, edge.OwnerGuid);
            Assert.Single(partial.RuntimeMessages(GH_RuntimeMessageLevel.Remark));
            Assert.Empty(outside.Out(0));
            Assert.NotEmpty(outside.Errors());
            Assert.Equal("Error: Support edges supporting Structural Plates must specify the edge they support!", none.Errors().Single());
        }
    }
}
