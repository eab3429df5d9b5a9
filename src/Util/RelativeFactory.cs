/*
 * Places mesh vertices by walking a cursor, LastPoint, which starts at the origin: each
 * offset-based vertex is placed relative to the cursor and becomes the new cursor, while jumps
 * move the cursor without adding a vertex.
 */
using ConSteel.ModelObjects.Geometry;
using Rhino.Geometry;

namespace TeldaVel.Util
{
    public class RelativeFactory
    {
        public Mesh Mesh { get; private set; }

        public Point3d LastPoint { get; set; }

        public RelativeFactory(Mesh mesh)
        {
            Mesh = mesh;
            LastPoint = Point3d.Origin;
        }
        public int AddMeshVert(double x, double y, double z)
        {
            // From the origin, AddMeshVert(1, 0, 0) then AddMeshVert(0, 2, 0) adds (1,0,0) and
            // (1,2,0); the returned value is the new vertex's index.
            Point3d newPoint = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
            LastPoint = newPoint;
            return Mesh.Vertices.Add(newPoint);
        }
        public int AddMeshVert(Point3d point)
        {
            // An absolute point also resets the cursor, so later offsets start from it.
            LastPoint = point;
            return Mesh.Vertices.Add(point);
        }
        public Point3d GetRelativePointWithoutStepping(double x, double y, double z)
        {
            return new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
        }
        public int AddMeshVert(double x, double y)
        {
            // The two-argument forms keep the cursor's current Z.
            return AddMeshVert(x, y, 0);
        }
        public void AddJump(double x, double y, double z)
        {
            LastPoint = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + z);
        }
        public void AddJump(double x, double y)
        {
            LastPoint = new Point3d(LastPoint.X + x, LastPoint.Y + y, LastPoint.Z + 0);
        }
    }
}
