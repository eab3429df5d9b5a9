/*
 * These tests build small Grasshopper documents, each with a load component fed by a permanent
 * load group and a load case, and with a beam or plate set as its host. They solve the document
 * and check the typed object the component puts out, along with the runtime messages it raises.
 * The helpers Case, Load and Place wire every load component's input 1 to the load case and set
 * its host on input 2. Other inputs are set by index before Solve. Only asserts that exactly one
 * message of a given level was raised and returns its text, so each check also rules out any other
 * error or warning.
 */
using System;
using System.Linq;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components;
using TeldaVel.Components.Load;
using Xunit;
using Pt = Rhino.Geometry.Point3d;

namespace TeldaVel.Tests
{
    /// <summary>The load components: node, line, snow, surface, linear surface loads, load transfer surfaces and the beam and plate loads.</summary>
    public class LoadTests
    {
        // a 6 m beam along X and a 4 x 3 m plate in the XY plane, mm
        static Beam Beam() => new Beam(new Line(new Point3D(0, 0, 0), new Point3D(6000, 0, 0)), null, null, null, "B1", 0, 0, 0, 0, default);
        /// <summary>
        /// Closes the outline by joining point i to point (i + 1) mod n. Four corners give four
        /// edges, and the last runs from corner 3 back to corner 0.
        /// </summary>
        static Polygon Outline(params Point3D[] p) => new Polygon(p.Select((a, i) => (IEdge)new Line(a, p[(i + 1) % p.Length])).ToList(), Guid.Empty);
        static Polygon Rectangle(double x0, double y0, double x1, double y1) =>
            Outline(new Point3D(x0, y0, 0), new Point3D(x1, y0, 0), new Point3D(x1, y1, 0), new Point3D(x0, y1, 0));
        /// <summary>
        /// A 4000 x 3000 mm rectangle with its corner at the origin, so a point such as (2000,
        /// 1000, 0) lies inside it and z = 10 lies off its plane.
        /// </summary>
        static Plate Plate() => new Plate(Rectangle(0, 0, 4000, 3000), null, 10, 500, "P1");
        static GH_Point At(double x, double y, double z) => new GH_Point(new Pt(x, y, z));

        // a load case from the load group and load case components, as a user joins them
        static IGH_Component Case(GH_Document doc)
        {
            // The load case takes its group through input 1. Every load component below then takes
            // this load case on its own input 1.
            var lg = doc.Place<CSLGPermanentComponent>();
            var lc = doc.Place<CSLoadCaseComponent>();
            lc.Wire(1, lg);
            return lc;
        }

        /// <summary>
        /// Returns the document, the load component and the load case component, so tests can
        /// compare the output load's LoadCase with the case the document produced. When host is
        /// null, input 2 is left empty.
        /// </summary>
        static (GH_Document, T, IGH_Component) Load<T>(object host) where T : IGH_Component, new()
        {
            var doc = new GH_Document();
            var c = doc.Place<T>();
            var lc = Case(doc);
            c.Wire(1, lc);
            if (host != null) c.Set(2, host);
            return (doc, c, lc);
        }

        /// <summary>
        /// Assert.Single fails on zero or several messages, so a passing test also shows that no
        /// other message of that level appeared.
        /// </summary>
        static string Only(IGH_Component c, GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Error) => Assert.Single(c.RuntimeMessages(level));

