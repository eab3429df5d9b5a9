/*
 * Extension methods that convert points, vectors, lines and planes between Rhino geometry and
 * ConSteel math types by copying X, Y and Z. Overloads that share a name are told apart by the
 * type of the receiver. The line and plane conversions are built from the point and vector
 * conversions.
 */
using Rhino.Geometry;

namespace TeldaVel.Util
{
    public static class Adapter
    {
        /// <summary>
        /// Reads a ConSteel vector as a Rhino position with the same coordinates.
        /// </summary>
        public static Point3d Vector3dToPoint3d(this ConSteel.MathObjects.Vector3D vector3d)
        {
            return new Point3d(vector3d.X, vector3d.Y, vector3d.Z);
        }

        public static Point3d Point3dToPoint3d(this ConSteel.MathObjects.Point3D  point3d)
        {
            return new Point3d(point3d.X, point3d.Y, point3d.Z);
        }
        
        public static ConSteel.MathObjects.Point3D  Point3dToPoint3d(this Point3d point3d)
        {
            return new ConSteel.MathObjects.Point3D (point3d.X, point3d.Y, point3d.Z);
        }

        /// <summary>
        /// Treats a Rhino point as a position vector from the origin.
        /// </summary>
        public static ConSteel.MathObjects.Vector3D Point3dToVector3d(this Point3d point3d)
        {
            return new ConSteel.MathObjects.Vector3D(point3d.X, point3d.Y, point3d.Z);
        }

        public static ConSteel.MathObjects.Vector3D Vector3dToVector3d(this Vector3d point3d)
        {
            return new ConSteel.MathObjects.Vector3D(point3d.X, point3d.Y, point3d.Z);
        }
        
        public static Vector3d Vector3dToVector3d(this ConSteel.MathObjects.Vector3D point3d)
        {
            return new Vector3d(point3d.X, point3d.Y, point3d.Z);
        }

        public static Line LineToLine(this ConSteel.MathObjects.Line3D line)
        {
            return new Line(Point3dToPoint3d(line.A), Point3dToPoint3d(line.B));
        }
        
        public static ConSteel.MathObjects.Line3D LineToLine(this Line line)
        {
            return new ConSteel.MathObjects.Line3D(Point3dToPoint3d(line.From), Point3dToPoint3d(line.To));
        }

        /// <summary>
        /// Only the origin and the X and Y axes are passed; each plane type derives its normal from
        /// those two axes.
        /// </summary>
        public static ConSteel.MathObjects.Plane PlaneToPlane(this Plane p)
        {
            return new ConSteel.MathObjects.Plane(Point3dToPoint3d(p.Origin), Vector3dToVector3d(p.XAxis), Vector3dToVector3d(p.YAxis));
        }

        public static Plane PlaneToPlane(this ConSteel.MathObjects.Plane p)
        {
            return new Plane(Point3dToPoint3d(p.O), Vector3dToVector3d(p.X), Vector3dToVector3d(p.Y));
        }
    }
}
