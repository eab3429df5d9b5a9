// Stand-in for ConSteel's geometry objects (ConSteel.ModelObjects.Geometry): nodes, lines, arcs, polygons and edge evaluation, written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;

namespace ConSteel.ModelObjects.Geometry
{
    public enum POLYGON_type { POLYGON_type_outline, POLYGON_type_hole }

    public interface IEdge : IModelObject, ILayered, ILocalCoordinateSystem
    {
        Node StartNode { get; }
        Node EndNode { get; }
        Plane StartCrossSectionPlane { get; }
        Plane EndCrossSectionPlane { get; }
        bool EvaluateEdgeAtParameter(ref Point3D point, double parameter);
        bool GetCrossSectionPlaneAtPoint(ref Plane plane, Point3D point);
        bool IsPointOnEdge(Point3D point, double tolerance);
    }

    public class Node : ModelObjectWithLayer
    {
        public Node() { }
        public Node(Point3D value) { Value = value; }
        public Point3D Value { get; set; }
        public double X { get => Value.X; set => Value = new Point3D(value, Value.Y, Value.Z); }
        public double Y { get => Value.Y; set => Value = new Point3D(Value.X, value, Value.Z); }
        public double Z { get => Value.Z; set => Value = new Point3D(Value.X, Value.Y, value); }
    }

    public class CoordinateSystem : ModelObject { }

    // Shared edge maths: parameter t in [0, 1]; the cross-section plane at a point is the local system
    // (X along the edge, Y horizontal, Z = X x Y).
    public abstract class EdgeBase : ModelObjectWithLayer, IEdge
    {
        Plane? localCoordinateSystem;
        public abstract Node StartNode { get; set; }
        public abstract Node EndNode { get; set; }
        public Node StartCSPoint { get => StartNode; set => StartNode = value; }
        public Node EndCSPoint { get => EndNode; set => EndNode = value; }
        public Plane StartCrossSectionPlane => PlaneAt(0);
        public Plane EndCrossSectionPlane => PlaneAt(1);
        public Plane? LocalCoordinateSystem { get => localCoordinateSystem ?? PlaneAt(0); set => localCoordinateSystem = value; }

        internal abstract Point3D PointAt(double t);
        internal abstract Vector3D TangentAt(double t);
        internal abstract double ClosestParameter(Point3D p);

        internal Plane PlaneAt(double t)
        {
            var x = TangentAt(t);
            var y = new Vector3D(0, 0, 1).CrossProduct(x);
            if (y.Length < 1e-9) y = new Vector3D(0, 1, 0);
            return new Plane(PointAt(t), x, y);
        }

        public bool EvaluateEdgeAtParameter(ref Point3D point, double parameter)
        {
            if (parameter < -1e-9 || parameter > 1 + 1e-9) return false;
            point = PointAt(parameter);
            return true;
        }

        public bool IsPointOnEdge(Point3D point, double tolerance) => PointAt(ClosestParameter(point)).DistanceTo(point) <= tolerance;

        public bool GetCrossSectionPlaneAtPoint(ref Plane plane, Point3D point)
        {
            var t = ClosestParameter(point);
            if (PointAt(t).DistanceTo(point) > 1e-3 * Math.Max(1, PointAt(0).DistanceTo(PointAt(1)))) return false;
            plane = PlaneAt(t);
            return true;
        }

        public override bool IsValid() => StartNode != null && EndNode != null && PointAt(0).DistanceTo(PointAt(1)) + (this is Arc a ? a.Radius : 0) > 1e-9;
    }

    public class Line : EdgeBase
    {
        public Line(Point3D start, Point3D end) { StartNode = new Node(start); EndNode = new Node(end); }
        public Line(Point3D start, Point3D end, Guid ownerGuid) : this(start, end) => SetOwnerGuid(ownerGuid);

        public override Node StartNode { get => GetRef<Node>(nameof(StartNode)); set => SetRef(nameof(StartNode), value); }
        public override Node EndNode { get => GetRef<Node>(nameof(EndNode)); set => SetRef(nameof(EndNode), value); }
        public Vector3D LineVector => EndNode.Value - StartNode.Value;
        public double Length => LineVector.Length;

        public bool IsParalell(Vector3D vector, double tolerance = 1e-6) =>
            LineVector.UnitVector.CrossProduct(vector.UnitVector).Length <= tolerance;

        internal override Point3D PointAt(double t) => StartNode.Value + t * LineVector;
        internal override Vector3D TangentAt(double t) => LineVector.UnitVector;
        internal override double ClosestParameter(Point3D p)
        {
            var v = LineVector;
            var l2 = v.DotProduct(v);
            return l2 == 0 ? 0 : Math.Max(0, Math.Min(1, (p - StartNode.Value).DotProduct(v) / l2));
        }
    }

    public class Arc : EdgeBase
    {
        readonly Node startNode = new Node(), endNode = new Node(), origoNode = new Node();

