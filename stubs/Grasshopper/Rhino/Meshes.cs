// Stand-in for RhinoCommon's meshes (Rhino.Geometry.Mesh and its lists), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public class MeshingParameters
    {
        public MeshingParameters(double density, double minimumEdgeLength) { Density = density; MinimumEdgeLength = minimumEdgeLength; }
        // stored only: faces are meshed by their outlines
        internal double Density { get; }
        internal double MinimumEdgeLength { get; }
    }

    public class Mesh : GeometryBase
    {
        internal List<Point3f> V = new List<Point3f>();
        internal List<int[]> F = new List<int[]>(); // 3 or 4 vertex indices each
        internal List<Vector3d> VN = new List<Vector3d>(), FN = new List<Vector3d>();

        public Mesh() { }

        public MeshVertexList Vertices => new MeshVertexList(this);
        public MeshFaceList Faces => new MeshFaceList(this);
        public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
        public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);

        internal override GeometryBase Copy() => DuplicateMesh();
        internal override IEnumerable<Point3d> SamplePoints() => V.Select(p => (Point3d)p);
        internal override IEnumerable<double> Signature() => V.SelectMany(p => new double[] { p.X, p.Y, p.Z }).Concat(F.SelectMany(f => f.Select(i => (double)i)));

        public Mesh DuplicateMesh() => new Mesh { V = new List<Point3f>(V), F = F.Select(f => (int[])f.Clone()).ToList(), VN = new List<Vector3d>(VN), FN = new List<Vector3d>(FN) };

        public override bool Transform(Transform xform)
        {
            V = V.Select(p => (Point3f)(xform * (Point3d)p)).ToList();
            VN = VN.Select(n => (xform * n).Unit()).ToList();
            FN = FN.Select(n => (xform * n).Unit()).ToList();
            return true;
        }

        internal Vector3d FaceNormal(int[] f)
        {
            Point3d a = V[f[0]], b = V[f[1]], c = V[f[2]], d = V[f[f.Length - 1]];
            return Vector3d.CrossProduct(c - a, d == c ? c - b : d - b).Unit();
        }

        internal IEnumerable<int[]> Triangles() => F.SelectMany(f => f.Length == 3 ? new[] { f } : new[] { new[] { f[0], f[1], f[2] }, new[] { f[0], f[2], f[3] } });

        public bool Compact()
        {
            var used = F.SelectMany(f => f).Distinct().OrderBy(i => i).ToList();
            var map = used.Select((old, i) => (old, i)).ToDictionary(p => p.old, p => p.i);
            V = used.Select(i => V[i]).ToList();
            F = F.Select(f => f.Select(i => map[i]).ToArray()).ToList();
            VN.Clear(); FN.Clear();
            return true;
        }

        public void RebuildNormals()
        {
            FaceNormals.ComputeFaceNormals();
            Normals.ComputeNormals();
        }

        public void Append(Mesh other)
        {
            int offset = V.Count;
            V.AddRange(other.V);
            F.AddRange(other.F.Select(f => f.Select(i => i + offset).ToArray()));
            VN.Clear(); FN.Clear();
        }

        private static IEnumerable<(int, int)> Edges(int[] f) => f.Select((v, i) => (v, f[(i + 1) % f.Length]));

        // Orients the faces consistently, neighbour by neighbour; returns the number of faces flipped.
        public int UnifyNormals()
        {
            var byEdge = new Dictionary<(int, int), List<int>>();
            for (int i = 0; i < F.Count; i++)
                foreach (var (a, b) in Edges(F[i]))
                {
                    var key = (Math.Min(a, b), Math.Max(a, b));
                    if (!byEdge.TryGetValue(key, out var l)) byEdge[key] = l = new List<int>();
                    l.Add(i);
                }
            var done = new bool[F.Count]; int flipped = 0;
            for (int s = 0; s < F.Count; s++)
            {
                if (done[s]) continue;
                done[s] = true;
                var queue = new Queue<int>(new[] { s });
                while (queue.Count > 0)
                {
                    int i = queue.Dequeue();
                    foreach (var (a, b) in Edges(F[i]))
                        foreach (int j in byEdge[(Math.Min(a, b), Math.Max(a, b))].Where(j => !done[j]))
                        {
                            if (Edges(F[j]).Contains((a, b))) { Array.Reverse(F[j]); flipped++; }
                            done[j] = true;
                            queue.Enqueue(j);
                        }
                }
            }
            if (flipped > 0) { VN.Clear(); FN.Clear(); }
            return flipped;
        }

        // Gives faces meeting at an angle above the tolerance their own vertices.
        public void Unweld(double angleToleranceRadians, bool modifyNormals)
        {
            var normals = F.Select(FaceNormal).ToList();
            int count = V.Count;
            for (int v = 0; v < count; v++)
            {
                var groups = new List<(Vector3d N, int Index)>();
                for (int i = 0; i < F.Count; i++)
                    for (int k = 0; k < F[i].Length; k++)
                    {
                        if (F[i][k] != v) continue;
                        var g = groups.FirstOrDefault(q => Vector3d.VectorAngle(q.N, normals[i]) <= angleToleranceRadians);
                        if (g.N == default(Vector3d))
                        {
                            g = (normals[i], groups.Count == 0 ? v : V.Count);
                            if (groups.Count > 0) V.Add(V[v]);
                            groups.Add(g);
                        }
                        F[i][k] = g.Index;
                    }
            }
            if (modifyNormals) RebuildNormals();
        }

        // Closes each loop of boundary edges with a patch.
        public bool FillHoles()
        {
            var directed = F.SelectMany(Edges).ToList();
            var count = directed.GroupBy(e => (Math.Min(e.Item1, e.Item2), Math.Max(e.Item1, e.Item2))).ToDictionary(g => g.Key, g => g.Count());
            var next = new Dictionary<int, int>();
            foreach (var (a, b) in directed.Where(e => count[(Math.Min(e.Item1, e.Item2), Math.Max(e.Item1, e.Item2))] == 1)) next[a] = b;
            while (next.Count > 0)
            {
                var loop = new List<int> { next.Keys.First() };
                while (next.TryGetValue(loop[loop.Count - 1], out int b) && b != loop[0] && !loop.Contains(b)) loop.Add(b);
                foreach (int i in loop) next.Remove(i);
                if (loop.Count < 3) continue;
                loop.Reverse();
                var pts = loop.Select(i => (Point3d)V[i]).ToList();
                foreach (var t in Region.Triangulate(new List<List<Point3d>> { Region.Project(pts, NewellPlane(pts)) }))
                    F.Add(t.Select(i => loop[i]).ToArray());
            }
            VN.Clear(); FN.Clear();
            return true;
        }

        internal static Plane NewellPlane(List<Point3d> pts)
        {
            var n = Vector3d.Zero;
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d p = pts[i], q = pts[(i + 1) % pts.Count];
                n += new Vector3d((p.Y - q.Y) * (p.Z + q.Z), (p.Z - q.Z) * (p.X + q.X), (p.X - q.X) * (p.Y + q.Y));
            }
            return new Plane(pts[0], n);
        }

        // Cuts the mesh with the plane; the part on the side the normal points to comes first.
        public Mesh[] Split(Plane plane)
        {
            var parts = new List<Mesh>();
            foreach (int side in new[] { 1, -1 })
            {
                var m = new Mesh();
                var map = new Dictionary<(int, int), int>();
                int Vert(int a, int b, Point3d p)
                {
                    var key = (Math.Min(a, b), Math.Max(a, b));
                    if (!map.TryGetValue(key, out int i)) { map[key] = i = m.V.Count; m.V.Add((Point3f)p); }
                    return i;
                }
                foreach (var f in F)
                {
                    var poly = new List<int>();
                    for (int k = 0; k < f.Length; k++)
                    {
                        int a = f[k], b = f[(k + 1) % f.Length];
                        double da = side * plane.DistanceTo(V[a]), db = side * plane.DistanceTo(V[b]);
                        if (da >= 0) poly.Add(Vert(a, a, V[a]));
                        if ((da > 0 && db < 0) || (da < 0 && db > 0))
                            poly.Add(Vert(a, b, (Point3d)V[a] + ((Point3d)V[b] - V[a]) * (da / (da - db))));
                    }
                    for (int k = 1; k + 1 < poly.Count; k++) m.F.Add(new[] { poly[0], poly[k], poly[k + 1] });
                }
                if (m.F.Count > 0) { m.Compact(); parts.Add(m); }
            }
            return parts.ToArray();
        }

        internal Point3d ClosestPoint(Point3d p)
        {
            Point3d best = Point3d.Unset; double bestD = double.MaxValue;
            foreach (var t in Triangles())
            {
                Point3d a = V[t[0]], b = V[t[1]], c = V[t[2]];
                var pl = new Plane(a, b, c);
                var q = pl.ClosestPoint(p);
                var uv = Region.Project(new List<Point3d> { q, a, b, c }, pl);
                if (!(pl.IsValid && Region.Inside(uv[0], uv.Skip(1).ToList())))
                    q = new[] { new Line(a, b), new Line(b, c), new Line(c, a) }.Select(l => l.ClosestPoint(p, true)).OrderBy(x => x.DistanceTo(p)).First();
                if (q.DistanceTo(p) < bestD) { bestD = q.DistanceTo(p); best = q; }
            }
            return best;
        }

        internal (double Area, Vector3d Moment) AreaMoment()
        {
            double area = 0; var m = Vector3d.Zero;
            foreach (var t in Triangles())
            {
                Point3d a = V[t[0]], b = V[t[1]], c = V[t[2]];
                double ar = Vector3d.CrossProduct(b - a, c - a).Length / 2;
                area += ar; m += (Vector3d)((a + b + c) / 3) * ar;
            }
            return (area, m);
        }

        /// <summary>
        /// The meshing parameters are ignored here, where RhinoCommon uses them to set the mesh
        /// density; each face of the brep is turned into its own mesh by its ToMesh.
        /// </summary>
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) =>
            brep.FaceList.Select(f => f.ToMesh()).ToArray();

        /// <summary>
        /// Only the outer boundary and the inner boundary curves are used here. Their loops, with a
        /// repeated closing point dropped, are triangulated flat in the Newell plane of the outer
        /// boundary. The angle tolerance, pullback surface, inner both-side curves, inner points,
        /// trimback and divisions are all ignored, where RhinoCommon uses them to shape and refine
        /// the patch.
        /// </summary>
        public static Mesh CreatePatch(Polyline outerBoundary, double angleToleranceRadians, Surface pullbackSurface,
            IEnumerable<Curve> innerBoundaryCurves, IEnumerable<Curve> innerBothSideCurves, IEnumerable<Point3d> innerPoints,
            bool trimback, int divisions)
        {
            List<Point3d> Open(List<Point3d> p) => p.Count > 1 && p[0].DistanceTo(p[p.Count - 1]) <= Curve.Tol0 ? p.Take(p.Count - 1).ToList() : p;
            var loops = new List<List<Point3d>> { Open(outerBoundary.ToList()) };
            loops.AddRange((innerBoundaryCurves ?? Enumerable.Empty<Curve>()).Select(c => Open(c.Polygon())));
            var plane = NewellPlane(loops[0]);
            var mesh = new Mesh();
            foreach (var p in loops.SelectMany(l => l)) mesh.V.Add((Point3f)p);
            foreach (var t in Region.Triangulate(loops.Select(l => Region.Project(l, plane)).ToList())) mesh.F.Add(t);
            return mesh;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList
    {
        private readonly Mesh mesh;
        internal MeshVertexList(Mesh mesh) { this.mesh = mesh; }
        public int Count => mesh.V.Count;
        public Point3f this[int index] { get => mesh.V[index]; set => mesh.V[index] = value; }
        public int Add(Point3d vertex) { mesh.V.Add((Point3f)vertex); return mesh.V.Count - 1; }
        public Point3d[] ToPoint3dArray() => mesh.V.Select(p => (Point3d)p).ToArray();
    }

    public class MeshFaceList
    {
        private readonly Mesh mesh;
        internal MeshFaceList(Mesh mesh) { this.mesh = mesh; }
        public int Count => mesh.F.Count;
        public int AddFace(int vertex1, int vertex2, int vertex3) { mesh.F.Add(new[] { vertex1, vertex2, vertex3 }); return mesh.F.Count - 1; }
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) { mesh.F.Add(new[] { vertex1, vertex2, vertex3, vertex4 }); return mesh.F.Count - 1; }
    }

    public class MeshFaceNormalList
    {
        private readonly Mesh mesh;
        internal MeshFaceNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeFaceNormals()
        {
            mesh.FN = mesh.F.Select(mesh.FaceNormal).ToList();
            return true;
        }
    }

    public class MeshVertexNormalList
    {
        private readonly Mesh mesh;
        internal MeshVertexNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeNormals()
        {
            var sum = mesh.V.Select(_ => Vector3d.Zero).ToList();
            foreach (var f in mesh.F)
            {
                var n = mesh.FaceNormal(f);
                foreach (int i in f) sum[i] += n;
            }
            mesh.VN = sum.Select(n => n.Unit()).ToList();
            return true;
        }
    }
}