        [Fact]
        public void NodeLoadActsAtItsPointOfTheBeamInTheLoadCase()
        {
            var beam = Beam();
            var (doc, c, lc) = Load<CSNodeLoadComponent>(beam);
            c.Set(0, "NL1"); c.Set(3, At(3000, 0, 0));
            // The inputs used here carry X = 1, Z = -10, My = 2.5, a multiplier of 1.5 and EccY =
            // 20, matching the values the assertions below read back.
            c.Set(6, 1.0); c.Set(8, -10.0); c.Set(10, 2.5); c.Set(12, 1.5); c.Set(14, 20.0);
            doc.Solve();

            var load = c.Single<NodeLoad>();
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            Assert.Same(beam, load.StructuralObject);
            Assert.Same(beam.Edge, load.Edge);
            // Only the force and moment inputs that were set become non-zero. The others stay 0.
            Assert.Equal(new[] { 1, 0, -10, 0, 2.5, 0 }, new[] { load.X, load.Y, load.Z, load.Mx, load.My, load.Mz });
            Assert.Equal((1.5, eEccType.EI_AL_CG, 20.0, eDirectionType.GLOBAL, "NL1"), (load.Multiplier, load.EccType, load.EccY, load.DirectionType, load.Name));
            Assert.Equal(new Point3D(3000, 0, 0), load.Point.Value);
            // The local system's origin is placed at the load point, here 3000 mm along the beam.
            Assert.Equal(new Point3D(3000, 0, 0), load.LocalCoordinateSystem.Value.O);
        }

        [Fact]
        public void NodeLoadFromVectorsTakesTheirComponentsInTheCoordinateSystem()
        {
            var (doc, c, lc) = Load<CSNodeLoadFromVectorComponent>(Beam());
            c.Set(3, At(1500, 0, 0));
            // a system turned by 90 degrees about Z: its X is the global Y, its Y the global -X
            c.Set(5, new Rhino.Geometry.Plane(Pt.Origin, new Rhino.Geometry.Vector3d(0, 1, 0), new Rhino.Geometry.Vector3d(-1, 0, 0)));
            c.Set(6, new Rhino.Geometry.Vector3d(2, 5, -3));
            c.Set(7, new Rhino.Geometry.Vector3d(0, 0, 4));
            doc.Solve();

            var load = c.Single<NodeLoad>();
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            // The inputs are global vectors, and the load stores their components along the
            // system's axes. For the force (2, 5, -3), dotting with X = (0, 1, 0) gives 5, dotting
            // with Y = (-1, 0, 0) gives -2, and Z stays -3. The moment (0, 0, 4) keeps Mz = 4.
            // Rounding to 9 places absorbs floating-point error from the rotation.
            Assert.Equal(new[] { 5, -2, -3, 0, 0, 4.0 }, new[] { load.X, load.Y, load.Z, load.Mx, load.My, load.Mz }.Select(v => Math.Round(v, 9)));
            Assert.Equal((eDirectionType.coordSystem, eEccType.SecMidPoint), (load.DirectionType, load.EccType));
            Assert.Equal(new Point3D(1500, 0, 0), load.LocalCoordinateSystem.Value.O);
        }

        [Theory]
        [InlineData(false, 3, 3000.0, 500.0, 0.0, "must be on the structural object's reference geometry")]
        [InlineData(false, 8, 0.0, 0.0, 0.0, "No load provided!")]
        [InlineData(false, 12, 0.0, 0.0, 0.0, "Multiplier is 0")]
        [InlineData(true, 3, 2000.0, 1000.0, 10.0, "must be on the structural object's reference geometry")]
        public void NodeLoadRefusesAPointOffItsObjectAndEmptyLoads(bool onPlate, int input, double x, double y, double z, string error)
        {
            // Every case starts from a valid load, a point on the beam with Z = -10, and then
            // overrides one input. That keeps each row down to a single fault.
            var (doc, c, _) = Load<CSNodeLoadComponent>(onPlate ? (object)Plate() : Beam());
            c.Set(3, At(2000, 0, 0)); c.Set(8, -10.0);
            // Input 3 gets the point built from x, y and z. The other inputs get x, so row 2 sets
            // Z to 0, which leaves no load at all, and row 3 sets the multiplier to 0. The point
            // rows use (3000, 500, 0), which is off the beam line, and (2000, 1000, 10), which is
            // 10 mm above the plate.
            c.Set(input, input == 3 ? (object)At(x, y, z) : x);
            doc.Solve();
            Assert.Contains(error, Only(c));
            // A refused load produces no output at all, not an empty or zeroed load.
            Assert.Empty(c.Out(0));
        }

