// Stand-in for ConSteel's structural members (ConSteel.ModelObjects.Structural: beams, tapering, haunches, plates, groups, rigid bodies, diaphragms), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;

namespace ConSteel.ModelObjects.Structural
{
    public interface IStructuralObject : IModelObject, ILayered, IPortionable
    {
        IEdge GetReferenceEdgeAtPoint(Point3D point, double tolerance = 0);
        bool GetLocalCoordinateSystemAtPoint(ref Plane plane, Point3D point);
    }

    public interface ISurfaceLoadBearing : IModelObject
    {
        Polygon Polygon { get; set; }
        Plane? LocalCoordinateSystem { get; set; }
    }

    // Edge maths shared by the structural and load objects: distances are measured along the edge from its start.
    internal static class EdgeMath
    {
        internal const double Tolerance = 1e-4;
        internal static double Tol(double tolerance) => tolerance > 0 ? tolerance : Tolerance;

        internal static Point3D At(IEdge e, double t)
        {
            var p = default(Point3D);
            e.EvaluateEdgeAtParameter(ref p, Math.Max(0, Math.Min(1, t)));
            return p;
        }

        internal static double Length(IEdge e)
        {
            switch (e)
            {
                case Line l: return l.Length;
                case Arc a: return a.Radius * a.AngleRadian;
            }
            double len = 0;
            for (int i = 0; i < 64; i++) len += (At(e, (i + 1) / 64.0) - At(e, i / 64.0)).Length;
            return len;
        }

        // normalised parameter of the point of the edge closest to p
        internal static double ParameterOf(IEdge e, Point3D p)
        {
            if (e is EdgeBase b) return b.ClosestParameter(p);
            double best = 0, bestD = double.MaxValue;
            for (int i = 0; i <= 256; i++)
            {
                var d = (At(e, i / 256.0) - p).Length;
                if (d < bestD) { bestD = d; best = i / 256.0; }
            }
            return best;
        }

        internal static Plane RotateAboutX(Plane p, double angle) =>
            new Plane(p.O, p.X, Math.Cos(angle) * p.Y + Math.Sin(angle) * p.Z);

        internal static Plane At(Plane p, Point3D origin) => new Plane(origin, p.X, p.Y);
    }

    public class Beam : ModelObjectWithLayer, IStructuralObject
    {
        public Beam(IEdge edge, Section section, Release releaseStart, Release releaseEnd, string name, double direction_Rad,
            int finiteElementCount, double bowImperfectionY, double bowImperfectionZ, eFE_Type_7dofElem finiteElementType)
        {
            Edge = edge; Section = section; ReleaseStart = releaseStart; ReleaseEnd = releaseEnd; Name = name;
            Direction_Rad = direction_Rad; FiniteElementCount = finiteElementCount;
            BowImperfectionY = bowImperfectionY; BowImperfectionZ = bowImperfectionZ; FiniteElementType = finiteElementType;
        }

        public IEdge Edge { get => GetRef<IEdge>(nameof(Edge)); set => SetRef(nameof(Edge), value); }
        public Section Section { get => GetRef<Section>(nameof(Section)); set => SetRef(nameof(Section), value); }
        public Release ReleaseStart { get => GetRef<Release>(nameof(ReleaseStart)); set => SetRef(nameof(ReleaseStart), value); }
        public Release ReleaseEnd { get => GetRef<Release>(nameof(ReleaseEnd)); set => SetRef(nameof(ReleaseEnd), value); }
        public StructuralGroup StructuralGroup { get => GetRef<StructuralGroup>(nameof(StructuralGroup)); set => SetRef(nameof(StructuralGroup), value, eReferenceType.INDIRECT); }
        public double Direction_Rad { get; set; }
        public double BowImperfectionY { get; set; }
        public double BowImperfectionZ { get; set; }
        public int FiniteElementCount { get; set; }
        public eFE_Type_7dofElem FiniteElementType { get; set; }
        public eEccType EccType { get; set; } = eEccType.CENTER_OF_GRAVITY;
        public double Eccentricity_Y { get; set; }
        public double Eccentricity_Z { get; set; }

        // the edge's system turned about the beam axis by the section angle
        public Plane? LocalCoordinateSystem => Edge?.LocalCoordinateSystem is Plane p ? EdgeMath.RotateAboutX(p, Direction_Rad) : (Plane?)null;
        // the plane of the section at the start: X the section's width, Y its height (both turned by the section angle), Z along the beam
        public Plane StartCrossSectionPlane
        {
            get { var p = EdgeMath.RotateAboutX(Edge.StartCrossSectionPlane, Direction_Rad); return new Plane(p.O, p.Y, p.Z); }
        }

