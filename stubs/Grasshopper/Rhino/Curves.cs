// Stand-in for RhinoCommon's curves (Rhino.Geometry.Curve and kin), written from TeldaVel's callers; every curve is a chain of line and arc pieces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum Continuity { C1_locus_continuous = 12 }
    public enum RegionContainment { Disjoint = 0, MutualIntersection = 1, AInsideB = 2, BInsideA = 3 }

    public abstract class CommonObject
    {
        internal CommonObject() { }
        public virtual bool IsValid => true;
    }

    public abstract class GeometryBase : CommonObject
    {
        internal abstract GeometryBase Copy();
        internal abstract IEnumerable<Point3d> SamplePoints();
        // numbers that fix the shape, compared by GeometryEquals
        internal abstract IEnumerable<double> Signature();
        /// <summary>
        /// A geometry type that does not override this keeps its shape and reports false here,
        /// whereas RhinoCommon transforms every geometry type.
        /// </summary>
        public virtual bool Transform(Transform xform) => false;
        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) =>
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        /// <summary>
        /// The accurate flag is ignored here, and the box spans only the sampled points. Arcs are
        /// sampled in steps of at most pi/64, so an arc's bulge between samples can fall slightly
        /// outside the box. RhinoCommon, with accurate set, returns the tight box.
        /// </summary>
        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(SamplePoints());
        public virtual GeometryBase DuplicateShallow() => Copy();
        public static bool GeometryEquals(GeometryBase first, GeometryBase second)
        {
            if (first is null || second is null) return ReferenceEquals(first, second);
            if (first.GetType() != second.GetType()) return false;
            var a = first.Signature().ToList(); var b = second.Signature().ToList();
            return a.Count == b.Count && a.Zip(b, (x, y) => Math.Abs(x - y) <= 1e-9 * (1 + Math.Abs(x))).All(e => e);
        }
    }

    // One piece of a curve: a line or an arc, over the parameter range [T0, T1].
    internal sealed class Seg
    {
        public bool IsArc;
        public Line Line;
        public Arc Arc;
        public double T0, T1;

        public static Seg Of(Line l, double t0, double t1) => new Seg { Line = l, T0 = t0, T1 = t1 };
        public static Seg Of(Arc a, double t0, double t1) => new Seg { IsArc = true, Arc = a, T0 = t0, T1 = t1 };
        public double Length => IsArc ? Arc.Length : Line.Length;
        double U(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
        double Angle(double t) => Arc.StartAngle + U(t) * Arc.Angle;
        public Point3d At(double t) => IsArc ? Arc.PointAt(Angle(t)) : Line.PointAt(U(t));
        public Vector3d Tangent(double t) => (IsArc ? Arc.TangentAt(Angle(t)) : Line.Direction).Unit();
        public Point3d Start => At(T0);
        public Point3d End => At(T1);
        public Seg With(double t0, double t1) => new Seg { IsArc = IsArc, Line = Line, Arc = Arc, T0 = t0, T1 = t1 };
        public Seg Sub(double a, double b)
        {
            if (!IsArc) return Of(new Line(At(a), At(b)), a, b);
            var arc = Arc; double s = Angle(a), e = Angle(b);
            arc.StartAngle = s; arc.EndAngle = e;
            return Of(arc, a, b);
        }
        public Seg Reversed(double t0, double t1)
        {
            if (!IsArc) return Of(new Line(Line.To, Line.From), t0, t1);
            var p = Arc.Plane;
            var arc = Arc;
            arc.Plane = new Plane { Origin = p.Origin, XAxis = p.XAxis, YAxis = -p.YAxis, ZAxis = -p.ZAxis };
            arc.StartAngle = -Arc.EndAngle; arc.EndAngle = -Arc.StartAngle;
            return Of(arc, t0, t1);
        }
        public Seg Transformed(Transform xf)
        {
            if (!IsArc) { var l = Line; l.Transform(xf); return Of(l, T0, T1); }
            var a = Arc; a.Transform(xf); return Of(a, T0, T1);
        }
        public double Closest(Point3d p)
        {
            if (!IsArc) return T0 + Math.Max(0, Math.Min(1, Line.ClosestParameter(p))) * (T1 - T0);
            double ang = Arc.ClosestParameter(p);
            return T0 + (ang - Arc.StartAngle) / Arc.Angle * (T1 - T0);
        }
        public int PieceCount => IsArc ? Math.Max(4, (int)Math.Ceiling(Math.Abs(Arc.Angle) / (Math.PI / 64))) : 1;
        public IEnumerable<Point3d> Sample() => Enumerable.Range(0, PieceCount + 1).Select(i => At(T0 + (T1 - T0) * i / PieceCount));
        public IEnumerable<double> Signature() =>
            new[] { T0, T1 }.Concat(new[] { Start, At((T0 + T1) / 2), End }.SelectMany(q => new[] { q.X, q.Y, q.Z }))
            .Concat(new[] { IsArc ? Arc.Radius : 0 });
    }

    public class Curve : GeometryBase
    {
        internal const double Tol0 = 2.3283064365386963e-10;
        internal List<Seg> Segs = new List<Seg>();

        internal Curve() { }

        internal static Curve FromSegs(IEnumerable<Seg> segs)
        {
            var list = segs.ToList();
            Curve c = list.Count == 1 ? (list[0].IsArc ? new ArcCurve() : (Curve)new LineCurve())
                : list.All(s => !s.IsArc) ? new PolylineCurve() : new PolyCurve(list.Select(s => FromSegs(new[] { s })), false);
            if (!(c is PolyCurve)) c.Segs = list;
            return c;
        }

        internal override GeometryBase Copy() => DuplicateCurve();
        internal override IEnumerable<Point3d> SamplePoints() => Segs.SelectMany(s => s.Sample());
        internal override IEnumerable<double> Signature() => Segs.SelectMany(s => s.Signature());
        internal List<Point3d> Polygon()
        {
            var pts = new List<Point3d>();
            foreach (var s in Segs)
                foreach (var p in s.Sample())
                    if (pts.Count == 0 || pts[pts.Count - 1].DistanceTo(p) > Tol0) pts.Add(p);
            return pts;
        }

        public virtual Curve DuplicateCurve()
        {
            var c = (Curve)MemberwiseClone();
            c.Segs = new List<Seg>(Segs);
            return c;
        }
        public override bool IsValid => Segs.Count > 0 && GetLength() > Tol0;
        public Interval Domain => new Interval(Segs[0].T0, Segs[Segs.Count - 1].T1);
        public Point3d PointAtStart => Segs[0].Start;
        public Point3d PointAtEnd => Segs[Segs.Count - 1].End;
        public bool IsClosed => Segs.Count > 0 && !(Segs.Count == 1 && !Segs[0].IsArc) && PointAtStart.DistanceTo(PointAtEnd) <= 1e-8 + 1e-12 * GetLength();
        public double GetLength() => Segs.Sum(s => s.Length);

        internal Seg SegAt(double t) => Segs.FirstOrDefault(s => t <= s.T1) ?? Segs[Segs.Count - 1];
        public Point3d PointAt(double t) => SegAt(t).At(t);

        internal double ParameterAtLength(double length)
        {
            foreach (var s in Segs)
            {
                if (length <= s.Length || s == Segs[Segs.Count - 1])
                    return s.T0 + (s.Length == 0 ? 0 : Math.Min(1, length / s.Length)) * (s.T1 - s.T0);
                length -= s.Length;
            }
            return Domain.T1;
        }

        public Curve Trim(Interval domain) => Trim(domain.T0, domain.T1);
        public Curve Trim(double t0, double t1)
        {
            // A t1 that is not above t0 always gives null here. In RhinoCommon, trimming a closed
            // curve with t0 greater than t1 returns the part that runs across its seam.
            if (t1 <= t0) return null;
            var parts = Segs.Where(s => s.T1 > t0 && s.T0 < t1)
                .Select(s => s.Sub(Math.Max(t0, s.T0), Math.Min(t1, s.T1))).ToList();
            return parts.Count == 0 ? null : FromSegs(parts);
        }

        public bool Reverse() { Segs = Reversed().Segs; return true; }
        internal Curve Reversed()
        {
            var segs = Segs.AsEnumerable().Reverse().Select(s => s.Reversed(-s.T1, -s.T0));
            return FromSegs(segs);
        }

        public bool ClosestPoint(Point3d testPoint, out double t) => ClosestPoint(testPoint, out t, 0);
        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
        {
            t = Segs.Select(s => s.Closest(testPoint)).OrderBy(u => PointAt(u).DistanceTo(testPoint)).First();
            if (maximumDistance > 0 && PointAt(t).DistanceTo(testPoint) > maximumDistance) { t = 0; return false; }
            return true;
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds) => DivideByCount(segmentCount, includeEnds, out _);
        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            points = null;
            if (segmentCount < 1) return null;
            double len = GetLength();
            int first = includeEnds ? 0 : 1, last = includeEnds && !IsClosed ? segmentCount : segmentCount - 1;
            var ts = Enumerable.Range(first, Math.Max(0, last - first + 1)).Select(k => ParameterAtLength(len * k / segmentCount)).ToArray();
            points = ts.Select(PointAt).ToArray();
            return ts;
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds)
        {
            double len = GetLength();
            if (segmentLength <= 0 || segmentLength > len) return null;
            var ts = new List<double>();
            if (includeEnds) ts.Add(Domain.T0);
            for (int k = 1; k * segmentLength < len - 1e-9 * len; k++) ts.Add(ParameterAtLength(k * segmentLength));
            if (includeEnds && !IsClosed) ts.Add(Domain.T1);
            return ts.ToArray();
        }

        public bool IsLinear() => IsLinear(Tol0);
        public bool IsLinear(double tolerance)
        {
            if (Segs.Count == 0 || IsClosed) return false;
            var chord = new Line(PointAtStart, PointAtEnd);
            return chord.Length > tolerance && SamplePoints().All(p => chord.DistanceTo(p, true) <= tolerance);
        }

        public bool IsArc() => TryGetArc(out _);
        public bool TryGetArc(out Arc arc) => TryGetArc(out arc, Tol0);
        public bool TryGetArc(out Arc arc, double tolerance)
        {
            arc = Arc.Unset;
            if (Segs.Count == 0 || !Segs.All(s => s.IsArc)) return false;
            var a = Segs[0].Arc; double angle = 0;
            foreach (var s in Segs)
            {
                var b = s.Arc;
                if (b.Center.DistanceTo(a.Center) > tolerance || Math.Abs(b.Radius - a.Radius) > tolerance
                    || (b.Plane.ZAxis - a.Plane.ZAxis).Length > 1e-9) return false;
                angle += b.Angle;
            }
            arc = new Arc(new Circle(a.Plane, a.Radius), new Interval(a.StartAngle, a.StartAngle + angle));
            return true;
        }

        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (Segs.Count == 0 || Segs.Any(s => s.IsArc)) return false;
            polyline = new Polyline(new[] { PointAtStart }.Concat(Segs.Select(s => s.End)));
            return true;
        }

        public bool IsPlanar()
        {
            TryFitPlane(SamplePoints().ToList(), Tol0 * 100, out _, out bool outOfPlane);
            return !outOfPlane;
        }

        // Fits a plane through points; false when they are collinear (outOfPlane=false) or not coplanar (outOfPlane=true).
        internal static bool TryFitPlane(IList<Point3d> pts, double tolerance, out Plane plane, out bool outOfPlane)
        {
            plane = Plane.Unset; outOfPlane = false;
            if (pts.Count < 3) return false;
            var o = pts[0];
            var far = pts.OrderByDescending(p => p.DistanceTo(o)).First();
            var axis = new Line(o, far);
            var third = pts.OrderByDescending(p => axis.DistanceTo(p, false)).First();
            if (axis.Length <= tolerance || axis.DistanceTo(third, false) <= tolerance) return false;
            var n = Vector3d.CrossProduct(far - o, third - o);
            var x = pts.Select(p => p - o).First(v => v.Length > tolerance);
            var pl = new Plane(o, x, Vector3d.CrossProduct(n, x));
            if (pts.Any(p => Math.Abs(pl.DistanceTo(p)) > tolerance)) { outOfPlane = true; return false; }
            plane = pl;
            return true;
        }

        /// <summary>
        /// The result keeps the same line and arc pieces and parameters, with no control points,
        /// weights or knots. RhinoCommon instead builds a true NURBS form. In this stub, TryGetArc,
        /// TryGetPolyline and IsLinear answer for the copy exactly as for the source curve.
        /// </summary>
        public NurbsCurve ToNurbsCurve() => new NurbsCurve { Segs = new List<Seg>(Segs) };

        public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
        {
            t = RhinoMath.UnsetValue;
            for (int i = 0; i + 1 < Segs.Count; i++)
            {
                double tb = Segs[i].T1;
                if (tb > t0 && tb < t1 && (Segs[i].Tangent(tb) - Segs[i + 1].Tangent(tb)).Length > 1e-9) { t = tb; return true; }
            }
            // a "locus" continuity also stops at the end of an open curve
            if (!IsClosed && t1 >= Domain.T1 && t0 < Domain.T1) { t = Domain.T1; return true; }
            return false;
        }

        public override bool Transform(Transform xform)
        {
            Segs = Segs.Select(s => s.Transformed(xform)).ToList();
            return true;
        }

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            var pool = inputCurves.Where(c => c != null && c.Segs.Count > 0).ToList();
            var result = new List<Curve>();
            while (pool.Count > 0)
            {
                var chain = new List<Curve> { pool[0] };
                pool.RemoveAt(0);
                bool grown = true;
                while (grown && !(chain.Count > 1 && chain[chain.Count - 1].PointAtEnd.DistanceTo(chain[0].PointAtStart) <= joinTolerance))
                {
                    grown = false;
                    var end = chain[chain.Count - 1].PointAtEnd; var start = chain[0].PointAtStart;
                    foreach (var c in pool)
                    {
                        if (c.PointAtStart.DistanceTo(end) <= joinTolerance) chain.Add(c);
                        else if (c.PointAtEnd.DistanceTo(end) <= joinTolerance) chain.Add(c.Reversed());
                        else if (c.PointAtEnd.DistanceTo(start) <= joinTolerance) chain.Insert(0, c);
                        else if (c.PointAtStart.DistanceTo(start) <= joinTolerance) chain.Insert(0, c.Reversed());
                        else continue;
                        pool.Remove(c); grown = true; break;
                    }
                }
                result.Add(chain.Count == 1 ? chain[0].DuplicateCurve() : new PolyCurve(chain, true));
            }
            return result.ToArray();
        }

        public static RegionContainment PlanarClosedCurveRelationship(Curve curveA, Curve curveB, Plane testPlane, double tolerance)
        {
            var a = Region.Project(curveA.Polygon(), testPlane);
            var b = Region.Project(curveB.Polygon(), testPlane);
            if (Region.Touches(a, b, tolerance)) return RegionContainment.MutualIntersection;
            if (Region.Inside(a[0], b)) return RegionContainment.AInsideB;
            if (Region.Inside(b[0], a)) return RegionContainment.BInsideA;
            return RegionContainment.Disjoint;
        }
    }

    public class LineCurve : Curve
    {
        internal LineCurve() { }
        public LineCurve(Line line) { Segs.Add(Seg.Of(line, 0, line.Length)); }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
    }

    public class ArcCurve : Curve
    {
        internal ArcCurve() { }
        public ArcCurve(Arc arc) { Segs.Add(Seg.Of(arc, 0, arc.Length)); }
        public ArcCurve(Circle circle) : this(new Arc(circle, 2 * Math.PI)) { }
    }

    public class NurbsCurve : Curve
    {
        internal NurbsCurve() { }
    }

    public class PolylineCurve : Curve
    {
        internal PolylineCurve() { }
        public PolylineCurve(IEnumerable<Point3d> points)
        {
            var p = points.ToList();
            for (int i = 0; i + 1 < p.Count; i++) Segs.Add(Seg.Of(new Line(p[i], p[i + 1]), i, i + 1));
        }
        public int PointCount => Segs.Count + 1;
        public Point3d Point(int index) => index == 0 ? Segs[0].Start : Segs[index - 1].End;
    }

    public class PolyCurve : Curve
    {
        private List<Curve> segments = new List<Curve>();

        // reparameterize: each piece follows the previous one from 0; otherwise the pieces keep their parameters
        internal PolyCurve(IEnumerable<Curve> curves, bool reparameterize)
        {
            foreach (var c in curves) Add(c, reparameterize);
        }

        private void Add(Curve c, bool reparameterize)
        {
            double start = Segs.Count == 0 ? 0 : Segs[Segs.Count - 1].T1, shift = reparameterize ? start - c.Domain.T0 : 0;
            var d = c.DuplicateCurve();
            if (d is PolyCurve pc) pc.Shift(shift);
            else d.Segs = d.Segs.Select(s => s.With(s.T0 + shift, s.T1 + shift)).ToList();
            segments.Add(d);
            Segs.AddRange(d.Segs);
        }

        private void Shift(double shift)
        {
            foreach (var s in segments) s.Segs = s.Segs.Select(q => q.With(q.T0 + shift, q.T1 + shift)).ToList();
            Segs = segments.SelectMany(s => s.Segs).ToList();
        }

        public override Curve DuplicateCurve()
        {
            var c = (PolyCurve)base.DuplicateCurve();
            c.segments = segments.Select(s => s.DuplicateCurve()).ToList();
            return c;
        }

        public override bool Transform(Transform xform)
        {
            foreach (var s in segments) s.Transform(xform);
            Segs = segments.SelectMany(s => s.Segs).ToList();
            return true;
        }

        public Curve[] Explode() => segments.Select(s => s.DuplicateCurve()).ToArray();

        public bool RemoveNesting()
        {
            if (!segments.Any(s => s is PolyCurve)) return false;
            segments = segments.SelectMany(s => s is PolyCurve p ? (IEnumerable<Curve>)p.Explode() : new[] { s }).ToList();
            RemoveNesting();
            return true;
        }
    }

    // named by TeldaVel's `using Point = Rhino.Geometry.Point;` aliases only
    public class Point
    {
        /// <summary>
        /// This class holds no location and is not a GeometryBase. RhinoCommon's Point is a
        /// GeometryBase that carries a Point3d Location.
        /// </summary>
        internal Point() { }
    }

    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }
    }
}