        [Fact]
        public void NodeLoadOnAPlateWarnsThatEccentricitiesAreIgnored()
        {
            var plate = Plate();
            var (doc, c, _) = Load<CSNodeLoadComponent>(plate);
            // EccY = 50 is set on a plate host to trigger the warning. The load is still made,
            // with no edge because a plate has no single reference line.
            c.Set(3, At(2000, 1000, 0)); c.Set(8, -10.0); c.Set(14, 50.0);
            doc.Solve();
            Assert.Contains("eccentricities are not taken into account", Only(c, GH_RuntimeMessageLevel.Warning));
            Assert.Same(plate, c.Single<NodeLoad>().StructuralObject);
            Assert.Null(c.Single<NodeLoad>().Edge);
        }

        [Fact]
        public void LineLoadRunsBetweenItsOffsetEndsWithItsStartAndEndIntensity()
        {
            var beam = Beam();
            var (doc, c, lc) = Load<CSLineLoadComponent>(beam);
            c.Set(3, new Line(new Point3D(0, 1000, 0), new Point3D(6000, 1000, 0)));
            // Start intensity Z1 = -5, end intensity Z2 = -8, multiplier 1.2, start position 1000
            // and end position 500.
            c.Set(8, -5.0); c.Set(11, -8.0); c.Set(12, 1.2); c.Set(17, 1000.0); c.Set(19, 500.0);
            doc.Solve();
            // The line drawn 1000 mm off the beam in Y sets an eccentricity, and that eccentricity
            // is only used for plates, hence the single warning.
            Assert.Contains("only taken into account in case of structural plates", Only(c, GH_RuntimeMessageLevel.Warning));

            var load = c.Single<LineLoad>();
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            Assert.Same(beam.Edge, load.Edge);
            Assert.Equal(new[] { 0, 0, -5, 0, 0, -8.0 }, new[] { load.X1, load.Y1, load.Z1, load.X2, load.Y2, load.Z2 });
            Assert.Equal((1.2, eLoadDirectionType.Global, eEccType.XCenterYCenter), (load.Multiplier, load.DirectionType, load.EccType));
            Point3D start = default, end = default;
            Assert.True(load.TryGetRealStartPoint(ref start) && load.TryGetRealEndPoint(ref end));
            // The end position is measured back from the far end. 500 mm on a 6000 mm beam gives
            // an end at x = 5500, while the start sits 1000 mm from x = 0.
            Assert.Equal((new Point3D(1000, 0, 0), new Point3D(5500, 0, 0)), (start, end));
        }

        [Fact]
        public void LineLoadOnAPlateIsCutToThePartOfTheEdgeOnThePlate()
        {
            var plate = Plate();
            var (doc, c, _) = Load<CSLineLoadComponent>(plate);
            c.Set(3, new Line(new Point3D(2000, 1000, 0), new Point3D(6000, 1000, 0)));
            c.Set(8, -3.0);
            doc.Solve();

            Assert.Contains("not completely on the plate surface", Only(c, GH_RuntimeMessageLevel.Warning));
            var edge = c.Single<LineLoad>().Edge;
            // The load line runs from x = 2000 to 6000, but the plate ends at 4000, so the edge is
            // cut to 2000..4000. The ends are sorted because the direction of the cut edge is not
            // asserted.
            Assert.Equal(new[] { 2000, 4000.0 }, new[] { edge.StartNode.Value.X, edge.EndNode.Value.X }.OrderBy(x => x).Select(x => Math.Round(x, 6)));
            Assert.Equal(-3, c.Single<LineLoad>().Z2);
        }

