// Stand-in for ConSteel's sections (ConSteel.ModelObjects.Sections): sections, section items, macros with their reflected parameters, the builder and stiffeners, written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Structural;

namespace ConSteel.ModelObjects.Sections
{
    public enum SectionMacroCode { Undefined, Unset, RolledIorH, WeldedIorH, RolledChannel, RolledAngle, RolledRHS, RolledCHS, ColdOmegaWithCFS, RCRectangle }
    public enum StiffenerType { TopFlange, BottomFlange, TopChord, BottomChord, Web }
    public enum AppliedElasticity { Ecm }

    public class Section : ModelObject
    {
        internal Section() { }
        public Section(Section source)
        {
            Name = source.Name; Material = source.Material; SectionType = source.SectionType; SubType = source.SubType; Origin = source.Origin;
            Area = source.Area; Iy = source.Iy; Iz = source.Iz;
        }
        public IMaterial Material { get => GetRef<IMaterial>(nameof(Material)); set => SetRef(nameof(Material), value); }
        public string SectionType { get; set; }
        public string SubType { get; set; }
        public string Origin { get; set; }
        // mm2 and mm4, about the centroidal axes (y horizontal, z vertical)
        public double Area { get; set; }
        public double Iy { get; set; }
        public double Iz { get; set; }

        public List<Polygon> GetOutlines() =>
            GetBackRefHoldersWhere<SectionItem>(eReferenceType.Item_PolygonRefSectionList).Select(i => i.Polygon).Where(p => p != null).ToList();

        public override bool IsValid() => Material != null && Area > 0;

        internal void SetItems(IEnumerable<Polygon> outlines)
        {
            foreach (var old in GetBackRefHoldersWhere<SectionItem>()) old.Section = null;
            foreach (var p in outlines) new SectionItem { Polygon = p, Section = this };
            var pts = GetOutlines();
            double a = 0, sy = 0, sz = 0, iyy = 0, izz = 0;
            foreach (var poly in pts)
                foreach (var (ring, sign) in new[] { (poly, 1.0) }.Concat(poly.Holes.Select(h => (h, -1.0))))
                {
                    var v = ring.Vertices().ToList();
                    for (int i = 0; i < v.Count; i++)
                    {
                        double y0 = v[i].X, z0 = v[i].Y, y1 = v[(i + 1) % v.Count].X, z1 = v[(i + 1) % v.Count].Y;
                        var c = (y0 * z1 - y1 * z0) * sign;
                        a += c / 2; sy += (y0 + y1) * c / 6; sz += (z0 + z1) * c / 6;
                        iyy += (z0 * z0 + z0 * z1 + z1 * z1) * c / 12; izz += (y0 * y0 + y0 * y1 + y1 * y1) * c / 12;
                    }
                }
            // holes are wound like the outline, so their signed area is subtracted above
            Area = Math.Abs(a);
            if (Area == 0) { Iy = Iz = 0; return; }
            double cy = sy / a, cz = sz / a;
            Iy = Math.Abs(iyy - a * cz * cz);
            Iz = Math.Abs(izz - a * cy * cy);
        }
    }

