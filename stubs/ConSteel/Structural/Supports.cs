// Stand-in for ConSteel's supports, releases and links (ConSteel.ModelObjects.Structural), written from TeldaVel's callers.
using System;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;

namespace ConSteel.ModelObjects.Structural
{
    // Stiffness per direction: 0 free, positive semi-rigid, +infinity fixed (X_type then reads the kind's FixedType(), else null).
    public abstract class StiffnessSet : ModelObject
    {
        protected StiffnessSet(string name, double x, double y, double z, double xx, double yy, double zz, double w)
        {
            Name = name; X = x; Y = y; Z = z; XX = xx; YY = yy; ZZ = zz; W = w;
        }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double XX { get; set; }
        public double YY { get; set; }
        public double ZZ { get; set; }
        public double W { get; set; }
        private protected abstract eReleaseType FixedType();
        eReleaseType? TypeOf(double k) => double.IsPositiveInfinity(k) ? FixedType() : (eReleaseType?)null;
        public eReleaseType? X_type => TypeOf(X);
        public eReleaseType? Y_type => TypeOf(Y);
        public eReleaseType? Z_type => TypeOf(Z);
        public eReleaseType? XX_type => TypeOf(XX);
        public eReleaseType? YY_type => TypeOf(YY);
        public eReleaseType? ZZ_type => TypeOf(ZZ);
        public eReleaseType? W_type => TypeOf(W);
        public override bool IsValid() => X >= 0 && Y >= 0 && Z >= 0 && XX >= 0 && YY >= 0 && ZZ >= 0 && W >= 0;
    }

    // a fixed direction's X_type reads RELEASE_RIGID
    public class Support : StiffnessSet
    {
        public Support(string name, eSupportType supportType, double x, double y, double z, double xx, double yy, double zz, double w)
            : base(name, x, y, z, xx, yy, zz, w) { SupportType = supportType; }
        public eSupportType SupportType { get; set; }
        private protected override eReleaseType FixedType() => eReleaseType.RELEASE_RIGID;
    }

    // a fixed direction's X_type reads Fix
    public class Release : StiffnessSet
    {
        public Release(string name, double x, double y, double z, double xx, double yy, double zz, double w)
            : base(name, x, y, z, xx, yy, zz, w) { }
        private protected override eReleaseType FixedType() => eReleaseType.Fix;

        // continuous connection: every direction fixed
        public static Release GetDefault()
        {
            var inf = double.PositiveInfinity;
            return new Release("Continuous", inf, inf, inf, inf, inf, inf, inf);
        }
    }

    // what a support on a member's point or edge has in common (after their own properties, which keeps the reflected order)
    public abstract class MemberSupport : ModelObject, ILocalCoordinateSystem
    {
        public Support Support { get => GetRef<Support>(nameof(Support)); set => SetRef(nameof(Support), value); }
        public Plane CoordinateSystem { get; set; }
        public Plane? LocalCoordinateSystem { get => CoordinateSystem; set => CoordinateSystem = value ?? Plane.GlobalXY; }
        public eEccType EccType { get; set; }
        public double EccY { get; set; }
        public double EccZ { get; set; }
        public eDirectionType DirectionType { get; set; }
    }

    public class SupportPoint : MemberSupport
    {
        public SupportPoint(string name, IStructuralObject structuralObject, IEdge edge, Point3D point, Support support, Plane coordinateSystem,
            eEccType eccType, double eccY, double eccZ, eDirectionType directionType, Guid ownerGuid)
        {
            var node = new Node(point);
            node.SetOwnerGuid(ownerGuid, false);
            Name = name; StructuralObject = structuralObject; Edge = edge; CSPoint = node; Support = support; CoordinateSystem = coordinateSystem;
            EccType = eccType; EccY = eccY; EccZ = eccZ; DirectionType = directionType;
        }

        public IStructuralObject StructuralObject { get => GetRef<IStructuralObject>(nameof(StructuralObject)); set => SetRef(nameof(StructuralObject), value); }
        public IEdge Edge { get => GetRef<IEdge>(nameof(Edge)); set => SetRef(nameof(Edge), value); }
        public Node CSPoint { get => GetRef<Node>(nameof(CSPoint)); set => SetRef(nameof(CSPoint), value); }
        public Point3D Point => CSPoint?.Value ?? default;

        public override bool IsValid() => StructuralObject != null && CSPoint != null && Support != null;
    }

    public class SupportEdge : MemberSupport
    {
        public SupportEdge(string name, IStructuralObject structuralObject, IEdge edge, Support support, Plane coordinateSystem,
            eEccType eccType, double eccY, double eccZ, eDirectionType directionType, Guid ownerGuid)
        {
            Name = name; StructuralObject = structuralObject; Edge = edge; Support = support; CoordinateSystem = coordinateSystem;
            EccType = eccType; EccY = eccY; EccZ = eccZ; DirectionType = directionType;
            if (edge is ModelObject e && e.OwnerGuid == Guid.Empty) e.SetOwnerGuid(ownerGuid, false);
        }

        public IStructuralObject StructuralObject { get => GetRef<IStructuralObject>(nameof(StructuralObject)); set => SetRef(nameof(StructuralObject), value); }
        public IEdge Edge { get => GetRef<IEdge>(nameof(Edge)); set => SetRef(nameof(Edge), value); }

        public override bool IsValid() => StructuralObject != null && Edge != null && Support != null;
    }

    public class SupportPlate : ModelObject, ILocalCoordinateSystem
    {
        public SupportPlate(Support support, Plate plate, Polygon polygon, Plane plane, eDirectionType directionType, string name)
        {
            Support = support; Plate = plate; Polygon = polygon; Plane = plane; DirectionType = directionType; Name = name;
        }

