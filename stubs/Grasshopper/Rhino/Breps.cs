// Stand-in for RhinoCommon's surfaces and breps (planar trimmed faces and ruled faces), written from TeldaVel's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    /// <summary>
    /// Imitates RhinoCommon's surfaces and breps, where each face is either a set of closed loop
    /// curves in one plane or a ruled face between two rails. Areas, centroids, closest points,
    /// meshes and edge lists are computed from polygons sampled off those curves, not from NURBS
    /// geometry.
    /// </summary>
    public enum BrepSolidOrientation { None = 0, Outward = 1, Inward = -1 }

    // A face is either planar (closed loops in one plane, outer loop first) or ruled (between two rails of equal structure).
    public class Surface : GeometryBase
    {
        internal Surface() { }
        internal List<Curve> LoopCurves = new List<Curve>();
        internal Curve RailA, RailB;

        internal static Surface Planar(IEnumerable<Curve> loops) => new Surface { LoopCurves = loops.Select(c => c.DuplicateCurve()).ToList() };
        internal static Surface Ruled(Curve a, Curve b)
        {
            var s = new Surface { RailA = a.DuplicateCurve(), RailB = b.DuplicateCurve() };
            s.LoopCurves.Add(new PolyCurve(new[] { a, new LineCurve(a.PointAtEnd, b.PointAtEnd), b.Reversed(), new LineCurve(b.PointAtStart, a.PointAtStart) }, true));
            return s;
        }
        internal Surface CopyFace()
        {
            var s = (Surface)MemberwiseClone();
            s.LoopCurves = LoopCurves.Select(c => c.DuplicateCurve()).ToList();
            s.RailA = RailA?.DuplicateCurve(); s.RailB = RailB?.DuplicateCurve();
            s.ForgetLoops();
            return s;
        }
        internal virtual void ForgetLoops() { }
        internal override GeometryBase Copy() => CopyFace();
        internal override IEnumerable<Point3d> SamplePoints() => LoopCurves.SelectMany(c => c.SamplePoints());
        internal override IEnumerable<double> Signature() => LoopCurves.SelectMany(c => c.Signature());
        public override bool Transform(Transform xform)
        {
            foreach (var c in LoopCurves.Concat(new[] { RailA, RailB }).Where(c => c != null)) c.Transform(xform);
            return true;
        }

        public bool TryGetPlane(out Plane plane)
        {
            if (!Curve.TryFitPlane(SamplePoints().ToList(), 1e-8 * (1 + GetBoundingBox(false).Diagonal.Length), out plane, out _)) return false;
            if (RailA == null)
            {
                // orient the normal by the outer loop's direction
                var loop = Region.Project(LoopCurves[0].Polygon(), plane);
                if (Region.SignedArea(loop) < 0) plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
            }
            return true;
        }

        public Brep ToBrep() => new Brep(new[] { CopyFace() });

        internal Mesh ToMesh()
        {
            var mesh = new Mesh();
            if (RailA != null)
            {
                var ta = RailA.Segs.SelectMany(s => Enumerable.Range(0, s.PieceCount + 1).Select(i => s.T0 + (s.T1 - s.T0) * i / s.PieceCount)).Distinct().ToList();
                var da = RailA.Domain; var db = RailB.Domain;
                foreach (var t in ta)
                {
                    mesh.Vertices.Add(RailA.PointAt(t));
                    mesh.Vertices.Add(RailB.PointAt(db.ParameterAt(da.NormalizedParameterAt(t))));
                }
                for (int i = 0; i + 1 < ta.Count; i++) mesh.Faces.AddFace(2 * i, 2 * i + 2, 2 * i + 3, 2 * i + 1);
                return mesh;
            }
            if (!TryGetPlane(out var plane)) return mesh;
            var loops = LoopCurves.Select(c => c.Polygon()).Select(p => p.Take(p.Count - 1).ToList()).ToList();
            foreach (var p in loops.SelectMany(l => l)) mesh.Vertices.Add(p);
            foreach (var t in Region.Triangulate(loops.Select(l => Region.Project(l, plane)).ToList()))
                mesh.Faces.AddFace(t[0], t[1], t[2]);
            return mesh;
        }

        internal Point3d ClosestPoint(Point3d testPoint)
        {
            if (RailA == null && TryGetPlane(out var plane))
            {
                var q = plane.ClosestPoint(testPoint);
                var loops = LoopCurves.Select(c => Region.Project(c.Polygon(), plane)).ToList();
                var uv = Region.Project(new List<Point3d> { q }, plane)[0];
                if (Region.Inside(uv, loops[0]) && !loops.Skip(1).Any(h => Region.Inside(uv, h))) return q;
                return LoopCurves.Select(c => { c.ClosestPoint(testPoint, out double t); return c.PointAt(t); })
                    .OrderBy(p => p.DistanceTo(testPoint)).First();
            }
            return ToMesh().ClosestPoint(testPoint);
        }

        // (area, area-weighted sum of points) of the face
        internal (double Area, Vector3d Moment) AreaMoment()
        {
            if (RailA == null && TryGetPlane(out var plane))
            {
                double area = 0, mu = 0, mv = 0;
                for (int i = 0; i < LoopCurves.Count; i++)
                {
                    var (a, u, v) = Region.LoopIntegrals(LoopCurves[i], plane);
                    double sign = (i == 0 ? 1 : -1) * Math.Sign(a);
                    area += sign * a; mu += sign * u; mv += sign * v;
                }
                return (area, (Vector3d)plane.PointAt(mu / area, mv / area) * area);
            }
            return ToMesh().AreaMoment();
        }
    }

    public class NurbsSurface : Surface
    {
        internal NurbsSurface() { }
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3) =>
            FromSurface(Planar(new[] { new PolylineCurve(new[] { corner1, corner2, corner3, corner1 }) }));
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
        {
            var pl = new Plane(corner1, corner2, corner4);
            if (pl.IsValid && Math.Abs(pl.DistanceTo(corner3)) <= Math.Max(tolerance, Curve.Tol0))
                return FromSurface(Planar(new[] { new PolylineCurve(new[] { corner1, corner2, corner3, corner4, corner1 }) }));
            return FromSurface(Ruled(new LineCurve(corner1, corner2), new LineCurve(corner4, corner3)));
        }
        private static NurbsSurface FromSurface(Surface s) => new NurbsSurface { LoopCurves = s.LoopCurves, RailA = s.RailA, RailB = s.RailB };
    }

    public class BrepFace : Surface
    {
        internal BrepFace() { }
        private BrepLoopList loops;
        public BrepLoopList Loops => loops ?? (loops = new BrepLoopList(LoopCurves.Select(c => new BrepLoop(c)).ToList()));
        public BrepLoop OuterLoop => Loops[0];
        internal override void ForgetLoops() => loops = null;

        internal static BrepFace From(Surface s) => new BrepFace { LoopCurves = s.LoopCurves, RailA = s.RailA, RailB = s.RailB };

        public Brep CreateExtrusion(Curve pathCurve, bool cap)
        {
            var v = pathCurve.PointAtEnd - pathCurve.PointAtStart;
            var move = Geometry.Transform.Translation(v);
            var faces = new List<Surface>();
            if (cap)
            {
                faces.Add(CopyFace());
                var top = CopyFace(); top.Transform(move); faces.Add(top);
            }
            foreach (var loop in LoopCurves)
                foreach (var seg in loop.Segs)
                {
                    var a = Curve.FromSegs(new[] { seg }); var b = a.DuplicateCurve(); b.Transform(move);
                    faces.Add(Ruled(a, b));
                }
            return new Brep(faces) { orientation = cap ? BrepSolidOrientation.Outward : BrepSolidOrientation.None };
        }
    }

    public class BrepLoop
    {
        private readonly Curve curve;
        internal BrepLoop(Curve curve) { this.curve = curve; }
        public Curve To3dCurve() => curve.DuplicateCurve();
    }

    public class Brep : GeometryBase
    {
        internal List<BrepFace> FaceList;
        internal BrepSolidOrientation orientation = BrepSolidOrientation.None;

        internal Brep(IEnumerable<Surface> faces) { FaceList = faces.Select(BrepFace.From).ToList(); }

        internal override GeometryBase Copy() => new Brep(FaceList.Select(f => f.CopyFace())) { orientation = orientation };
        internal override IEnumerable<Point3d> SamplePoints() => FaceList.SelectMany(f => f.SamplePoints());
        internal override IEnumerable<double> Signature() => FaceList.SelectMany(f => f.Signature());
        public override bool Transform(Transform xform) { foreach (var f in FaceList) f.Transform(xform); return true; }

        public BrepFaceList Faces => new BrepFaceList(FaceList);
        public BrepCurveList Curves3D => new BrepCurveList(Edges());
        public BrepSolidOrientation SolidOrientation => orientation;
        /// <summary>
        /// Flip only negates the solid orientation flag and leaves every face and its loops
        /// unchanged, unlike RhinoCommon, which reverses the orientation of the brep's faces.
        /// </summary>
        public void Flip()
        {
            if (orientation == BrepSolidOrientation.Outward || orientation == BrepSolidOrientation.Inward)
                orientation = (BrepSolidOrientation)(-(int)orientation);
        }
        /// <summary>
        /// Compact does nothing in this stub and returns true, whereas RhinoCommon's Brep.Compact
        /// removes unused parts of the brep's data.
        /// </summary>
        public bool Compact() => true;
        /// <summary>
        /// Standardize has an empty body here, while RhinoCommon's version standardizes the brep's
        /// faces, edges and trims.
        /// </summary>
        public void Standardize() { }
        /// <summary>
        /// density is ignored, and the result is just the merged loop edges from Edges(), whereas
        /// RhinoCommon uses density to decide how many interior isocurves to add to the edges.
        /// </summary>
        public Curve[] GetWireframe(int density) => Edges().ToArray();
        /// <summary>
        /// A brep with no faces makes First() throw InvalidOperationException in this stub, whereas
        /// RhinoCommon's Brep.ClosestPoint returns Point3d.Unset when it cannot find a point.
        /// </summary>
        public Point3d ClosestPoint(Point3d testPoint) =>
            FaceList.Select(f => f.ClosestPoint(testPoint)).OrderBy(p => p.DistanceTo(testPoint)).First();

        // every loop piece once, shared edges of neighbouring faces merged
        private List<Curve> Edges()
        {
            var edges = new List<Curve>();
            foreach (var seg in FaceList.SelectMany(f => f.LoopCurves).SelectMany(c => c.Segs))
            {
                Point3d s = seg.Start, m = seg.At((seg.T0 + seg.T1) / 2), e = seg.End;
                double tol = 1e-8 * (1 + seg.Length);
                if (edges.Any(c => c.PointAt((c.Domain.T0 + c.Domain.T1) / 2).DistanceTo(m) <= tol &&
                    (c.PointAtStart.DistanceTo(s) <= tol && c.PointAtEnd.DistanceTo(e) <= tol || c.PointAtStart.DistanceTo(e) <= tol && c.PointAtEnd.DistanceTo(s) <= tol)))
                    continue;
                edges.Add(Curve.FromSegs(new[] { seg.With(0, seg.Length) }));
            }
            return edges;
        }

        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops) => CreatePlanarBreps(inputLoops, 1e-3);
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = new List<(Curve Curve, Plane Plane, List<Point3d> Poly)>();
            foreach (var c in inputLoops.Where(c => c != null && c.IsClosed))
                if (Curve.TryFitPlane(c.SamplePoints().ToList(), tolerance, out var pl, out _))
                    loops.Add((c, pl, c.Polygon()));
            bool Contains((Curve Curve, Plane Plane, List<Point3d> Poly) o, (Curve Curve, Plane Plane, List<Point3d> Poly) i) =>
                !ReferenceEquals(o.Curve, i.Curve) && i.Poly.All(p => Math.Abs(o.Plane.DistanceTo(p)) <= tolerance)
                && Region.Inside(Region.Project(new List<Point3d> { i.Poly[0] }, o.Plane)[0], Region.Project(o.Poly, o.Plane))
                && !Region.Touches(Region.Project(i.Poly, o.Plane), Region.Project(o.Poly, o.Plane), tolerance);
            var depth = loops.Select(l => loops.Count(o => Contains(o, l))).ToList();
            var breps = new List<Brep>();
            for (int i = 0; i < loops.Count; i++)
            {
                if (depth[i] % 2 != 0) continue;
                var holes = loops.Where((l, j) => depth[j] == depth[i] + 1 && Contains(loops[i], l)).Select(l => l.Curve);
                breps.Add(new Brep(new[] { Planar(new[] { loops[i].Curve }.Concat(holes)) }));
            }
            return breps.Count == 0 ? null : breps.ToArray();
        }

        private static Surface Planar(IEnumerable<Curve> loops) => Surface.Planar(loops);
    }

    public class AreaMassProperties
    {
        internal AreaMassProperties() { }
        public double Area { get; private set; }
        public Point3d Centroid { get; private set; }

        public static AreaMassProperties Compute(IEnumerable<GeometryBase> geometry)
        {
            double area = 0; var moment = Vector3d.Zero;
            foreach (var g in geometry)
            {
                var faces = g is Brep b ? b.FaceList.Cast<Surface>() : g is Surface s ? new[] { s }
                    : g is Curve c && c.IsClosed ? new[] { Surface.Planar(new[] { c }) } : Enumerable.Empty<Surface>();
                foreach (var f in faces)
                {
                    var (a, m) = f.AreaMoment();
                    area += a; moment += m;
                }
            }
            return area > 0 ? new AreaMassProperties { Area = area, Centroid = (Point3d)(moment / area) } : null;
        }
    }

    // Planar-region helpers; 2D points are Point3d with Z = 0, in plane coordinates.
    internal static class Region
    {
        public static List<Point3d> Project(List<Point3d> pts, Plane plane) =>
            pts.Select(p => { plane.ClosestParameter(p, out double u, out double v); return new Point3d(u, v, 0); }).ToList();

        public static double SignedArea(List<Point3d> p)
        {
            double a = 0;
            for (int i = 0; i < p.Count; i++) { var q = p[(i + 1) % p.Count]; a += p[i].X * q.Y - q.X * p[i].Y; }
            return a / 2;
        }

        public static bool Inside(Point3d p, List<Point3d> poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) &&
                    p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            return inside;
        }

        static double Cross(Point3d o, Point3d a, Point3d b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        public static double SegmentDistance(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            double d1 = Cross(a, b, c), d2 = Cross(a, b, d), d3 = Cross(c, d, a), d4 = Cross(c, d, b);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return 0;
            return Math.Min(Math.Min(new Line(a, b).DistanceTo(c, true), new Line(a, b).DistanceTo(d, true)),
                            Math.Min(new Line(c, d).DistanceTo(a, true), new Line(c, d).DistanceTo(b, true)));
        }

        // true when the outlines of the two closed polygons cross or come within tolerance
        public static bool Touches(List<Point3d> a, List<Point3d> b, double tolerance)
        {
            for (int i = 0; i + 1 < a.Count; i++)
                for (int j = 0; j + 1 < b.Count; j++)
                    if (SegmentDistance(a[i], a[i + 1], b[j], b[j + 1]) <= tolerance) return true;
            return false;
        }

        // signed area and first moments (about the plane axes) of a closed curve, by Green's theorem with Gauss-Legendre quadrature
        public static (double A, double U, double V) LoopIntegrals(Curve c, Plane plane)
        {
            double[] x = { -0.9602898564975363, -0.7966664774136267, -0.5255324099163290, -0.1834346424956498, 0.1834346424956498, 0.5255324099163290, 0.7966664774136267, 0.9602898564975363 };
            double[] w = { 0.1012285362903763, 0.2223810344533745, 0.3137066458778873, 0.3626837833783620, 0.3626837833783620, 0.3137066458778873, 0.2223810344533745, 0.1012285362903763 };
            double A = 0, U = 0, V = 0;
            foreach (var s in c.Segs)
                for (int k = 0; k < s.PieceCount; k++)
                {
                    double t0 = s.T0 + (s.T1 - s.T0) * k / s.PieceCount, t1 = s.T0 + (s.T1 - s.T0) * (k + 1) / s.PieceCount;
                    double half = (t1 - t0) / 2, speed = s.T1 == s.T0 ? 0 : s.Length / (s.T1 - s.T0);
                    for (int g = 0; g < 8; g++)
                    {
                        double t = t0 + half * (x[g] + 1);
                        plane.ClosestParameter(s.At(t), out double u, out double v);
                        var d = s.Tangent(t) * speed;
                        double du = d * plane.XAxis, dv = d * plane.YAxis, f = w[g] * half;
                        A += f * (u * dv - v * du) / 2;
                        U += f * u * u * dv / 2;
                        V -= f * v * v * du / 2;
                    }
                }
            return (A, U, V);
        }

        // Triangulates a polygon (first loop) with holes (other loops) by bridging the holes in and clipping ears.
        // Returns vertex indices into the loops laid end to end.
        public static List<int[]> Triangulate(List<List<Point3d>> loops)
        {
            var pts = loops.SelectMany(l => l).ToList();
            var starts = new List<int>(); int n0 = 0;
            foreach (var l in loops) { starts.Add(n0); n0 += l.Count; }
            List<int> Ring(int k, bool ccw)
            {
                var r = Enumerable.Range(starts[k], loops[k].Count).ToList();
                if ((SignedArea(loops[k]) > 0) != ccw) r.Reverse();
                return r;
            }
            var poly = Ring(0, true);
            var edges = new List<(int, int)>();
            for (int k = 0; k < loops.Count; k++)
                for (int i = 0; i < loops[k].Count; i++) edges.Add((starts[k] + i, starts[k] + (i + 1) % loops[k].Count));
            foreach (int k in Enumerable.Range(1, loops.Count - 1).OrderByDescending(k => loops[k].Max(p => p.X)))
            {
                var hole = Ring(k, false);
                int hi = hole.IndexOf(hole.OrderByDescending(i => pts[i].X).First());
                hole = hole.Skip(hi).Concat(hole.Take(hi)).ToList();
                var h = pts[hole[0]];
                int best = Enumerable.Range(0, poly.Count).OrderBy(i => pts[poly[i]].DistanceTo(h))
                    .FirstOrDefault(i => edges.All(e => e.Item1 == poly[i] || e.Item2 == poly[i] || e.Item1 == hole[0] || e.Item2 == hole[0]
                        || SegmentDistance(pts[poly[i]], h, pts[e.Item1], pts[e.Item2]) > 0));
                var bridge = hole.Concat(new[] { hole[0], poly[best] }).ToList();
                poly.InsertRange(best + 1, bridge);
                edges.Add((poly[best], hole[0]));
            }
            var tris = new List<int[]>();
            while (poly.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < poly.Count && ear < 0; i++)
                {
                    Point3d a = pts[poly[(i + poly.Count - 1) % poly.Count]], b = pts[poly[i]], c = pts[poly[(i + 1) % poly.Count]];
                    if (Cross(a, b, c) <= 0) continue;
                    if (poly.All(j => { var p = pts[j]; return p == a || p == b || p == c || !(Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0); }))
                        ear = i;
                }
                if (ear < 0) ear = 0;
                int prev = (ear + poly.Count - 1) % poly.Count, next = (ear + 1) % poly.Count;
                if (Cross(pts[poly[prev]], pts[poly[ear]], pts[poly[next]]) > 0)
                    tris.Add(new[] { poly[prev], poly[ear], poly[next] });
                poly.RemoveAt(ear);
            }
            if (poly.Count == 3 && Cross(pts[poly[0]], pts[poly[1]], pts[poly[2]]) > 0) tris.Add(poly.ToArray());
            return tris;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class BrepFaceList
    {
        private readonly List<BrepFace> faces;
        internal BrepFaceList(List<BrepFace> faces) { this.faces = faces; }
        public int Count => faces.Count;
        public BrepFace this[int index] => faces[index];
        // faces are planar or ruled already: nothing to split
        public bool SplitKinkyFaces(double kinkTolerance) => true;
    }

    public class BrepLoopList : IEnumerable<BrepLoop>
    {
        private readonly List<BrepLoop> loops;
        internal BrepLoopList(List<BrepLoop> loops) { this.loops = loops; }
        internal BrepLoop this[int index] => loops[index];
        public IEnumerator<BrepLoop> GetEnumerator() => loops.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BrepCurveList : IEnumerable<Curve>
    {
        private readonly List<Curve> curves;
        internal BrepCurveList(List<Curve> curves) { this.curves = curves; }
        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