    public class SectionItem : ModelObject
    {
        public Polygon Polygon { get => GetRef<Polygon>(nameof(Polygon)); set => SetRef(nameof(Polygon), value); }
        public Section Section { get => GetRef<Section>(nameof(Section)); set => SetRef(nameof(Section), value, eReferenceType.Item_PolygonRefSectionList); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SectionMacroAttribute : Attribute
    {
        public SectionMacroAttribute(SectionMacroCode code, string name) { Code = code; Name = name; }
        public SectionMacroCode Code { get; }
        public string Name { get; set; }
        public bool Hidden { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MacroParamAttribute : Attribute
    {
        public MacroParamAttribute(string name, string nick, string desc, string unit, float defaultValue)
        { Name = name; Nick = nick; Desc = desc; Unit = unit; DefaultValue = defaultValue; }
        public string Name { get; set; }
        public string Nick { get; set; }
        public string Desc { get; set; }
        public string Unit { get; set; }
        public float DefaultValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MacroStiffenerAttribute : Attribute
    {
        public MacroStiffenerAttribute(StiffenerType stiffenerType, string nick) { StiffenerType = stiffenerType; Nick = nick; }
        public StiffenerType StiffenerType { get; set; }
        internal string Nick { get; }
    }

    public class MacroParamDesc
    {
        internal MacroParamDesc(PropertyInfo p) { Property = p; MacroParamAttribute = p.GetCustomAttribute<MacroParamAttribute>(); }
        internal PropertyInfo Property { get; }
        public MacroParamAttribute MacroParamAttribute { get; }
        public void Setter(SectionMacro macro, double value) =>
            Property.SetValue(macro, Property.PropertyType == typeof(bool) ? value != 0 : Convert.ChangeType(value, Property.PropertyType));
        public double Getter(SectionMacro macro) => Convert.ToDouble(Property.GetValue(macro));
    }

    public class MacroStiffenerDesc
    {
        internal MacroStiffenerDesc(PropertyInfo p) { Property = p; MacroStiffenerAttribute = p.GetCustomAttribute<MacroStiffenerAttribute>(); }
        internal PropertyInfo Property { get; }
        public MacroStiffenerAttribute MacroStiffenerAttribute { get; }
        public string MemberName => Property.Name;
        public string Nick => MacroStiffenerAttribute.Nick;
        public void Setter(SectionMacro macro, SecDraft_Stiffener stiffener) => Property.SetValue(macro, stiffener);
    }

    public class MacroDesc
    {
        internal MacroDesc(Type t)
        {
            SectionMacroType = t;
            MacroAttribute = t.GetCustomAttribute<SectionMacroAttribute>();
            Constructor = t.GetConstructor(Type.EmptyTypes);
            var props = t.GetProperties().OrderBy(p => p.MetadataToken).ToList();
            Params = props.Where(p => p.IsDefined(typeof(MacroParamAttribute))).Select(p => new MacroParamDesc(p)).ToList();
            Stiffeners = props.Where(p => p.IsDefined(typeof(MacroStiffenerAttribute))).Select(p => new MacroStiffenerDesc(p)).ToList();
        }
        public Type SectionMacroType { get; }
        public SectionMacroAttribute MacroAttribute { get; }
        public ConstructorInfo Constructor { get; }
        public IReadOnlyList<MacroParamDesc> Params { get; }
        public IReadOnlyList<MacroStiffenerDesc> Stiffeners { get; }
        // changes whenever the macro's parameter list changes
        public string GetSerializationToken() =>
            $"{MacroAttribute.Code}|{string.Join(",", Params.Select(p => p.MacroParamAttribute.Name + ":" + p.MacroParamAttribute.Unit))}|{string.Join(",", Stiffeners.Select(s => s.MemberName))}";
    }

    public class SectionMacroDescriptor
    {
        SectionMacroDescriptor()
        {
            Macros = typeof(SectionMacro).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(SectionMacro).IsAssignableFrom(t) && t.IsDefined(typeof(SectionMacroAttribute)))
                .Select(t => new MacroDesc(t)).ToDictionary(d => d.MacroAttribute.Code);
        }
        public static SectionMacroDescriptor Instance { get; } = new SectionMacroDescriptor();
        public IReadOnlyDictionary<SectionMacroCode, MacroDesc> Macros { get; }
    }

    public static class SectionMacroParameterHelper
    {
        public static IEnumerable<string> GetParameterList(SectionMacro macro, Func<MacroParamDesc, string> label) =>
            SectionMacroDescriptor.Instance.Macros[macro.SectionMacroCode].Params.Select(p => $"{label(p)}={p.Getter(macro)}");
    }

    public abstract class SectionMacro : ModelObject
    {
        static readonly eReferenceType[] SectionRefKinds =
            { eReferenceType.Section, eReferenceType.SectionForMacro, eReferenceType.SectionMacroWithoutCurveDivision, eReferenceType.RefToClonedOrigin };

        public SectionMacroCode SectionMacroCode => GetType().GetCustomAttribute<SectionMacroAttribute>().Code;
        // the macro's parameter values, in the order of its descriptor
        public List<double> Data => SectionMacroDescriptor.Instance.Macros[SectionMacroCode].Params.Select(p => p.Getter(this)).ToList();

        // The section built from this macro. It is registered under every kind by which callers look macros up from a section.
        internal Section Section
        {
            get => GetRef<Section>("Section");
            set
            {
                var kinds = SectionRefKinds.AsEnumerable();
                if (this is RolledIorH || this is RolledChannel || this is RolledAngle) kinds = kinds.Append(eReferenceType.Roll);
                if (this is RolledIorH) kinds = kinds.Append(eReferenceType.tUniSect);
                foreach (var k in kinds) SetRef(k == eReferenceType.Section ? "Section" : "Section:" + k, value, k);
            }
        }

        internal virtual string SectionTypeName => GetType().Name;
        // the outline polygons (with holes), in the section's y (X) / z (Y) coordinates, centred on the bounding box
        internal abstract List<Polygon> BuildOutlines();
        internal string Check() => GetType().GetProperties().Where(p => p.IsDefined(typeof(MacroParamAttribute)) && p.PropertyType != typeof(bool))
            .Where(p => Convert.ToDouble(p.GetValue(this)) <= 0 && p.Name != "Radius").Select(p => $"Error: {p.Name} must be larger than 0.").FirstOrDefault() ?? ShapeError();
        // what the dimensions, each larger than 0, still get wrong for this shape; "" if nothing
        internal virtual string ShapeError() => "";
        // the same macro with another total height (tapering); null if the macro cannot be tapered
        internal virtual SectionMacro WithHeight(double height) => null;

        internal static Polygon Rect(double y0, double z0, double y1, double z1) =>
            Poly(new[] { new Point3D(y0, z0, 0), new Point3D(y1, z0, 0), new Point3D(y1, z1, 0), new Point3D(y0, z1, 0) });
        internal static Polygon Poly(IList<Point3D> p) =>
            new Polygon(p.Select((q, i) => (IEdge)new Line(q, p[(i + 1) % p.Count])).ToList(), Guid.Empty);
        internal static Polygon Circle(double r) =>
            new Polygon(new List<IEdge> { new Arc(r, 0, 2 * Math.PI, Plane.GlobalXY, false) }, Guid.Empty);
        // a plate of thickness t along the centre line a-b
        internal static Polygon Plate(Point3D a, Point3D b, double t)
        {
            var d = (b - a).UnitVector; var n = new Vector3D(-d.Y, d.X, 0) * (t / 2);
            return Poly(new[] { a - n, b - n, b + n, a + n });
        }
    }

    [SectionMacroAttribute(SectionMacroCode.RolledIorH, "Rolled I or H")]
    public class RolledIorH : SectionMacro
    {
        [MacroParam("Height", "h", "Total height", "mm", 300)] public double Height { get; set; } = 300;
        [MacroParam("FlangeWidth", "b", "Flange width", "mm", 150)] public double FlangeWidth { get; set; } = 150;
        [MacroParam("WebThickness", "tw", "Web thickness", "mm", 7.1f)] public double WebThickness { get; set; } = 7.1;
        [MacroParam("FlangeThickness", "tf", "Flange thickness", "mm", 10.7f)] public double FlangeThickness { get; set; } = 10.7;
        [MacroParam("Radius", "r", "Root radius (not drawn)", "mm", 15)] public double Radius { get; set; } = 15;
        internal override string SectionTypeName => "I";
        internal override string ShapeError() => Height <= 2 * FlangeThickness || FlangeWidth <= WebThickness ? "Error: flanges do not fit the height or width." : "";
        internal override List<Polygon> BuildOutlines() => IShape(Height, FlangeWidth, WebThickness, FlangeThickness);
        internal static List<Polygon> IShape(double h, double b, double tw, double tf)
        {
            double y = b / 2, w = tw / 2, z = h / 2, zi = h / 2 - tf;
            return new List<Polygon> { Poly(new[] {
                new Point3D(-y, -z, 0), new Point3D(y, -z, 0), new Point3D(y, -zi, 0), new Point3D(w, -zi, 0), new Point3D(w, zi, 0), new Point3D(y, zi, 0),
                new Point3D(y, z, 0), new Point3D(-y, z, 0), new Point3D(-y, zi, 0), new Point3D(-w, zi, 0), new Point3D(-w, -zi, 0), new Point3D(-y, -zi, 0) }) };
        }
    }

    [SectionMacroAttribute(SectionMacroCode.WeldedIorH, "Welded I or H")]
    public class WeldedIorH : SectionMacro
    {
        [MacroParam("Height", "h", "Total height", "mm", 400)] public double Height { get; set; } = 400;
        [MacroParam("Width", "b", "Flange width", "mm", 200)] public double Width { get; set; } = 200;
        [MacroParam("WebThickness", "tw", "Web thickness", "mm", 8)] public double WebThickness { get; set; } = 8;
        [MacroParam("FlangeThickness", "tf", "Flange thickness", "mm", 12)] public double FlangeThickness { get; set; } = 12;
        internal override string SectionTypeName => "I";
        internal override string ShapeError() => Height <= 2 * FlangeThickness || Width <= WebThickness ? "Error: flanges do not fit the height or width." : "";
        internal override List<Polygon> BuildOutlines() => RolledIorH.IShape(Height, Width, WebThickness, FlangeThickness);
        internal override SectionMacro WithHeight(double height) => new WeldedIorH { Height = height, Width = Width, WebThickness = WebThickness, FlangeThickness = FlangeThickness };
    }

    [SectionMacroAttribute(SectionMacroCode.RolledChannel, "Rolled channel")]
    public class RolledChannel : SectionMacro
    {
        [MacroParam("Height", "h", "Total height", "mm", 200)] public double Height { get; set; } = 200;
        [MacroParam("FlangeWidth", "b", "Flange width", "mm", 75)] public double FlangeWidth { get; set; } = 75;
        [MacroParam("WebThickness", "tw", "Web thickness", "mm", 8.5f)] public double WebThickness { get; set; } = 8.5;
        [MacroParam("FlangeThickness", "tf", "Flange thickness", "mm", 11.5f)] public double FlangeThickness { get; set; } = 11.5;
        [MacroParam("Radius", "r", "Root radius (not drawn)", "mm", 11.5f)] public double Radius { get; set; } = 11.5;
        internal override string SectionTypeName => "U";
        internal override List<Polygon> BuildOutlines()
        {
            double y = FlangeWidth / 2, z = Height / 2, zi = z - FlangeThickness, yw = -y + WebThickness;
            return new List<Polygon> { Poly(new[] {
                new Point3D(-y, -z, 0), new Point3D(y, -z, 0), new Point3D(y, -zi, 0), new Point3D(yw, -zi, 0),
                new Point3D(yw, zi, 0), new Point3D(y, zi, 0), new Point3D(y, z, 0), new Point3D(-y, z, 0) }) };
        }
    }

    [SectionMacroAttribute(SectionMacroCode.RolledAngle, "Rolled angle")]
    public class RolledAngle : SectionMacro
    {
        [MacroParam("Height", "h", "Leg height", "mm", 100)] public double Height { get; set; } = 100;
        [MacroParam("Width", "b", "Leg width", "mm", 100)] public double Width { get; set; } = 100;
        [MacroParam("Thickness", "t", "Leg thickness", "mm", 10)] public double Thickness { get; set; } = 10;
        [MacroParam("Radius", "r", "Root radius (not drawn)", "mm", 12)] public double Radius { get; set; } = 12;
        internal override string SectionTypeName => "L";
        internal override List<Polygon> BuildOutlines()
        {
            double y = Width / 2, z = Height / 2, t = Thickness;
            return new List<Polygon> { Poly(new[] {
                new Point3D(-y, -z, 0), new Point3D(y, -z, 0), new Point3D(y, -z + t, 0), new Point3D(-y + t, -z + t, 0), new Point3D(-y + t, z, 0), new Point3D(-y, z, 0) }) };
        }
    }

    [SectionMacroAttribute(SectionMacroCode.RolledRHS, "Rectangular hollow section")]
    public class RolledRHS : SectionMacro
    {
        [MacroParam("Height", "h", "Total height", "mm", 200)] public double Height { get; set; } = 200;
        [MacroParam("Width", "b", "Total width", "mm", 100)] public double Width { get; set; } = 100;
        [MacroParam("Thickness", "t", "Wall thickness", "mm", 6)] public double Thickness { get; set; } = 6;
        internal override string SectionTypeName => "RHS";
        internal override string ShapeError() => 2 * Thickness >= Math.Min(Height, Width) ? "Error: the walls do not fit." : "";
        internal override List<Polygon> BuildOutlines()
        {
            double y = Width / 2, z = Height / 2, t = Thickness;
            var outline = Rect(-y, -z, y, z);
            outline.SetHoles(new List<Polygon> { Rect(-y + t, -z + t, y - t, z - t) });
            return new List<Polygon> { outline };
        }
        internal override SectionMacro WithHeight(double height) => new RolledRHS { Height = height, Width = Width, Thickness = Thickness };
    }

    [SectionMacroAttribute(SectionMacroCode.RolledCHS, "Circular hollow section")]
    public class RolledCHS : SectionMacro
    {
        [MacroParam("Diameter", "d", "Outer diameter", "mm", 168.3f)] public double Diameter { get; set; } = 168.3;
        [MacroParam("Thickness", "t", "Wall thickness", "mm", 6.3f)] public double Thickness { get; set; } = 6.3;
        internal override string SectionTypeName => "CHS";
        internal override string ShapeError() => 2 * Thickness >= Diameter ? "Error: the wall does not fit." : "";
        internal override List<Polygon> BuildOutlines()
        {
            var outline = Circle(Diameter / 2);
            outline.SetHoles(new List<Polygon> { Circle(Diameter / 2 - Thickness) });
            return new List<Polygon> { outline };
        }
        internal override SectionMacro WithHeight(double height) => new RolledCHS { Diameter = height, Thickness = Thickness };
    }

    // Cold-formed omega (hat): bottom flanges (legs), webs inclined at Alpha degrees, top flange; bottom edge lips from CFSEdgeBottom(1).
    [SectionMacroAttribute(SectionMacroCode.ColdOmegaWithCFS, "Cold-formed omega")]
    public class ColdOmegaWithCFS : SectionMacro
    {
        [MacroParam("Height", "h", "Total height", "mm", 100)] public float Height { get; set; } = 100;
        [MacroParam("Width", "b", "Top flange width", "mm", 80)] public float Width { get; set; } = 80;
        [MacroParam("Leg", "l", "Bottom flange length", "mm", 30)] public float Leg { get; set; } = 30;
        [MacroParam("Thickness", "t", "Plate thickness", "mm", 2)] public float Thickness { get; set; } = 2;
        [MacroParam("Alpha", "a", "Web angle to the bottom flange", "deg", 90)] public int Alpha { get; set; } = 90;
        [MacroParam("Radius", "r", "Bend radius (not drawn)", "mm", 3)] public float Radius { get; set; } = 3;
        [MacroStiffener(StiffenerType.Web, "WS")] public SecDraft_IntermediateStiffener WebStiffener { get; set; }
        [MacroStiffener(StiffenerType.BottomFlange, "EB")] public SecDraft_EdgeStiffener CFSEdgeBottom { get; set; }
        [MacroStiffener(StiffenerType.BottomFlange, "EB1")] public SecDraft_EdgeStiffener CFSEdgeBottom1 { get; set; }
        public List<SecDraft_Stiffener> Stiffeners => new SecDraft_Stiffener[] { WebStiffener, CFSEdgeBottom, CFSEdgeBottom1 }.Where(s => s != null).ToList();

        internal override string SectionTypeName => "Omega";
        internal override List<Polygon> BuildOutlines()
        {
            double a = Alpha * Math.PI / 180, h = Height - Thickness, dy = h / Math.Tan(a), y = Width / 2;
            var pts = new List<Point3D> { new Point3D(-y - dy - Leg, 0, 0), new Point3D(-y - dy, 0, 0), new Point3D(-y, h, 0), new Point3D(y, h, 0), new Point3D(y + dy, 0, 0), new Point3D(y + dy + Leg, 0, 0) };
            // an edge stiffener's first fold is the foot itself; a lip comes from its second fold
            if (CFSEdgeBottom?.Length.Count > 1) pts.Insert(0, pts[0] + Lip(CFSEdgeBottom, -1));
            if (CFSEdgeBottom1?.Length.Count > 1) pts.Add(pts[pts.Count - 1] + Lip(CFSEdgeBottom1, 1));
            return pts.Zip(pts.Skip(1), (p, q) => Plate(p, q, Thickness)).ToList();
        }
        static Vector3D Lip(SecDraft_EdgeStiffener e, int side)
        {
            var a = Math.Abs(e.A2) * Math.PI / 180;
            return e.B2 * new Vector3D(-side * Math.Cos(a), Math.Sin(a), 0);
        }
    }

    public interface IRCSelfBuild
    {
        Section BuildSection(Concrete concrete, string name, AppliedElasticity appliedElasticity, float creepRatio, Section existing,
            string subType, string description, string comment, string origin);
    }

    [SectionMacroAttribute(SectionMacroCode.RCRectangle, "Reinforced concrete rectangle")]
    public class RCRectangle : SectionMacro, IRCSelfBuild
    {
        [MacroParam("Height", "h", "Total height", "mm", 500)] public double Height { get; set; } = 500;
        [MacroParam("Width", "b", "Total width", "mm", 300)] public double Width { get; set; } = 300;
        internal override string SectionTypeName => "RC rectangle";
        internal override List<Polygon> BuildOutlines() => new List<Polygon> { Rect(-Width / 2, -Height / 2, Width / 2, Height / 2) };
        internal override SectionMacro WithHeight(double height) => new RCRectangle { Height = height, Width = Width };

        public Section BuildSection(Concrete concrete, string name, AppliedElasticity appliedElasticity, float creepRatio, Section existing,
            string subType, string description, string comment, string origin)
        {
            var s = SectionBuilder.Build(this, concrete, name, out var msg, existing, null, origin);
            if (s != null) s.SubType = subType;
            return s;
        }
    }

    public class SectionByMacroBuilder
    {
        public static SectionByMacroBuilder Instance { get; } = new SectionByMacroBuilder();
    }

    public static class SectionBuilder
    {
        // Builds (or rebuilds, when an existing section is given) the section of the macro: outlines, area and second moments.
        // message is non-empty on bad dimensions (then the result is null).
        public static Section BuildSectionByMacro(SectionMacro macro, ISteel steel, string name, eShapingMethod shapingMethod, out string message,
            Section existing = null, string sectionType = null, double thicknessTolerance = 0, string origin = null, bool overwrite = false)
        {
            var s = Build(macro, steel, name, out message, existing, sectionType, origin);
            return s;
        }

        internal static Section Build(SectionMacro macro, IMaterial material, string name, out string message, Section existing, string sectionType, string origin)
        {
            message = macro.Check();
            if (message != "") return null;
            var outlines = macro.BuildOutlines();
            var section = existing ?? new Section();
            foreach (var old in section.GetBackRefHoldersWhere<SectionMacro>().ToList()) old.Section = null;
            section.Name = name; section.Material = material;
            section.SectionType = sectionType ?? macro.SectionTypeName;
            section.SubType = macro.SectionMacroCode.ToString();
            section.Origin = origin ?? "Macro";
            macro.Section = section;
            section.SetItems(outlines);
            return section.Area > 0 ? section : null;
        }

        // The section of the tapered beam at the given parameter (0..1 along the beam): the beam's macro with the interpolated height.
        public static bool TryGetModifiedSection(TaperedMember tapering, ref Section section, float parameter, bool calculateProperties)
        {
            var original = tapering?.Beam?.Section;
            var macro = original?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.Section).FirstOrDefault();
            if (macro == null) return false;
            var span = tapering.DEnd - tapering.DStart;
            var t = span <= 0 ? 0 : Math.Max(0, Math.Min(1, (parameter - tapering.DStart) / span));
            var modified = macro.WithHeight(tapering.StartHeight + t * (tapering.EndHeight - tapering.StartHeight));
            if (modified == null) return false;
            var result = Build(modified, original.Material, original.Name, out var message, null, original.SectionType, original.Origin);
            if (result == null) return false;
            section = result;
            return true;
        }
    }

    public abstract class SecDraft_Stiffener : ModelObject { }

    public class SecDraft_EdgeStiffener : SecDraft_Stiffener
    {
        public SecDraft_EdgeStiffener(float length, float angleDeg, float radius)
        {
            Type = EdgeStiffnerType.SingleFolded;
            Length = new List<float> { length }; AngleDeg = new List<float> { angleDeg }; Radius = new List<float> { radius };
        }
        public SecDraft_EdgeStiffener(float b1, float a1, float r1, float b2, float a2, float r2)
        {
            Type = EdgeStiffnerType.DoubleFolded;
            Length = new List<float> { b1, b2 }; AngleDeg = new List<float> { a1, a2 }; Radius = new List<float> { r1, r2 };
        }
        public EdgeStiffnerType Type { get; set; }
        public List<float> Length { get; set; }
        public List<float> AngleDeg { get; set; }
        public List<float> Radius { get; set; }
        public float B1 => Length[0];
        public float A1 => AngleDeg[0];
        public float R1 => Radius[0];
        public float B2 => Length.Count > 1 ? Length[1] : 0;
        public float A2 => AngleDeg.Count > 1 ? AngleDeg[1] : 0;
        public float R2 => Radius.Count > 1 ? Radius[1] : 0;
        public override bool IsValid() => Length.All(l => l > 0) && Radius.All(r => r >= 0);
    }

    public class SecDraft_IntermediateStiffener : SecDraft_Stiffener
    {
        public SecDraft_IntermediateStiffener(eEnd distanceFrom, float position, PlateSide plateSide, IntermediateStiffnerType type, float diameter, float length1,
            float height, float alpha, float radius, bool isDouble, float secondPosition, PlateSide secondPlateSide)
        {
            DistanceFrom = distanceFrom; Position = position; PlateSide = plateSide; Type = type; Diameter = diameter; Length1 = length1;
            Height = height; Alpha = alpha; Radius = radius; IsDouble = isDouble; SecondPosition = secondPosition; SecondPlateSide = secondPlateSide;
        }
        public IntermediateStiffnerType Type { get; set; }
        public float Length1 { get; set; }
        public float Radius { get; set; }
        public float Height { get; set; }
        public float Diameter { get; set; }
        public float Alpha { get; set; }
        public PlateSide PlateSide { get; set; }
        public eEnd DistanceFrom { get; set; }
        public float Position { get; set; }
        public bool IsDouble { get; set; }
        public float SecondPosition { get; set; }
        public PlateSide SecondPlateSide { get; set; }
        public override bool IsValid() => Length1 > 0 && Height > 0;
    }
}