        public Arc(double radius, double startAngleRad, double endAngleRad, Plane plane, bool clockwise)
        {
            Radius = radius; StartAngleRad = startAngleRad; EndAngleRad = endAngleRad; Plane = plane; Clockwise = clockwise;
            SetRef(nameof(StartNode), startNode); SetRef(nameof(EndNode), endNode); SetRef(nameof(OrigoNode), origoNode);
        }
        public Arc(double radius, double startAngleRad, double endAngleRad, Plane plane, Guid ownerGuid, bool clockwise = false)
            : this(radius, startAngleRad, endAngleRad, plane, clockwise) => SetOwnerGuid(ownerGuid);

        public double Radius { get; set; }
        public double StartAngleRad { get; set; }
        public double EndAngleRad { get; set; }
        public Plane Plane { get; set; }
        public bool Clockwise { get; set; }

        // swept angle, in (0, 2π], in the arc's direction of travel
        public double AngleRadian
        {
            get
            {
                var a = (Clockwise ? StartAngleRad - EndAngleRad : EndAngleRad - StartAngleRad) % (2 * Math.PI);
                return a <= 1e-12 ? a + 2 * Math.PI : a;
            }
        }
        public double AngleDeg => AngleRadian * 180 / Math.PI;
        public bool IsCircle => Math.Abs(AngleRadian - 2 * Math.PI) < 1e-9;

        public override Node StartNode { get { startNode.Value = PointAt(0); return startNode; } set => startNode.Value = value.Value; }
        public override Node EndNode { get { endNode.Value = PointAt(1); return endNode; } set => endNode.Value = value.Value; }
        public Node OrigoNode { get { origoNode.Value = Plane.O; return origoNode; } }

        public Point3D GetMiddlePointOnArc() => PointAt(0.5);

        double AngleAt(double t) => StartAngleRad + (Clockwise ? -1 : 1) * t * AngleRadian;
        internal override Point3D PointAt(double t)
        {
            var a = AngleAt(t);
            return Plane.O + Radius * Math.Cos(a) * Plane.X + Radius * Math.Sin(a) * Plane.Y;
        }
        internal override Vector3D TangentAt(double t)
        {
            var a = AngleAt(t);
            return (Clockwise ? -1 : 1) * (-Math.Sin(a) * Plane.X + Math.Cos(a) * Plane.Y);
        }
        internal override double ClosestParameter(Point3D p)
        {
            var v = p - Plane.O;
            var a = Math.Atan2(v.DotProduct(Plane.Y), v.DotProduct(Plane.X));
            var d = ((Clockwise ? StartAngleRad - a : a - StartAngleRad) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            if (d <= AngleRadian) return d / AngleRadian;
            return PointAt(0).DistanceTo(p) <= PointAt(1).DistanceTo(p) ? 0 : 1;
        }
    }

    public class Polygon : ModelObjectWithLayer, ILocalCoordinateSystem
    {
        List<IEdge> edges = new List<IEdge>();
        List<Polygon> holes = new List<Polygon>();
        Plane? localCoordinateSystem;

        public Polygon(List<IEdge> edges, Guid ownerGuid, POLYGON_type type = POLYGON_type.POLYGON_type_outline)
        {
            Type = type;
            SetEdges(edges);
            SetHoles(new List<Polygon>());
            SetOwnerGuid(ownerGuid);
        }
        public Polygon(List<IEdge> edges, List<Polygon> holes, Guid ownerGuid) : this(edges, ownerGuid) { SetHoles(holes); SetOwnerGuid(ownerGuid); }

        internal POLYGON_type Type { get; }
        public List<IEdge> Edges { get => edges; set => SetEdges(value); }
        public List<Polygon> Holes { get => holes; set => SetHoles(value); }

        // Plane of the outline: origin at the first vertex, X along the first edge, Z by the outline's winding (Newell).
        public Plane? LocalCoordinateSystem
        {
            get
            {
                if (localCoordinateSystem != null || edges.Count == 0) return localCoordinateSystem;
                var pts = Vertices().ToList();
                var n = new Vector3D();
                for (int i = 0; i < pts.Count; i++)
                {
                    var a = pts[i] - pts[0]; var b = pts[(i + 1) % pts.Count] - pts[0];
                    n = n + a.CrossProduct(b);
                }
                var x = edges[0].EndNode.Value - edges[0].StartNode.Value;
                return n.Length < 1e-12 ? (Plane?)null : new Plane(pts[0], x, n.UnitVector.CrossProduct(x));
            }
            set => localCoordinateSystem = value;
        }

        internal IEnumerable<Point3D> Vertices()
        {
            foreach (var e in edges.OfType<EdgeBase>())
                for (int i = 0; i < (e is Arc ? 64 : 1); i++) yield return e.PointAt(i / (e is Arc ? 64.0 : 1.0));
        }

        public void SetEdges(List<IEdge> edges)
        {
            this.edges = edges ?? new List<IEdge>();
            SetRefs(nameof(Edges), () => this.edges);
        }

        public void SetHoles(List<Polygon> holes)
        {
            this.holes = holes ?? new List<Polygon>();
            SetRefs(nameof(Holes), () => this.holes);
        }

        // valid when the edges form one closed chain
        public override bool IsValid()
        {
            if (edges.Count == 0) return false;
            for (int i = 0; i < edges.Count; i++)
                if (edges[i].EndNode.Value.DistanceTo(edges[(i + 1) % edges.Count].StartNode.Value) > 1e-3) return false;
            return holes.All(h => h.IsValid());
        }
    }
}