        [Theory]
        [InlineData(false, "Global", "EndA", 1000.0, "must come before the end point")]
        [InlineData(false, "Global", "EndB", 7000.0, "invalid end positions")]
        [InlineData(true, "Global", "EndB", 0.0, "You must specify the edge on the plate")]
        [InlineData(false, "Sideways", "EndB", 0.0, "Invalid enumeration value: Sideways")]
        public void LineLoadRefusesMisplacedEndsAndUnknownDirections(bool onPlate, string direction, string end2, double pos2, string error)
        {
            var (doc, c, _) = Load<CSLineLoadComponent>(onPlate ? (object)Plate() : Beam());
            // Each row sets the start at 3000 mm. An end 1000 mm from end A falls before that
            // start, and 7000 mm from end B exceeds the 6000 mm beam. A plate host without an edge
            // on input 3 is refused, as is a direction string that names no enumeration value.
            c.Set(4, direction); c.Set(8, -5.0); c.Set(17, 3000.0); c.Set(18, end2); c.Set(19, pos2);
            doc.Solve();
            Assert.Contains(error, Only(c));
        }

        [Fact]
        public void LineSnowLoadComputesTheEurocodeValueAtEachEnd()
        {
            var beam = Beam();
            var (doc, c, lc) = Load<CSLineSnowLoadComponent>(beam);
            c.Set(0, "S"); c.Set(5, 1.25); c.Set(6, 0.8); c.Set(7, 1.1); c.Set(8, 0.8); c.Set(9, 0.4); c.Set(16, 1000.0);
            doc.Solve();

            var load = c.Single<LineLoad>();
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            Assert.Same(beam.Edge, load.Edge);
            Assert.Equal(eLoadDirectionType.Projection, load.DirectionType);
            // The expected values match plain arithmetic on the inputs: 1.25 × 0.8 × 1.1 = 1.1,
            // times 0.8 gives 0.88 at the start and times 0.4 gives 0.44 at the end. The load acts
            // in Z with the Projection direction type.
            Assert.Equal(new[] { 0, 0, 0.88, 0, 0, 0.44 }, new[] { load.X1, load.Y1, load.Z1, load.X2, load.Y2, load.Z2 }.Select(v => Math.Round(v, 9)));
            Assert.Equal((eEnd.EndB, 1000.0), (load.End2, load.Pos2));

            // Re-solving with input 4 set to "Y" moves the same intensities from Z to Y. This
            // shows the direction input picks the loaded axis.
            c.Set(4, "Y");
            doc.Solve();
            Assert.Equal(new[] { 0.88, 0, 0.44, 0 }, new[] { c.Single<LineLoad>().Y1, c.Single<LineLoad>().Z1, c.Single<LineLoad>().Y2, c.Single<LineLoad>().Z2 }.Select(v => Math.Round(v, 9)));
        }

        [Fact]
        public void SurfaceLoadActsOnItsOutlineInsideThePlate()
        {
            var plate = Plate();
            // A 2000 x 1000 mm rectangle well inside the plate. The load keeps this exact instance
            // as its polygon.
            var outline = Rectangle(1000, 1000, 3000, 2000);
            var (doc, c, lc) = Load<CSSurfaceLoadComponent>(plate);
            c.Set(3, outline); c.Set(6, 0.5); c.Set(8, -2.0); c.Set(9, 1.5);
            doc.Solve();

            var load = Assert.IsType<UniformSurfaceLoad>(c.Single<SurfaceLoad>());
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            Assert.Same(plate, load.LoadBearingObject);
            Assert.Same(outline, load.Polygon);
            Assert.Equal((0.5, 0.0, -2.0, 1.5, eLoadDirectionType.Global), (load.X, load.Y, load.Z, load.Multiplier, load.DirectionType));
            // Even an accepted surface load raises exactly one warning, the one suggesting the
            // plate be divided beforehand.
            Assert.Contains("consider pre dividing", Only(c, GH_RuntimeMessageLevel.Warning));
        }

