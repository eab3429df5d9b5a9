// Stand-in for RhinoCommon's intersections (Rhino.Geometry.Intersect), written from TeldaVel's callers; breps are intersected through their planar faces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    /// <summary>
    /// Only a count is exposed here, unlike RhinoCommon's CurveIntersections, which also gives each
    /// intersection event by index.
    /// </summary>
    public class CurveIntersections
    {
        private readonly List<Point3d> points;
        internal CurveIntersections(List<Point3d> points) { this.points = points; }
        public int Count => points.Count;
    }

    public static class Intersection
    {
        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            double denom = line.Direction * plane.ZAxis;
            lineParameter = 0;
            if (Math.Abs(denom) <= RhinoMath.ZeroTolerance * line.Length) return false;
            lineParameter = ((plane.Origin - line.From) * plane.ZAxis) / denom;
            return true;
        }

        /// <summary>
        /// RhinoCommon solves on the curve itself, but this stub compares each pair of
        /// non-neighbouring segments of the curve's polygon, skips the first and last segments of a
        /// closed curve, and keeps one point for each pair closer than the tolerance.
        /// </summary>
        public static CurveIntersections CurveSelf(Curve curve, double tolerance)
        {
            var p = curve.Polygon();
            int n = p.Count - 1;
            bool closed = curve.IsClosed;
            var hits = new List<Point3d>();
            for (int i = 0; i < n; i++)
                for (int j = i + 2; j < n; j++)
                {
                    if (closed && i == 0 && j == n - 1) continue;
                    var (d, q) = SegmentDistance(p[i], p[i + 1], p[j], p[j + 1]);
                    if (d <= tolerance) hits.Add(q);
                }
            return new CurveIntersections(hits);
        }

        // distance of two 3D segments and a point of the first one where it is reached
        private static (double, Point3d) SegmentDistance(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            Vector3d u = b - a, v = d - c, w = a - c;
            double A = u * u, B = u * v, C = v * v, D = u * w, E = v * w, den = A * C - B * B;
            double s = den > 1e-20 ? Math.Max(0, Math.Min(1, (B * E - C * D) / den)) : 0;
            double t = C > 0 ? Math.Max(0, Math.Min(1, (B * s + E) / C)) : 0;
            s = A > 0 ? Math.Max(0, Math.Min(1, (B * t - D) / A)) : 0;
            var p = a + u * s;
            return (p.DistanceTo(c + v * t), p);
        }

        /// <summary>
        /// Faces that have a RailA are skipped, where RhinoCommon intersects every face. This stub
        /// also returns true in every case, so a curve that touches only skipped faces gets two
        /// empty arrays.
        /// </summary>
        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            var overlaps = new List<Curve>();
            var points = new List<Point3d>();
            foreach (var face in brep.FaceList)
            {
                if (face.RailA != null || !face.TryGetPlane(out var plane)) continue;
                var loops = face.LoopCurves.Select(c => Region.Project(c.Polygon(), plane)).ToList();
                bool OnFace(Point3d p)
                {
                    if (Math.Abs(plane.DistanceTo(p)) > tolerance) return false;
                    if (face.LoopCurves.Any(c => { c.ClosestPoint(p, out double t); return c.PointAt(t).DistanceTo(p) <= tolerance; })) return true;
                    var uv = Region.Project(new List<Point3d> { p }, plane)[0];
                    return Region.Inside(uv, loops[0]) && !loops.Skip(1).Any(h => Region.Inside(uv, h));
                }
                var inside = new List<Interval>();
                foreach (var seg in curve.Segs)
                {
                    var ts = Enumerable.Range(0, seg.PieceCount + 1).Select(i => seg.T0 + (seg.T1 - seg.T0) * i / seg.PieceCount).ToList();
                    if (ts.All(t => Math.Abs(plane.DistanceTo(seg.At(t))) <= tolerance))
                    {
                        // in the face's plane: split where the pieces cross the face's outline, keep the parts on the face
                        var cuts = new List<double>(ts);
                        for (int i = 0; i + 1 < ts.Count; i++)
                        {
                            var ab = Region.Project(new List<Point3d> { seg.At(ts[i]), seg.At(ts[i + 1]) }, plane);
                            foreach (var loop in loops)
                                for (int k = 0; k + 1 < loop.Count; k++)
                                    if (CrossParameter(ab[0], ab[1], loop[k], loop[k + 1], out double u)) cuts.Add(ts[i] + u * (ts[i + 1] - ts[i]));
                        }
                        cuts = cuts.Distinct().OrderBy(t => t).ToList();
                        for (int i = 0; i + 1 < cuts.Count; i++)
                            if (cuts[i + 1] > cuts[i] && OnFace(seg.At((cuts[i] + cuts[i + 1]) / 2)))
                            {
                                if (inside.Count > 0 && inside[inside.Count - 1].T1 == cuts[i]) inside[inside.Count - 1] = new Interval(inside[inside.Count - 1].T0, cuts[i + 1]);
                                else inside.Add(new Interval(cuts[i], cuts[i + 1]));
                            }
                    }
                    else
                    {
                        // crossing the plane: find the sign changes and refine them by bisection
                        for (int i = 0; i + 1 < ts.Count; i++)
                        {
                            double a = ts[i], b = ts[i + 1], da = plane.DistanceTo(seg.At(a)), db = plane.DistanceTo(seg.At(b));
                            if (da * db > 0 || (db == 0 && i + 2 < ts.Count)) continue;
                            for (int k = 0; k < 60; k++)
                            {
                                double m = (a + b) / 2, dm = plane.DistanceTo(seg.At(m));
                                if (da * dm <= 0) b = m; else { a = m; da = dm; }
                            }
                            var p = seg.At((a + b) / 2);
                            if (OnFace(p) && !points.Any(q => q.DistanceTo(p) <= tolerance)) points.Add(p);
                        }
                    }
                }
                var dom = curve.Domain;
                if (curve.IsClosed && inside.Count > 1 && inside[0].T0 == dom.T0 && inside[inside.Count - 1].T1 == dom.T1)
                {
                    var last = inside[inside.Count - 1];
                    overlaps.AddRange(Curve.JoinCurves(new[] { curve.Trim(last), curve.Trim(inside[0]) }, tolerance));
                    inside = inside.Skip(1).Take(inside.Count - 2).ToList();
                }
                overlaps.AddRange(inside.Select(curve.Trim).Where(c => c != null && c.GetLength() > tolerance));
            }
            overlapCurves = overlaps.ToArray();
            intersectionPoints = points.ToArray();
            return true;
        }

        // parameter on a-b where it properly crosses c-d (2D)
        private static bool CrossParameter(Point3d a, Point3d b, Point3d c, Point3d d, out double u)
        {
            u = 0;
            double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
            if (Math.Abs(den) < 1e-300) return false;
            u = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
            double v = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / den;
            return u > 0 && u < 1 && v >= 0 && v <= 1;
        }
    }
}
