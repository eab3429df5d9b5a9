// Stand-in for ConSteel's loads, load cases and combinations (ConSteel.ModelObjects.Load), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Calculation.Analysis;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load.LoadGroupData;
using ConSteel.ModelObjects.Structural;

namespace ConSteel.ModelObjects.Load
{
    public interface ILoad : IModelObject
    {
        LoadCase LoadCase { get; set; }
    }

    public enum ThermalDirection { Z = 1, Y = 2 }
    public enum eBeamDefType { Manual, WithEntities, WithInterval }

    public class LoadCase : ModelObject
    {
        public LoadCase(LoadGroup loadGroup, bool canBeFavourable, bool notMainInTransientComb, bool notMainInAccidentalComb, string name)
        {
            LoadGroup = loadGroup; CanBeFavourable = canBeFavourable; NotMainInTransientComb = notMainInTransientComb;
            NotMainInAccidentalComb = notMainInAccidentalComb; Name = name;
        }

        public LoadGroup LoadGroup { get => GetRef<LoadGroup>(nameof(LoadGroup)); set => SetRef(nameof(LoadGroup), value); }
        public bool CanBeFavourable { get; set; }
        public bool NotMainInTransientComb { get; set; }
        public bool NotMainInAccidentalComb { get; set; }
        public bool Calculate { get; set; }
        public ResultSettings ResultSettings { get => GetRef<ResultSettings>(nameof(ResultSettings)); set => SetRef(nameof(ResultSettings), value); }
        public Style Style { get; set; } = new Style();

        public override bool IsValid() => LoadGroup != null;
    }

    public class LoadCombination : ModelObject
    {
        public LoadCombination(string name, LoadCombinationType type) { Name = name; Type = type; }

        public LoadCombinationType Type { get; set; }
        public bool Calculate { get; set; }
        public bool FirstOrder { get; set; }
        public bool SecondOrder { get; set; }
        public int EigenValueNum { get; set; }
        public bool BucklingSensitivity { get; set; }
        public ResultSettings ResultSettings { get => GetRef<ResultSettings>(nameof(ResultSettings)); set => SetRef(nameof(ResultSettings), value); }

        List<LoadCombItem> Items => GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.CombBase).ToList();
        public List<LoadCase> LoadCases => Items.Select(i => i.LoadCase).ToList();
        public List<double> LoadModifiers => Items.Select(i => i.Factor).ToList();