        [Theory]
        [InlineData(3000.0, 0.0, "not completely inside")]
        [InlineData(2000.0, 500.0, "not coplanar")]
        public void SurfaceLoadRefusesAnOutlineNotOnThePlate(double x, double z, string error)
        {
            var (doc, c, _) = Load<CSSurfaceLoadComponent>(Plate());
            // The triangle's second corner at x = 5000 is already past the plate's 4000 mm edge.
            // Row 1 keeps it in the plate's plane to get "not completely inside", while row 2
            // lifts the third corner to z = 500 to get "not coplanar".
            c.Set(3, Outline(new Point3D(1000, 1000, 0), new Point3D(5000, 1000, 0), new Point3D(x, 2000, z))); c.Set(8, -2.0);
            doc.Solve();
            Assert.Contains(error, Only(c));
        }

        [Fact]
        public void LinearSurfaceLoadVariesBetweenItsPointsProjectedOntoThePlate()
        {
            var plate = Plate();
            var (doc, c, lc) = Load<CSLinearSurfaceLoadComponent>(plate);
            // Points at z = 300 and z = -200 are off the plate's plane. The assertions show they
            // are projected to z = 0 with x and y kept.
            c.Set(7, new Pt(0, 0, 300)); c.Set(8, -1.0);
            c.Set(9, new Pt(4000, 0, 300)); c.Set(10, -3.0);
            c.Set(11, new Pt(0, 3000, -200)); c.Set(12, -2.0);
            doc.Solve();

            var load = Assert.IsType<LinearSurfaceLoad>(c.Single<SurfaceLoad>());
            Assert.Same(lc.Single<LoadCase>(), load.LoadCase);
            Assert.Same(plate, load.LoadBearingObject);
            Assert.Equal((new Point3D(0, 0, 0), new Point3D(4000, 0, 0), new Point3D(0, 3000, 0)), (load.Point1.Value, load.Point2.Value, load.Point3.Value));
            // Three points span a plane, so the distribution is Planar and the load acts along the
            // Z axis.
            Assert.Equal((-1f, -3f, -2f, eLinearityDirection.Planar, eAxis.AXIS_Z), (load.Load1, load.Load2, load.Load3, load.Distribution, load.LoadDirection));

            // With the third point unset, only points 1 and 2 remain, along X, and the
            // distribution falls back to XAxis.
            c.Set(11, Pt.Unset);
            doc.Solve();
            Assert.Equal(eLinearityDirection.XAxis, ((LinearSurfaceLoad)c.Single<SurfaceLoad>()).Distribution);
        }

        [Fact]
        public void LinearSurfaceLoadAlongYTakesTheThirdPointsValueToItsSecondPoint()
        {
            var (doc, c, _) = Load<CSLinearSurfaceLoadComponent>(Plate());
            c.Set(7, new Pt(0, 0, 0)); c.Set(8, -1.0);
            // Only points 1 and 3 are given, lying along Y. The load then stores point 3 and its
            // value -2 as its second point, with a YAxis distribution.
            c.Set(11, new Pt(0, 3000, 0)); c.Set(12, -2.0);
            doc.Solve();

            var load = (LinearSurfaceLoad)c.Single<SurfaceLoad>();
            Assert.Equal((eLinearityDirection.YAxis, new Point3D(0, 3000, 0), -2f), (load.Distribution, load.Point2.Value, load.Load2));
        }

        // the outline may run either way round, but must lie in the plate's plane
        [Theory]
        [InlineData(0.0, true, null)]
        [InlineData(500.0, false, "not coplanar")]
        public void LinearSurfaceLoadTakesAnOutlineOfEitherWindingOnlyInThePlatesPlane(double z, bool reversed, string error)
        {
            var corners = new[] { new Point3D(1000, 1000, z), new Point3D(3000, 1000, z), new Point3D(3000, 2000, z), new Point3D(1000, 2000, z) };
            // Reversing the corner order reverses the winding. The plane row expects acceptance
            // either way round, and the z = 500 row is refused whatever the order.
            var outline = Outline(reversed ? corners.Reverse().ToArray() : corners);
            var (doc, c, _) = Load<CSLinearSurfaceLoadComponent>(Plate());
            c.Set(3, outline); c.Set(7, new Pt(0, 0, 0)); c.Set(8, -1.0); c.Set(9, new Pt(4000, 0, 0));
            doc.Solve();
            if (error == null) Assert.Same(outline, c.Single<SurfaceLoad>().Polygon);
            else Assert.Contains(error, Only(c));
        }

