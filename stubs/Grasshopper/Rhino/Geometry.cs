// Stand-in for RhinoCommon's value types (Rhino.Geometry points, vectors, planes, transforms, lines, arcs, circles, intervals, boxes), written from TeldaVel's callers.
using System;
using System.Collections.Generic;

namespace Rhino
{
    /// <summary>
    /// Double-precision points, vectors, planes, intervals, 4x4 transforms, boxes, lines, circles
    /// and arcs, with each type's arithmetic built on the ones before it. Planes unitize and
    /// orthogonalize their axes through Vector3d. Transforms act on points, vectors, planes, boxes,
    /// lines and arcs. Arcs evaluate through a circle on their own plane. Unset components hold
    /// RhinoMath.UnsetValue, and the IsValid checks on points, vectors, boxes and planes reject it
    /// along with NaN and infinity.
    /// </summary>
    public static class RhinoMath
    {
        internal const double UnsetValue = -1.23432101234321E+308;
        /// <summary>
        /// RhinoCommon's RhinoMath.ZeroTolerance is 2^-32, about 2.3e-10. This stub uses the
        /// smaller 1e-12, which is the length limit below which Unitize here reports failure.
        /// </summary>
        internal const double ZeroTolerance = 1.0e-12;
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
        internal static bool IsValid(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
    }
}

namespace Rhino.Geometry
{
    using Rhino;

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        internal bool IsValid => RhinoMath.IsValid(X) && RhinoMath.IsValid(Y) && RhinoMath.IsValid(Z);
        internal double DistanceTo(Point3d other) => (this - other).Length;
        public bool EpsilonEquals(Point3d other, double epsilon) =>
            Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon && Math.Abs(Z - other.Z) <= epsilon;
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator +(Vector3d v, Point3d p) => p + v;
        public static Point3d operator +(Point3d p, Point3d q) => new Point3d(p.X + q.X, p.Y + q.Y, p.Z + q.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d p, Point3d q) => new Vector3d(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        public static Point3d operator /(Point3d p, double f) => new Point3d(p.X / f, p.Y / f, p.Z / f);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public static explicit operator Point3d(Vector3d v) => new Point3d(v.X, v.Y, v.Z);
        public static implicit operator Point3d(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public override bool Equals(object obj) => obj is Point3d p && p == this;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"{X},{Y},{Z}";
    }

    public struct Point3f
    {
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public static explicit operator Point3f(Point3d p) => new Point3f((float)p.X, (float)p.Y, (float)p.Z);
        public override string ToString() => $"{X},{Y},{Z}";
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        internal bool IsValid => RhinoMath.IsValid(X) && RhinoMath.IsValid(Y) && RhinoMath.IsValid(Z);
        internal bool Unitize()
        {
            double l = Length;
            if (l <= RhinoMath.ZeroTolerance || !IsValid) return false;
            this = this / l;
            return true;
        }
        internal static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
            return Math.Acos(Math.Max(-1, Math.Min(1, a * b)));
        }
        public bool IsPerpendicularTo(Vector3d other) => IsPerpendicularTo(other, Math.PI / 180);
        internal bool IsPerpendicularTo(Vector3d other, double angleTolerance)
        {
            double a = VectorAngle(this, other);
            return a != RhinoMath.UnsetValue && Math.Abs(a - Math.PI / 2) <= angleTolerance;
        }
        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            double a = VectorAngle(this, other);
            return a == RhinoMath.UnsetValue ? 0 : a <= angleTolerance ? 1 : a >= Math.PI - angleTolerance ? -1 : 0;
        }
        internal Vector3d Unit() { var v = this; v.Unitize(); return v; }
        internal Vector3d Perpendicular()
        {
            var v = Math.Abs(X) <= Math.Abs(Z) && Math.Abs(Y) <= Math.Abs(Z) ? new Vector3d(Z, 0, -X)
                  : new Vector3d(-Y, X, 0);
            return v.Unit();
        }
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double f) => new Vector3d(a.X * f, a.Y * f, a.Z * f);
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d a, double f) => new Vector3d(a.X / f, a.Y / f, a.Z / f);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public static explicit operator Vector3d(Point3d p) => new Vector3d(p.X, p.Y, p.Z);
        public override bool Equals(object obj) => obj is Vector3d v && v == this;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"{X},{Y},{Z}";
    }

    public struct Interval
    {
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public double T0 { get; set; }
        public double T1 { get; set; }
        public double Length => T1 - T0;
        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        internal double ParameterAt(double normalizedParameter) => T0 + normalizedParameter * (T1 - T0);
        internal double NormalizedParameterAt(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
        public override string ToString() => $"{T0},{T1}";
    }

    public struct Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin;
            ZAxis = normal.Unit();
            XAxis = ZAxis.Perpendicular();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis);
        }
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection.Unit();
            var y = yDirection - XAxis * (yDirection * XAxis);
            YAxis = y.Unit();
            ZAxis = Vector3d.CrossProduct(XAxis, YAxis).Unit();
        }
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }
        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }
        public static Plane WorldXY => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.XAxis, YAxis = Vector3d.YAxis, ZAxis = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.YAxis, YAxis = Vector3d.ZAxis, ZAxis = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.ZAxis, YAxis = Vector3d.XAxis, ZAxis = Vector3d.YAxis };
        public static Plane Unset => new Plane { Origin = Point3d.Unset, XAxis = Vector3d.Unset, YAxis = Vector3d.Unset, ZAxis = Vector3d.Unset };
        public bool IsValid => Origin.IsValid && Math.Abs(XAxis.Length - 1) < 1e-9 && Math.Abs(YAxis.Length - 1) < 1e-9
            && Math.Abs(XAxis * YAxis) < 1e-9 && Math.Abs(Vector3d.CrossProduct(XAxis, YAxis) * ZAxis - 1) < 1e-9;
        public Plane Clone() => this;
        internal Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
        internal bool ClosestParameter(Point3d testPoint, out double s, out double t)
        {
            var d = testPoint - Origin;
            s = d * XAxis; t = d * YAxis;
            return true;
        }
        public Point3d ClosestPoint(Point3d testPoint) => testPoint - ZAxis * DistanceTo(testPoint);
        public double DistanceTo(Point3d testPoint) => (testPoint - Origin) * ZAxis;
        public bool Translate(Vector3d delta) { Origin += delta; return true; }
        public bool Rotate(double angle, Vector3d axis) => Transform(Geometry.Transform.Rotation(angle, axis, Origin));
        public bool Transform(Transform xform)
        {
            var o = xform * Origin;
            var x = xform * (Origin + XAxis) - o;
            var y = xform * (Origin + YAxis) - o;
            this = new Plane(o, x, y);
            return IsValid;
        }
        public static bool operator ==(Plane a, Plane b) => a.Origin == b.Origin && a.XAxis == b.XAxis && a.YAxis == b.YAxis && a.ZAxis == b.ZAxis;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public override bool Equals(object obj) => obj is Plane p && p == this;
        public override int GetHashCode() => (Origin, XAxis, YAxis, ZAxis).GetHashCode();
        public override string ToString() => $"O({Origin}) X({XAxis}) Y({YAxis}) Z({ZAxis})";
    }

    public struct Transform
    {
        private double[] m; // row-major 4x4; null is the zero matrix

        private double this[int r, int c] => m == null ? 0 : m[r * 4 + c];

        private static Transform From(Func<int, int, double> f)
        {
            var a = new double[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    a[r * 4 + c] = f(r, c);
            return new Transform { m = a };
        }

        public static Transform Identity => From((r, c) => r == c ? 1 : 0);

        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);
        public static Transform Translation(double dx, double dy, double dz)
        {
            var d = new[] { dx, dy, dz };
            return From((r, c) => r == c ? 1 : c == 3 && r < 3 ? d[r] : 0);
        }
        public static Transform Scale(Point3d anchor, double scaleFactor) =>
            Translation((Vector3d)anchor) * From((r, c) => r == c ? (r < 3 ? scaleFactor : 1) : 0) * Translation(-(Vector3d)anchor);
        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            var a = rotationAxis.Unit();
            double cs = Math.Cos(angleRadians), sn = Math.Sin(angleRadians), t = 1 - cs;
            var R = new[,]
            {
                { t * a.X * a.X + cs, t * a.X * a.Y - sn * a.Z, t * a.X * a.Z + sn * a.Y },
                { t * a.X * a.Y + sn * a.Z, t * a.Y * a.Y + cs, t * a.Y * a.Z - sn * a.X },
                { t * a.X * a.Z - sn * a.Y, t * a.Y * a.Z + sn * a.X, t * a.Z * a.Z + cs },
            };
            var rot = From((r, c) => r < 3 && c < 3 ? R[r, c] : r == c ? 1 : 0);
            return Translation((Vector3d)rotationCenter) * rot * Translation(-(Vector3d)rotationCenter);
        }
        public static Transform RotationZYX(double yaw, double pitch, double roll) =>
            Rotation(yaw, Vector3d.ZAxis, Point3d.Origin) * Rotation(pitch, Vector3d.YAxis, Point3d.Origin) * Rotation(roll, Vector3d.XAxis, Point3d.Origin);
        public static Transform Mirror(Plane mirrorPlane)
        {
            var n = mirrorPlane.ZAxis.Unit();
            var nn = new[] { n.X, n.Y, n.Z };
            double d = (Vector3d)mirrorPlane.Origin * n;
            return From((r, c) => r == 3 ? (c == 3 ? 1 : 0) : c == 3 ? 2 * d * nn[r] : (r == c ? 1 : 0) - 2 * nn[r] * nn[c]);
        }
        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            var toLocal = From((r, c) => r == 3 ? (c == 3 ? 1 : 0) : Row(plane0, r, c));
            var fromLocal = From((r, c) => r == 3 ? (c == 3 ? 1 : 0) : Row(plane1, c, r));
            return Translation((Vector3d)plane1.Origin) * fromLocal * toLocal * Translation(-(Vector3d)plane0.Origin);
        }
        private static double Row(Plane p, int axis, int comp)
        {
            if (comp == 3 || axis == 3) return 0;
            var v = axis == 0 ? p.XAxis : axis == 1 ? p.YAxis : p.ZAxis;
            return comp == 0 ? v.X : comp == 1 ? v.Y : v.Z;
        }

        public static Transform operator *(Transform a, Transform b)
        {
            double s(int r, int c) { double x = 0; for (int k = 0; k < 4; k++) x += a[r, k] * b[k, c]; return x; }
            return From(s);
        }
        public static Point3d operator *(Transform t, Point3d p)
        {
            double w = t[3, 0] * p.X + t[3, 1] * p.Y + t[3, 2] * p.Z + t[3, 3];
            if (w == 0) w = 1;
            return new Point3d(
                (t[0, 0] * p.X + t[0, 1] * p.Y + t[0, 2] * p.Z + t[0, 3]) / w,
                (t[1, 0] * p.X + t[1, 1] * p.Y + t[1, 2] * p.Z + t[1, 3]) / w,
                (t[2, 0] * p.X + t[2, 1] * p.Y + t[2, 2] * p.Z + t[2, 3]) / w);
        }
        public static Vector3d operator *(Transform t, Vector3d v) => new Vector3d(
            t[0, 0] * v.X + t[0, 1] * v.Y + t[0, 2] * v.Z,
            t[1, 0] * v.X + t[1, 1] * v.Y + t[1, 2] * v.Z,
            t[2, 0] * v.X + t[2, 1] * v.Y + t[2, 2] * v.Z);
    }

    public struct BoundingBox
    {
        internal BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
            : this(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ)) { }
        public BoundingBox(IEnumerable<Point3d> points)
        {
            this = Empty;
            foreach (var p in points) Union(p);
        }
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
        internal bool IsValid => Min.IsValid && Max.IsValid && Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => (Min + Max) / 2;
        internal Vector3d Diagonal => Max - Min;
        internal Point3d[] GetCorners()
        {
            var c = new Point3d[8];
            for (int i = 0; i < 8; i++)
                c[i] = new Point3d((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
            return c;
        }
        public void Union(Point3d point)
        {
            if (!point.IsValid) return;
            if (!IsValid) { Min = Max = point; return; }
            Min = new Point3d(Math.Min(Min.X, point.X), Math.Min(Min.Y, point.Y), Math.Min(Min.Z, point.Z));
            Max = new Point3d(Math.Max(Max.X, point.X), Math.Max(Max.Y, point.Y), Math.Max(Max.Z, point.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Union(other.Min);
            Union(other.Max);
        }
        public static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }
        public void Inflate(double amount)
        {
            if (!IsValid) return;
            var d = new Vector3d(amount, amount, amount);
            Min -= d; Max += d;
        }
        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            var corners = GetCorners();
            this = Empty;
            foreach (var c in corners) Union(xform * c);
            return true;
        }
    }

    public struct Line
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1) : this(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1)) { }
        public Line(Point3d start, Vector3d span) : this(start, start + span) { }
        public Line(Point3d start, Vector3d direction, double length) : this(start, start + direction.Unit() * length) { }
        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public double FromX { get => From.X; set => From = new Point3d(value, From.Y, From.Z); }
        public double FromY { get => From.Y; set => From = new Point3d(From.X, value, From.Z); }
        public double FromZ { get => From.Z; set => From = new Point3d(From.X, From.Y, value); }
        public double ToX { get => To.X; set => To = new Point3d(value, To.Y, To.Z); }
        public double ToY { get => To.Y; set => To = new Point3d(To.X, value, To.Z); }
        public double ToZ { get => To.Z; set => To = new Point3d(To.X, To.Y, value); }
        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        internal bool IsValid => From.IsValid && To.IsValid && From != To;
        public double Length => From.DistanceTo(To);
        internal Vector3d Direction => To - From;
        public Point3d PointAt(double t) => From + Direction * t;
        internal double ClosestParameter(Point3d testPoint)
        {
            double l2 = Direction * Direction;
            return l2 == 0 ? 0 : ((testPoint - From) * Direction) / l2;
        }
        internal Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(testPoint);
            return PointAt(limitToFiniteSegment ? Math.Max(0, Math.Min(1, t)) : t);
        }
        internal double DistanceTo(Point3d testPoint, bool limitToFiniteSegment) => ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint);
        public bool Transform(Transform xform) { From = xform * From; To = xform * To; return true; }
    }

    public struct Circle
    {
        public Circle(Point3d center, double radius) : this(new Plane(center, Vector3d.ZAxis), radius) { }
        internal Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Point3d point1, Point3d point2, Point3d point3)
        {
            // circumcentre of the triangle, in the plane of the three points
            var a = point1 - point3; var b = point2 - point3;
            var axb = Vector3d.CrossProduct(a, b);
            var c = Vector3d.CrossProduct(b * (a * a) - a * (b * b), axb) / (2 * (axb * axb));
            var center = point3 + c;
            Plane = new Plane(center, point1 - center, point2 - center);
            Radius = c.Length;
        }
        internal Plane Plane { get; set; }
        internal double Radius { get; set; }
        internal Point3d Center => Plane.Origin;
        internal Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        internal Vector3d TangentAt(double t) => Plane.XAxis * -Math.Sin(t) + Plane.YAxis * Math.Cos(t);
        internal double ClosestParameter(Point3d testPoint)
        {
            Plane.ClosestParameter(testPoint, out double u, out double v);
            double t = Math.Atan2(v, u);
            return t < 0 ? t + 2 * Math.PI : t;
        }
    }

    public struct Arc
    {
        internal Arc(Circle circle, double angleRadians) : this(circle, new Interval(0, angleRadians)) { }
        internal Arc(Circle circle, Interval angleIntervalRadians)
        {
            Plane = circle.Plane; Radius = circle.Radius;
            StartAngle = angleIntervalRadians.T0; EndAngle = angleIntervalRadians.T1;
        }
        public Arc(Plane plane, double radius, double angleRadians) : this(new Circle(plane, radius), angleRadians) { }
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            var c = new Circle(startPoint, pointOnInterior, endPoint);
            var pl = new Plane(c.Center, startPoint - c.Center, pointOnInterior - c.Center);
            var circle = new Circle(pl, c.Radius);
            if (circle.ClosestParameter(endPoint) < circle.ClosestParameter(pointOnInterior))
                circle.Plane = new Plane(c.Center, pl.XAxis, -pl.YAxis);
            this = new Arc(circle, circle.ClosestParameter(endPoint));
        }
        public Arc(Point3d pointA, Vector3d tangentA, Point3d pointB)
        {
            var chord = pointB - pointA;
            var n = Vector3d.CrossProduct(tangentA, chord);
            var toCenter = Vector3d.CrossProduct(n, tangentA).Unit();
            double r = (chord * chord) / (2 * (chord * toCenter));
            var center = pointA + toCenter * r;
            var pl = new Plane(center, pointA - center, tangentA);
            this = new Arc(new Circle(pl, Math.Abs(r)), new Circle(pl, Math.Abs(r)).ClosestParameter(pointB));
        }
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        internal double Angle => EndAngle - StartAngle;
        internal double Length => Math.Abs(Angle * Radius);
        internal Point3d Center => Plane.Origin;
        public Point3d StartPoint => PointAt(StartAngle);
        public Point3d EndPoint => PointAt(EndAngle);
        public static Arc Unset => new Arc { Plane = Plane.Unset, Radius = RhinoMath.UnsetValue };
        public bool IsValid => Plane.IsValid && Radius > 0 && Angle > 0 && Angle <= 2 * Math.PI + 1e-12;
        internal Point3d PointAt(double t) => new Circle(Plane, Radius).PointAt(t);
        public Vector3d TangentAt(double t) => new Circle(Plane, Radius).TangentAt(t);
        internal double ClosestParameter(Point3d testPoint)
        {
            double t = new Circle(Plane, Radius).ClosestParameter(testPoint);
            while (t < StartAngle) t += 2 * Math.PI;
            while (t > StartAngle + 2 * Math.PI) t -= 2 * Math.PI;
            if (t <= EndAngle) return t;
            return PointAt(StartAngle).DistanceTo(testPoint) <= PointAt(EndAngle).DistanceTo(testPoint) ? StartAngle : EndAngle;
        }
        public bool Transform(Transform xform)
        {
            var o = xform * Center;
            var x = xform * (Center + Plane.XAxis * Radius) - o;
            var y = xform * (Center + Plane.YAxis * Radius) - o;
            Plane = new Plane(o, x, y);
            Radius = x.Length;
            return true;
        }
        public BoundingBox BoundingBox()
        {
            var box = Geometry.BoundingBox.Empty;
            // RhinoCommon bounds an arc exactly. This stub instead unions 65 evenly spaced points
            // from StartAngle to EndAngle, so where an axis extreme falls between two samples, the
            // box is slightly smaller than the arc.
            for (int i = 0; i <= 64; i++) box.Union(PointAt(StartAngle + Angle * i / 64));
            return box;
        }
    }
}