        public Support Support { get => GetRef<Support>(nameof(Support)); set => SetRef(nameof(Support), value); }
        public Plate Plate { get => GetRef<Plate>(nameof(Plate)); set => SetRef(nameof(Plate), value); }
        public Polygon Polygon { get => GetRef<Polygon>(nameof(Polygon)); set => SetRef(nameof(Polygon), value); }
        public Plane Plane { get; set; }
        public Plane? LocalCoordinateSystem { get => Plane; set => Plane = value ?? Plane.GlobalXY; }
        public eDirectionType DirectionType { get; set; }

        public override bool IsValid() => Support != null && Plate != null && Polygon != null;
    }

    public abstract class Link : ModelObjectWithLayer
    {
        public Release Release { get => GetRef<Release>(nameof(Release)); set => SetRef(nameof(Release), value); }
        // position of the interface between the two sides: 0 at side A, 1 at side B
        public double InterfacePosition { get; set; }
        public double RotationRad { get; set; }

        // link system before the rotation: X from side A to side B (or along side A's edge when they touch)
        public Plane? LocalCoordSys
        {
            get
            {
                if (!TryGetAxis(out var o, out var x)) return null;
                var up = Math.Abs(x.UnitVector.Z) > 0.999 ? new Vector3D(1, 0, 0) : new Vector3D(0, 0, 1);
                return new Plane(o, x, up.CrossProduct(x));
            }
        }

        internal abstract bool TryGetAxis(out Point3D origin, out Vector3D x);
    }

    public class LinkPoint : Link
    {
        public LinkPoint(Node linkA, Node linkB, IEdge linkARefEdge, IEdge linkBRefEdge, Release release, double interfacePosition, double rotationDeg, string name)
        {
            LinkA = linkA; LinkB = linkB; LinkARefEdge = linkARefEdge; LinkBRefEdge = linkBRefEdge; Release = release;
            InterfacePosition = interfacePosition; RotationRad = rotationDeg * Math.PI / 180; Name = name;
        }

        public Node LinkA { get => GetRef<Node>(nameof(LinkA)); set => SetRef(nameof(LinkA), value); }
        public Node LinkB { get => GetRef<Node>(nameof(LinkB)); set => SetRef(nameof(LinkB), value); }
        public IEdge LinkARefEdge { get => GetRef<IEdge>(nameof(LinkARefEdge)); set => SetRef(nameof(LinkARefEdge), value); }
        public IEdge LinkBRefEdge { get => GetRef<IEdge>(nameof(LinkBRefEdge)); set => SetRef(nameof(LinkBRefEdge), value); }

        public bool TryGetInterfaceLocation(out Point3D point)
        {
            point = default;
            if (LinkA == null || LinkB == null) return false;
            point = LinkA.Value + InterfacePosition * (LinkB.Value - LinkA.Value);
            return true;
        }

        internal override bool TryGetAxis(out Point3D origin, out Vector3D x)
        {
            origin = default; x = default;
            if (!TryGetInterfaceLocation(out origin)) return false;
            x = LinkB.Value - LinkA.Value;
            if (x.Length < EdgeMath.Tolerance)
            {
                var plane = Plane.GlobalXY;
                if (LinkARefEdge == null || !LinkARefEdge.GetCrossSectionPlaneAtPoint(ref plane, LinkA.Value)) return false;
                x = plane.X;
            }
            return true;
        }

        public override bool IsValid() =>
            LinkA != null && LinkB != null && Release != null &&
            (LinkARefEdge == null || LinkARefEdge.IsPointOnEdge(LinkA.Value, 0.01)) &&
            (LinkBRefEdge == null || LinkBRefEdge.IsPointOnEdge(LinkB.Value, 0.01));
    }

    public class LinkLine : Link
    {
        public LinkLine(Line linkA, Line linkB, Release release, double interfacePosition, string name)
        {
            LinkA = linkA; LinkB = linkB; Release = release; InterfacePosition = interfacePosition; Name = name;
        }

        public Line LinkA { get => GetRef<Line>(nameof(LinkA)); set => SetRef(nameof(LinkA), value); }
        public Line LinkB { get => GetRef<Line>(nameof(LinkB)); set => SetRef(nameof(LinkB), value); }

        // side B's end that faces side A's start: its start if the lines run the same way
        bool SameDirection => LinkA.LineVector.DotProduct(LinkB.LineVector) >= 0;

        public bool TryGetReferenceLine(out Line3D line)
        {
            line = default;
            if (LinkA == null || LinkB == null) return false;
            Point3D a0 = LinkA.StartNode.Value, a1 = LinkA.EndNode.Value;
            Point3D b0 = SameDirection ? LinkB.StartNode.Value : LinkB.EndNode.Value, b1 = SameDirection ? LinkB.EndNode.Value : LinkB.StartNode.Value;
            line = new Line3D(a0 + InterfacePosition * (b0 - a0), a1 + InterfacePosition * (b1 - a1));
            return true;
        }

        internal override bool TryGetAxis(out Point3D origin, out Vector3D x)
        {
            origin = default; x = default;
            if (!TryGetReferenceLine(out var line)) return false;
            origin = line.A;
            x = (SameDirection ? LinkB.StartNode.Value : LinkB.EndNode.Value) - LinkA.StartNode.Value;
            if (x.Length < EdgeMath.Tolerance) x = LinkA.LineVector;
            return true;
        }

        public override bool IsValid() => LinkA != null && LinkB != null && Release != null && Math.Abs(LinkA.Length - LinkB.Length) < EdgeMath.Tolerance;
    }
}