        [Theory]
        [InlineData(2000, 0, "collinear")]
        [InlineData(0, 0, "must not be equal")]
        public void LinearSurfaceLoadRefusesPointsThatSpanNoPlane(double x3, double y3, string error)
        {
            var (doc, c, _) = Load<CSLinearSurfaceLoadComponent>(Plate());
            // The third point at (2000, 0) lies on the line through (0, 0) and (4000, 0), so it is
            // collinear. At (0, 0) it coincides with point 1.
            c.Set(7, new Pt(0, 0, 0)); c.Set(8, -1.0); c.Set(9, new Pt(4000, 0, 0)); c.Set(11, new Pt(x3, y3, 0));
            doc.Solve();
            Assert.Contains(error, Only(c));
        }

        [Fact]
        public void LoadPreviewArrowsGrowWithTheScalingFactor()
        {
            var plate = Plate();
            var (doc, line, lc) = Load<CSLineLoadComponent>(plate);
            // The plate's first edge is given as the load line, so the line load needs no cut and
            // raises no edge error.
            line.Set(3, plate.Polygon.Edges[0]); line.Set(8, -5.0);
            var surface = Place<CSSurfaceLoadComponent>(doc, lc, plate, Rectangle(1000, 1000, 2000, 2000));
            surface.Set(8, -5.0);
            var linear = Place<CSLinearSurfaceLoadComponent>(doc, lc, plate, Rectangle(1000, 1000, 2000, 2000));
            linear.Set(7, new Pt(0, 0, 0)); linear.Set(8, -1.0); linear.Set(9, new Pt(4000, 0, 0)); linear.Set(10, -3.0);
            doc.Solve();

            // Reads the top Z of the preview box of each component's single output item. The item
            // must implement IGH_PreviewData, and its arrows stand up from the z = 0 plane.
            double[] Tops() => new IGH_Component[] { line, surface, linear }.Select(c => ((IGH_PreviewData)c.Params.Output[0].VolatileData.AllData(true).Cast<object>().Single()).ClippingBox.Max.Z).ToArray();
            // 10 mm per kN/m on lines, 50 mm per kN/m2 on surfaces
            Assert.Equal(new[] { 50, 250, 150.0 }, Tops());
            try
            {
                // ScalingFactor is a static setting shared by every preview, so it is reset in
                // finally. Without that, a failed assertion would leave the factor at 2 for later
                // tests.
                DataTypes.LoadDisplayProxy.ScalingFactor = 2;
                Assert.Equal(new[] { 100, 500, 300.0 }, Tops());
            }
            finally { DataTypes.LoadDisplayProxy.ScalingFactor = 1; }
        }