        public override bool IsValid() => Items.Count > 0 && Items.All(i => i.LoadCase != null);
    }

    // One case of a combination with its factor; the combination reaches its items through the CombBase back-reference.
    public class LoadCombItem : ModelObject
    {
        public LoadCombItem(LoadCombination loadCombination, LoadCase loadCase, double factor)
        {
            LoadCombination = loadCombination; LoadCase = loadCase; Factor = factor;
        }

        public LoadCombination LoadCombination { get => GetRef<LoadCombination>(nameof(LoadCombination)); set => SetRef(nameof(LoadCombination), value, eReferenceType.CombBase); }
        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public double Factor { get; set; }
    }

    public class NodeLoad : ModelObject, ILoad, ILocalCoordinateSystem
    {
        Plane? localCoordinateSystem;

        public NodeLoad(LoadCase loadCase, IStructuralObject structuralObject, Node point, IEdge edge, double x, double y, double z,
            double mx, double my, double mz, double multiplier, eEccType eccType, double eccY, double eccZ, eDirectionType directionType, string name)
        {
            LoadCase = loadCase; StructuralObject = structuralObject; Point = point; Edge = edge; X = x; Y = y; Z = z; Mx = mx; My = my; Mz = mz;
            Multiplier = multiplier; EccType = eccType; EccY = eccY; EccZ = eccZ; DirectionType = directionType; Name = name;
        }

        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public IStructuralObject StructuralObject { get => GetRef<IStructuralObject>(nameof(StructuralObject)); set => SetRef(nameof(StructuralObject), value); }
        public Node Point { get => GetRef<Node>(nameof(Point)); set => SetRef(nameof(Point), value); }
        public IEdge Edge { get => GetRef<IEdge>(nameof(Edge)); set => SetRef(nameof(Edge), value); }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public double Multiplier { get; set; }
        public eEccType EccType { get; set; }
        public double EccY { get; set; }
        public double EccZ { get; set; }
        public eDirectionType DirectionType { get; set; }
        // the global system at the load point unless set
        public Plane? LocalCoordinateSystem
        {
            get => localCoordinateSystem ?? EdgeMath.At(Plane.GlobalXY, Point?.Value ?? default);
            set => localCoordinateSystem = value;
        }

        public override bool IsValid() => LoadCase != null && StructuralObject != null && Point != null;
    }

    public class LineLoad : ModelObject, ILoad, ILocalCoordinateSystem
    {
        Plane? localCoordinateSystem;

        public LineLoad() { }

        public LineLoad(LoadCase loadCase, IStructuralObject structuralObject, IEdge edge, double x1, double y1, double z1, double x2, double y2, double z2,
            double multiplier, eEnd end1, eEnd end2, double pos1, double pos2, eEccType eccType, double eccY, double eccZ, eLoadDirectionType directionType, string name)
        {
            LoadCase = loadCase; StructuralObject = structuralObject; Edge = edge; X1 = x1; Y1 = y1; Z1 = z1; X2 = x2; Y2 = y2; Z2 = z2;
            Multiplier = multiplier; End1 = end1; End2 = end2; Pos1 = pos1; Pos2 = pos2; EccType = eccType; EccY = eccY; EccZ = eccZ;
            DirectionType = directionType; Name = name;
        }

        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public IStructuralObject StructuralObject { get => GetRef<IStructuralObject>(nameof(StructuralObject)); set => SetRef(nameof(StructuralObject), value); }
        public IEdge Edge { get => GetRef<IEdge>(nameof(Edge)); set => SetRef(nameof(Edge), value); }
        public eLoadDirectionType DirectionType { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double Z1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public double Z2 { get; set; }
        public double Multiplier { get; set; }
        public eEnd End1 { get; set; }
        public eEnd End2 { get; set; }
        // offsets in mm from the end given by End1 / End2 (End2 = Relative: from the load's start point)
        public double Pos1 { get; set; }
        public double Pos2 { get; set; }
        public eEccType EccType { get; set; }
        public double EccY { get; set; }
        public double EccZ { get; set; }
        // edge system for local directions, global otherwise, unless a user system was set
        public Plane? LocalCoordinateSystem
        {
            get
            {
                if (localCoordinateSystem != null) return localCoordinateSystem;
                var local = DirectionType == eLoadDirectionType.Local || DirectionType == eLoadDirectionType.BeamSectionAxesSystem || DirectionType == eLoadDirectionType.LocalCoordinateSystem;
                return local && Edge?.LocalCoordinateSystem != null ? Edge.LocalCoordinateSystem : Plane.GlobalXY;
            }
            set => localCoordinateSystem = value;
        }

        // the user's system turned so that its X axis follows the edge
        public void SetUserCoordinateSystem(Plane plane)
        {
            var x = Edge?.LocalCoordinateSystem?.X ?? plane.X;
            var y = plane.Y - plane.Y.DotProduct(x) * x;
            if (y.Length < 1e-9) y = plane.Z - plane.Z.DotProduct(x) * x;
            LocalCoordinateSystem = new Plane(plane.O, x, y);
        }

        double StartDistance(double length) => End1 == eEnd.EndB ? length - Pos1 : Pos1;
        double EndDistance(double length) => End2 == eEnd.EndA ? Pos2 : End2 == eEnd.Relative ? StartDistance(length) + Pos2 : length - Pos2;

        bool TryGetPointAt(Func<double, double> distance, ref Point3D point)
        {
            if (Edge == null) return false;
            var length = EdgeMath.Length(Edge);
            var d = distance(length);
            if (length <= 0 || d < -EdgeMath.Tolerance || d > length + EdgeMath.Tolerance) return false;
            point = EdgeMath.At(Edge, d / length);
            return true;
        }

        public bool TryGetRealStartPoint(ref Point3D point) => TryGetPointAt(StartDistance, ref point);
        public bool TryGetRealEndPoint(ref Point3D point) => TryGetPointAt(EndDistance, ref point);

        public override bool IsValid() => LoadCase != null && StructuralObject != null && Edge != null;
    }

    public abstract class SurfaceLoad : ModelObject, ILoad
    {
        Plane? localCoordinateSystem;

        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public ISurfaceLoadBearing LoadBearingObject { get => GetRef<ISurfaceLoadBearing>(nameof(LoadBearingObject)); set => SetRef(nameof(LoadBearingObject), value); }
        // the loaded part of the load bearing object; null means all of it
        public Polygon Polygon { get => GetRef<Polygon>(nameof(Polygon)); set => SetRef(nameof(Polygon), value); }
        public eLoadDirectionType DirectionType { get; set; }
        public double Multiplier { get; set; }
        // the bearing object's system for local directions, global otherwise, unless a user system was set
        public Plane LocalCoordinateSystem
        {
            get
            {
                if (localCoordinateSystem is Plane p) return p;
                var local = DirectionType == eLoadDirectionType.Local || DirectionType == eLoadDirectionType.LocalCoordinateSystem;
                return local && LoadBearingObject?.LocalCoordinateSystem is Plane l ? l : Plane.GlobalXY;
            }
            set => localCoordinateSystem = value;
        }

        // the user's system turned so that its Z axis is normal to the loaded surface
        public void SetUserCoordinateSystem(Plane plane)
        {
            var z = (Polygon ?? LoadBearingObject?.Polygon)?.LocalCoordinateSystem?.Z ?? plane.Z;
            var x = plane.X - plane.X.DotProduct(z) * z;
            if (x.Length < 1e-9) x = plane.Y - plane.Y.DotProduct(z) * z;
            LocalCoordinateSystem = new Plane(plane.O, x, z.CrossProduct(x));
        }

        public override bool IsValid() => LoadCase != null && LoadBearingObject != null;
    }

    public class UniformSurfaceLoad : SurfaceLoad
    {
        public UniformSurfaceLoad(ISurfaceLoadBearing loadBearingObject, LoadCase loadCase, double x, double y, double z, eLoadDirectionType directionType,
            double multiplier, Polygon polygon, string name)
        {
            LoadBearingObject = loadBearingObject; LoadCase = loadCase; X = x; Y = y; Z = z; DirectionType = directionType;
            Multiplier = multiplier; Polygon = polygon; Name = name;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    // Load varying linearly between the values at two or three points of the surface.
    public class LinearSurfaceLoad : SurfaceLoad
    {
        public LinearSurfaceLoad(ISurfaceLoadBearing loadBearingObject, LoadCase loadCase, Point3D point1, Point3D point2, Point3D? point3,
            float load1, float load2, float load3, eAxis loadDirection, eLinearityDirection distribution, eLoadDirectionType directionType,
            double multiplier, Polygon polygon, string name)
        {
            LoadBearingObject = loadBearingObject; LoadCase = loadCase; Point1 = point1; Point2 = point2; Point3 = point3;
            Load1 = load1; Load2 = load2; Load3 = load3; LoadDirection = loadDirection; Distribution = distribution;
            DirectionType = directionType; Multiplier = multiplier; Polygon = polygon; Name = name;
        }

        public Point3D? Point1 { get; set; }
        public Point3D? Point2 { get; set; }
        public Point3D? Point3 { get; set; }
        public Node CSPoint1 => Point1 is Point3D p ? new Node(p) : null;
        public Node CSPoint2 => Point2 is Point3D p ? new Node(p) : null;
        public Node CSPoint3 => Point3 is Point3D p ? new Node(p) : null;
        public float Load1 { get; set; }
        public float Load2 { get; set; }
        public float Load3 { get; set; }
        public eAxis LoadDirection { get; set; }
        public eLinearityDirection Distribution { get; set; }
    }

    public class LoadTransferSurface : ModelObject, ISurfaceLoadBearing
    {
        List<Beam> beams = new List<Beam>();
        Plane? localCoordinateSystem;

        public LoadTransferSurface(Polygon polygon, List<Beam> beams, string name, eBeamDefType beamDefType, eDistMethod distributionMethod, double loadEccZ)
        {
            Polygon = polygon; Beams = beams; Name = name; BeamDefType = beamDefType; DistributionMethod = distributionMethod; LoadEccZ = loadEccZ;
        }

        public event EventHandler ValueChanged;
        void Changed() => ValueChanged?.Invoke(this, EventArgs.Empty);

        public Polygon Polygon { get => GetRef<Polygon>(nameof(Polygon)); set { SetRef(nameof(Polygon), value); Changed(); } }
        public List<Beam> Beams { get => beams; set { beams = value ?? new List<Beam>(); SetRefs(nameof(Beams), () => beams); Changed(); } }
        public eBeamDefType BeamDefType { get; set; }
        public eDistMethod DistributionMethod { get; set; }
        public double LoadEccZ { get; set; }
        public Plane? LocalCoordinateSystem { get => localCoordinateSystem ?? Polygon?.LocalCoordinateSystem; set => localCoordinateSystem = value; }

        public override bool IsValid() => Polygon != null && (BeamDefType != eBeamDefType.WithEntities || beams.Count > 0);
    }

    public class Elongation : ModelObject, ILoad
    {
        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public Beam Beam { get => GetRef<Beam>(nameof(Beam)); set => SetRef(nameof(Beam), value); }
        public float DeltaLength { get; set; }
        public override bool IsValid() => LoadCase != null && Beam != null;
    }

    public class BeamThermal : ModelObject, ILoad
    {
        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public Beam Beam { get => GetRef<Beam>(nameof(Beam)); set => SetRef(nameof(Beam), value); }
        public IEdge Edge => Beam?.Edge;
        public ThermalDirection Direction { get; set; } = ThermalDirection.Z;
        public float T1 { get; set; }
        public float T2 { get; set; }
        public float Tref { get; set; }
        public override bool IsValid() => LoadCase != null && Beam != null;
    }

    public class PlateThermal : ModelObject, ILoad
    {
        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public Plate Plate { get => GetRef<Plate>(nameof(Plate)); set => SetRef(nameof(Plate), value); }
        public float T1 { get; set; }
        public float T2 { get; set; }
        public float Tref { get; set; }
        public override bool IsValid() => LoadCase != null && Plate != null;
    }

    public class Pretension : ModelObject, ILoad
    {
        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public Beam Beam { get => GetRef<Beam>(nameof(Beam)); set => SetRef(nameof(Beam), value); }
        public float Force { get; set; }
        public override bool IsValid() => LoadCase != null && Beam != null;
    }

    public class PrescribedDisplacement : ModelObject, ILoad, ILocalCoordinateSystem
    {
        Plane? localCoordinateSystem;

        public LoadCase LoadCase { get => GetRef<LoadCase>(nameof(LoadCase)); set => SetRef(nameof(LoadCase), value); }
        public IStructuralObject StructuralMember { get => GetRef<IStructuralObject>(nameof(StructuralMember)); set => SetRef(nameof(StructuralMember), value); }
        public Node Point { get => GetRef<Node>(nameof(Point)); set => SetRef(nameof(Point), value); }
        // the global system at the point unless set
        public Plane? LocalCoordinateSystem
        {
            get => localCoordinateSystem ?? EdgeMath.At(Plane.GlobalXY, Point?.Value ?? default);
            set => localCoordinateSystem = value;
        }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float XX { get; set; }
        public float YY { get; set; }
        public float ZZ { get; set; }
        public override bool IsValid() => LoadCase != null && Point != null;
    }
}