        public IEdge GetReferenceEdgeAtPoint(Point3D point, double tolerance = 0) =>
            Edge != null && Edge.IsPointOnEdge(point, EdgeMath.Tol(tolerance)) ? Edge : null;

        public bool GetLocalCoordinateSystemAtPoint(ref Plane plane, Point3D point)
        {
            var p = plane;
            if (Edge == null || !Edge.GetCrossSectionPlaneAtPoint(ref p, point)) return false;
            plane = EdgeMath.RotateAboutX(p, Direction_Rad);
            return true;
        }

        public IEnumerable<HaunchedMember> GetHaunchesOverlappingPoint(Point3D point)
        {
            if (Edge == null || !Edge.IsPointOnEdge(point, EdgeMath.Tolerance)) return Enumerable.Empty<HaunchedMember>();
            var s = EdgeMath.ParameterOf(Edge, point) * EdgeMath.Length(Edge);
            return GetBackRefHoldersWhere<HaunchedMember>(eReferenceType.PARENT)
                .Where(h => h.TryGetRange(out var a, out var b) && s >= a - EdgeMath.Tolerance && s <= b + EdgeMath.Tolerance).ToList();
        }

        public void ChangeTapering(TaperedMember tapering)
        {
            foreach (var t in GetBackRefHoldersWhere<TaperedMember>(eReferenceType.PARENT).ToList()) t.Beam = null;
            if (tapering != null) tapering.Beam = this;
        }

        public override bool IsValid() => Edge != null && Section != null && Edge.IsValid();
    }

    public class TaperedMember : ModelObject
    {
        public TaperedMember(Beam beam, float startHeight, float endHeight, TaperingFormat format, TaperedEccAdjustment eccentricityAdjustment, string name)
        {
            Beam = beam; StartHeight = startHeight; EndHeight = endHeight; Format = format; EccentricityAdjustment = eccentricityAdjustment; Name = name;
        }

        public TaperedMember(TaperedMember source)
            : this(null, source.StartHeight, source.EndHeight, source.Format, source.EccentricityAdjustment, source.Name)
        {
            DStart = source.DStart; DEnd = source.DEnd;
        }

        public Beam Beam { get => GetRef<Beam>(nameof(Beam)); set => SetRef(nameof(Beam), value, eReferenceType.PARENT); }
        public float StartHeight { get; set; }
        public float EndHeight { get; set; }
        // start and end of the tapered part, as fractions of the beam length
        public float DStart { get; set; }
        public float DEnd { get; set; } = 1;
        public TaperingFormat Format { get; set; }
        public TaperedEccAdjustment EccentricityAdjustment { get; set; }

        // welded I/H and hollow (RHS, box, CHS) sections can be tapered, rolled ones cannot
        public static bool CanBeTapered(Beam beam) =>
            beam?.Section?.GetBackRefHoldersWhere<SectionMacro>()
                .Any(m => m is WeldedIorH || Regex.IsMatch(m.GetType().Name, "RHS|Box|CHS|Tube|Pipe", RegexOptions.IgnoreCase)) == true;

        public override bool IsValid() => StartHeight > 0 && EndHeight > 0;
    }

    public enum HaunchType { Section, Welded }
    public enum HaunchPlacement { TOP, BOTTOM, TOP_AND_BOTTOM }

    public class HaunchedMember : ModelObject
    {
        public HaunchedMember(string name, Beam beam, Section section, float heightStart, float heightEnd, HaunchType type, HaunchPlacement placement,
            bool reverse, float l, float tw, float tf, float b, float start)
        {
            Name = name; Beam = beam; Section = section; HeightStart = heightStart; HeightEnd = heightEnd; Type = type; Placement = placement;
            Reverse = reverse; L = l; Tw = tw; Tf = tf; B = b; Start = start;
        }

        // the beam holds its haunches as parent, top-flange and clone references
        public Beam Beam
        {
            get => GetRef<Beam>(nameof(Beam));
            set
            {
                SetRef(nameof(Beam), value, eReferenceType.PARENT);
                SetRef(nameof(Beam) + "." + eReferenceType.TopFlange, value, eReferenceType.TopFlange);
                SetRef(nameof(Beam) + "." + eReferenceType.RefToClonedOrigin, value, eReferenceType.RefToClonedOrigin);
            }
        }
        public Section Section { get => GetRef<Section>(nameof(Section)); set => SetRef(nameof(Section), value); }
        public HaunchType Type { get; set; }
        public HaunchPlacement Placement { get; set; }
        public bool Reverse { get; set; }
        public float HeightStart { get; set; }
        public float HeightEnd { get; set; }
        public float L { get; set; }
        public float Start { get; set; }
        public float Tw { get; set; }
        public float Tf { get; set; }
        public float B { get; set; }
        // distance of the haunch start from the beam's start node
        public float StartSum => TryGetRange(out var a, out _) ? (float)a : Start;