        [Fact]
        public void LoadTransferSurfaceCarriesASurfaceLoadToItsSelectedBeams()
        {
            var beam = Beam();
            var doc = new GH_Document();
            var lts = doc.Place<CSLoadTransferSurfaceComponent>();
            // Inputs: name, a 6000 x 3000 outline, true to use selected beams, the beam, and a
            // load eccentricity of 150 in Z.
            lts.Set(0, "LTS"); lts.Set(1, Rectangle(0, 0, 6000, 3000)); lts.Set(2, true); lts.Set(3, beam); lts.Set(4, 150.0);
            var load = doc.Place<CSSurfaceLoadComponent>();
            // The surface load takes the transfer surface component on its host input 2 in place
            // of a plate.
            load.Wire(1, Case(doc)); load.Wire(2, lts); load.Set(8, -1.0);
            doc.Solve();

            var surface = lts.Single<LoadTransferSurface>();
            Assert.Equal(new[] { beam }, surface.Beams);
            // Passing true on input 2 yields WithEntities beam definition, and the distribution
            // method shown is what this setup produces.
            Assert.Equal((eBeamDefType.WithEntities, eDistMethod.DistributionToEqualBeamDeformation, 150.0), (surface.BeamDefType, surface.DistributionMethod, surface.LoadEccZ));
            Assert.Equal(6000, surface.Polygon.Edges[0].EndNode.Value.X);
            Assert.Same(surface, load.Single<SurfaceLoad>().LoadBearingObject);

            // After the objects are sent through the pipe, changing the eccentricity and
            // synchronising must update the same surface. The InstanceGuid stays the same while
            // LoadEccZ becomes 200.
            var io = Util.IOController.GetInstance(doc);
            io.SendThroughPipe();
            lts.Set(4, 200.0);
            io.SynchroniseOwnedObjects();
            var again = lts.Single<LoadTransferSurface>();
            Assert.Equal((surface.InstanceGuid, 200.0), (again.InstanceGuid, again.LoadEccZ));
        }

        [Theory]
        [InlineData(true, 5000.0, "does not overlap the surface")]
        [InlineData(true, null, "no beams were provided")]
        public void LoadTransferSurfaceRefusesBeamsItCannotCarry(bool selected, double? beamY, string error)
        {
            var doc = new GH_Document();
            var lts = doc.Place<CSLoadTransferSurfaceComponent>();
            lts.Set(1, Rectangle(0, 0, 6000, 3000)); lts.Set(2, selected);
            // A beam at y = 5000 lies outside the outline's 0..3000 range in Y, so it cannot
            // overlap. With no beamY, no beam is set at all, although selected beams were
            // requested.
            if (beamY is double y) lts.Set(3, new Beam(new Line(new Point3D(0, y, 0), new Point3D(6000, y, 0)), null, null, null, "B", 0, 0, 0, 0, default));
            doc.Solve();
            Assert.Contains(error, Only(lts));
        }

        [Fact]
        public void BeamAndPlateLoadsCarryTheirValuesInTheirLoadCase()
        {
            var beam = Beam();
            var plate = Plate();
            var (doc, elongation, lc) = Load<ElongationComponent>(beam);
            // Input 3 carries the elongation value, which comes back as DeltaLength 4. The other
            // loads get their values through Place, from input 2 onward.
            elongation.Set(3, 4.0);
            var thermal = Place<BeamThermalComponent>(doc, lc, beam, 30.0, 10.0, 15.0, "LeftRight");
            var plateThermal = Place<PlateThermalComponent>(doc, lc, plate, 35.0, 5.0, 20.0);
            var pretension = Place<PretensionComponent>(doc, lc, beam, 120.0);
            doc.Solve();

            var loadCase = lc.Single<LoadCase>();
            var e = elongation.Single<Elongation>();
            Assert.Equal((loadCase, beam, 4f), (e.LoadCase, e.Beam, e.DeltaLength));
            var t = thermal.Single<BeamThermal>();
            // The direction string "LeftRight" yields ThermalDirection.Y.
            Assert.Equal((loadCase, beam, 30f, 10f, 15f, ThermalDirection.Y), (t.LoadCase, t.Beam, t.T1, t.T2, t.Tref, t.Direction));
            var p = plateThermal.Single<PlateThermal>();
            Assert.Equal((loadCase, plate, 35f, 5f, 20f), (p.LoadCase, p.Plate, p.T1, p.T2, p.Tref));
            var f = pretension.Single<Pretension>();
            Assert.Equal((loadCase, beam, 120f), (f.LoadCase, f.Beam, f.Force));
        }

