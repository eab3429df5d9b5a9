// Stand-in for ConSteel's maths types (ConSteel.MathObjects), written from TeldaVel's callers.
using System;

namespace ConSteel.MathObjects
{
    public struct Vector3D : IEquatable<Vector3D>
    {
        public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Vector3D globalO => new Vector3D(0, 0, 0);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public Vector3D UnitVector { get { var l = Length; return l == 0 ? this : this / l; } }
        public double DotProduct(Vector3D v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3D CrossProduct(Vector3D v) => new Vector3D(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        // signed angle from this to other, turning about axis (right-hand rule)
        public double GetAbsoluteAngleRad(Vector3D other, Vector3D axis, double tolerance)
        {
            var a = UnitVector; var b = other.UnitVector;
            var sin = a.CrossProduct(b).DotProduct(axis.UnitVector);
            var cos = a.DotProduct(b);
            return Math.Abs(sin) <= tolerance && cos > 0 ? 0 : Math.Atan2(sin, cos);
        }
        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D operator *(double d, Vector3D a) => new Vector3D(d * a.X, d * a.Y, d * a.Z);
        public static Vector3D operator *(Vector3D a, double d) => d * a;
        public static Vector3D operator /(Vector3D a, double d) => new Vector3D(a.X / d, a.Y / d, a.Z / d);
        public static bool operator ==(Vector3D a, Vector3D b) => a.Equals(b);
        public static bool operator !=(Vector3D a, Vector3D b) => !a.Equals(b);
        public bool Equals(Vector3D o) => X == o.X && Y == o.Y && Z == o.Z;
        public override bool Equals(object o) => o is Vector3D v && Equals(v);
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public struct Point3D : IEquatable<Point3D>
    {
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Point3D GlobalOrigo => new Point3D(0, 0, 0);
        internal double DistanceTo(Point3D p) => (p - this).Length;
        public static bool IsCollinear(Point3D a, Point3D b, Point3D c, double tolerance) =>
            (b - a).CrossProduct(c - a).Length <= tolerance * Math.Max(1.0, Math.Max((b - a).Length, (c - a).Length));
        public static Point3D operator +(Point3D p, Vector3D v) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3D operator -(Point3D p, Vector3D v) => new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public bool Equals(Point3D o) => X == o.X && Y == o.Y && Z == o.Z;
        public override bool Equals(object o) => o is Point3D p && Equals(p);
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public struct Line3D
    {
        public Line3D(Point3D a, Point3D b) { A = a; B = b; }
        public Point3D A { get; set; }
        public Point3D B { get; set; }
    }

    public struct Plane
    {
        public Plane(Point3D o, Vector3D x, Vector3D y)
        {
            O = o;
            X = x.UnitVector;
            Z = x.CrossProduct(y).UnitVector;
            Y = Z.CrossProduct(X);
        }
        public Point3D O { get; set; }
        public Vector3D X { get; set; }
        public Vector3D Y { get; set; }
        public Vector3D Z { get; set; }
        // this plane turned by angle (radians) about axis through its origin
        public Plane Rotate(Vector3D axis, double angle)
        {
            var k = axis.UnitVector;
            Vector3D R(Vector3D v) => Math.Cos(angle) * v + Math.Sin(angle) * k.CrossProduct(v) + (1 - Math.Cos(angle)) * k.DotProduct(v) * k;
            return new Plane(O, R(X), R(Y));
        }
        public static Plane operator *(Plane p, Transform t) => new Plane(t.Apply(p.O), t.Apply(p.X), t.Apply(p.Y));
        public static Plane GlobalXY => new Plane(Point3D.GlobalOrigo, new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));
    }
}

namespace ConSteel.MathObjects
{
    public static class MathUtil
    {
        public static bool EqualsWithTolerance(double a, double b, double tolerance) => Math.Abs(a - b) <= tolerance;
        public static bool EqualsWithTolerance(Vector3D a, Vector3D b, double tolerance) => (a - b).Length <= tolerance;
        public static double DegToRad(double deg) => deg * Math.PI / 180;
        public static double RadToDeg(double rad) => rad * 180 / Math.PI;
    }

    public static class CSMathUtil
    {
        // angle into [0, 2π)
        public static double NormaliseAngleRad(this double angle)
        {
            var a = angle % (2 * Math.PI);
            return a < 0 ? a + 2 * Math.PI : a;
        }
    }

    // a rotation about an axis through the global origin
    public class Transform
    {
        Vector3D axis;
        double angle;
        public static Transform CreateRotationTransform(Vector3D axis, double angle) => new Transform { axis = axis.UnitVector, angle = angle };
        internal Vector3D Apply(Vector3D v) => Math.Cos(angle) * v + Math.Sin(angle) * axis.CrossProduct(v) + (1 - Math.Cos(angle)) * axis.DotProduct(v) * axis;
        internal Point3D Apply(Point3D p) => Point3D.GlobalOrigo + Apply(p - Point3D.GlobalOrigo);
    }

    public struct Stress
    {
        double n_mm2;
        public static Stress From_N_mm2(double value) => new Stress { n_mm2 = value };
        public override string ToString() => $"{n_mm2} N/mm2";
    }
}