        public HaunchedMember GetCopy() => new HaunchedMember(Name, Beam, Section, HeightStart, HeightEnd, Type, Placement, Reverse, L, Tw, Tf, B, Start);

        // range along the beam edge; a reversed haunch is measured from the beam's end
        internal bool TryGetRange(out double from, out double to)
        {
            from = to = 0;
            if (Beam?.Edge == null) return false;
            var len = EdgeMath.Length(Beam.Edge);
            from = Reverse ? len - Start - L : Start;
            to = from + L;
            return from >= -EdgeMath.Tolerance && to <= len + EdgeMath.Tolerance;
        }

        public bool TryGetStartPoint(ref Point3D point) => TryGetPoint(ref point, Reverse);
        public bool TryGetEndPoint(ref Point3D point) => TryGetPoint(ref point, !Reverse);

        bool TryGetPoint(ref Point3D point, bool atFarEnd)
        {
            if (!TryGetRange(out var a, out var b)) return false;
            point = EdgeMath.At(Beam.Edge, (atFarEnd ? b : a) / EdgeMath.Length(Beam.Edge));
            return true;
        }

        public override bool IsValid() => HeightStart >= HeightEnd && L > 0 && (Section != null || Tw > 0 && Tf > 0 && B > 0);
    }

    public class Plate : ModelObjectWithLayer, IStructuralObject, ISurfaceLoadBearing, ILocalCoordinateSystem
    {
        Plane? localCoordinateSystem;

        public Plate(Polygon polygon, IMaterial material, double thickness, double averageEdgeLength, string name)
        {
            Polygon = polygon; Material = material; Thickness = thickness; AverageEdgeLength = averageEdgeLength; Name = name;
        }

        public Polygon Polygon { get => GetRef<Polygon>(nameof(Polygon)); set => SetRef(nameof(Polygon), value); }
        public IMaterial Material { get => GetRef<IMaterial>(nameof(Material)); set => SetRef(nameof(Material), value as IModelObject); }
        public double Thickness { get; set; }
        public double AverageEdgeLength { get; set; }
        public StructuralGroup StructuralGroup { get => GetRef<StructuralGroup>(nameof(StructuralGroup)); set => SetRef(nameof(StructuralGroup), value, eReferenceType.INDIRECT); }
        public Plane? LocalCoordinateSystem { get => localCoordinateSystem ?? Polygon?.LocalCoordinateSystem; set => localCoordinateSystem = value; }

        public IEdge GetReferenceEdgeAtPoint(Point3D point, double tolerance = 0) =>
            Polygon?.Edges.FirstOrDefault(e => e.IsPointOnEdge(point, EdgeMath.Tol(tolerance)));

        public bool GetLocalCoordinateSystemAtPoint(ref Plane plane, Point3D point)
        {
            if (!(LocalCoordinateSystem is Plane p)) return false;
            plane = EdgeMath.At(p, point);
            return true;
        }

        public override bool IsValid() => Polygon != null && Polygon.IsValid() && Thickness > 0 && AverageEdgeLength > 0;
    }

    public class StructuralGroup : ModelObject
    {
        public StructuralGroup(string name) { Name = name; }
    }

    public class RigidBody : ModelObject
    {
        List<IEdge> items = new List<IEdge>();
        public RigidBody(IEnumerable<IEdge> items, string name) { Items = items?.ToList(); Name = name; }
        public List<IEdge> Items { get => items; set { items = value ?? new List<IEdge>(); SetRefs(nameof(Items), () => items); } }
        public override bool IsValid() => items.Count > 0;
    }

    public class Diaphragm : ModelObject
    {
        public Diaphragm(LoadTransferSurface loadTransferSurface, string name) { LoadTransferSurface = loadTransferSurface; Name = name; }
        public LoadTransferSurface LoadTransferSurface { get => GetRef<LoadTransferSurface>(nameof(LoadTransferSurface)); set => SetRef(nameof(LoadTransferSurface), value); }
        public override bool IsValid() => LoadTransferSurface != null;
    }

    public class FrameCornerWizard : ModelObject
    {
        List<ModelPortion> portions = new List<ModelPortion>();
        public FrameCornerWizard() => SetRefs(nameof(Portions), () => portions);
        public bool On { get; set; }
        public List<ModelPortion> Portions { get => portions; set { portions = value ?? new List<ModelPortion>(); SetRefs(nameof(Portions), () => portions); } }
    }
}