        /// <summary>
        /// Wires the load case to input 1 and sets the given values on inputs 2, 3 and so on, in
        /// order. The host therefore comes first among the values.
        /// </summary>
        static T Place<T>(GH_Document doc, IGH_Component lc, params object[] inputs) where T : IGH_Component, new()
        {
            var c = doc.Place<T>();
            c.Wire(1, lc);
            for (int i = 0; i < inputs.Length; i++) c.Set(i + 2, inputs[i]);
            return c;
        }

        [Fact]
        public void PrescribedDisplacementMovesItsPointInItsCoordinateSystem()
        {
            var beam = Beam();
            var (doc, c, lc) = Load<PrescribedDisplacementComponent>(beam);
            c.Set(3, At(6000, 0, 0));
            // The plane's X is global Z and its Y is global Y, so its normal is X × Y = (0, 0, 1)
            // × (0, 1, 0) = (-1, 0, 0). The assertion reads this back as cs.X.Z = 1 and cs.Z.X =
            // -1.
            c.Set(4, new Rhino.Geometry.Plane(new Pt(1, 2, 3), new Rhino.Geometry.Vector3d(0, 0, 1), new Rhino.Geometry.Vector3d(0, 1, 0)));
            c.Set(7, -12.0); c.Set(8, 0.5);
            doc.Solve();

            var d = c.Single<PrescribedDisplacement>();
            Assert.Equal((lc.Single<LoadCase>(), (IStructuralObject)beam), (d.LoadCase, d.StructuralMember));
            // Input 7 becomes Z = -12 and input 8 the rotation XX = 0.5. The rest stay 0.
            Assert.Equal(new[] { 0, 0, -12, 0.5f, 0, 0 }, new[] { d.X, d.Y, d.Z, d.XX, d.YY, d.ZZ });
            var cs = d.LocalCoordinateSystem.Value;
            // The displacement's point is the input point at x = 6000, not the plane's origin (1,
            // 2, 3).
            Assert.Equal((new Point3D(6000, 0, 0), 1.0, -1.0), (d.Point.Value, cs.X.Z, cs.Z.X));
        }

        [Theory]
        [InlineData(typeof(ElongationComponent), 1, "No load provided!")]
        [InlineData(typeof(BeamThermalComponent), 1, "No load provided!")]
        [InlineData(typeof(PlateThermalComponent), 1, "No load provided!")]
        [InlineData(typeof(PretensionComponent), 1, "No load provided!")]
        [InlineData(typeof(PrescribedDisplacementComponent), 1, "No load provided!")]
        [InlineData(typeof(CSLineSnowLoadComponent), 1, "No load provided!")]
        [InlineData(typeof(PretensionComponent), 0, "Input parameter LC failed to collect data")]
        public void LoadsWithoutValuesOrLoadCaseAreRefused(Type type, int withCase, string message)
        {
            var doc = new GH_Document();
            // The component type comes from the test data, so it is created by reflection and
            // added to the document by hand instead of through Place.
            var c = (IGH_Component)Activator.CreateInstance(type);
            doc.AddObject(c, false);
            if (withCase == 1) c.Wire(1, Case(doc));
            c.Set(2, type == typeof(PlateThermalComponent) ? (object)Plate() : Beam());
            // The prescribed displacement also needs a point, so that the only fault left is the
            // missing value.
            if (type == typeof(PrescribedDisplacementComponent)) c.Set(3, At(0, 0, 0));
            // Without a load case, a value is given on input 3 so the load is not empty. The one
            // message is then the warning about the unfilled LC input, not an error.
            if (withCase == 0) c.Set(3, 5.0);
            doc.Solve();
            var level = withCase == 1 ? GH_RuntimeMessageLevel.Error : GH_RuntimeMessageLevel.Warning;
            Assert.Contains(message, Only(c, level));
            // Whether the message is an error or the warning, the component puts out nothing.
            Assert.Empty(c.Out(0));
        }
    }
}
