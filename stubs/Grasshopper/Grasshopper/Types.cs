// Stand-in for Grasshopper's data types (Grasshopper.Kernel.Types: IGH_Goo, GH_Goo<T> and the standard goo with their casts), written from TeldaVel's callers.
using System;
using System.Drawing;
using System.Globalization;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        string TypeName { get; }
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected GH_Goo() { }

        public virtual T Value { get; set; }
        public virtual bool IsValid => Value != null;
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public override string ToString() => Value?.ToString() ?? "<null>";
        public virtual object ScriptVariable() => Value;

        public virtual bool CastFrom(object source)
        {
            if (!(source is T t)) return false;
            Value = t;
            return true;
        }

        public virtual bool CastTo<Q>(ref Q target)
        {
            if (!(Value is Q q)) return false;
            target = q;
            return true;
        }

        bool IGH_Goo.CastTo<Q>(out Q target)
        {
            target = default;
            return CastTo(ref target);
        }
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double number) { Value = number; }
        public override string TypeName => "Number";
        public override string TypeDescription => "A double precision floating point number";
        public override IGH_Goo Duplicate() => new GH_Number(Value);
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int number) { Value = number; }
        public override string TypeName => "Integer";
        public override string TypeDescription => "A 32-bit signed integer";
        public override IGH_Goo Duplicate() => new GH_Integer(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_String : GH_Goo<string>
    {
        public GH_String() { }
        public GH_String(string text) { Value = text; }
        public override string TypeName => "Text";
        public override string TypeDescription => "A string of characters";
        public override IGH_Goo Duplicate() => new GH_String(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) { Value = value; }
        public override string TypeName => "Boolean";
        public override string TypeDescription => "A true or false value";
        public override IGH_Goo Duplicate() => new GH_Boolean(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Guid : GH_Goo<Guid>
    {
        public GH_Guid() { }
        public GH_Guid(Guid id) { Value = id; }
        public override string TypeName => "Guid";
        public override string TypeDescription => "A globally unique identifier";
        public override IGH_Goo Duplicate() => new GH_Guid(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color colour) { Value = colour; }
        public override string TypeName => "Colour";
        public override string TypeDescription => "An ARGB colour";
        public override IGH_Goo Duplicate() => new GH_Colour(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    /// <summary>
    /// Unlike Grasshopper's point goo, this one does not implement IGH_PreviewData, so a
    /// parameter's Preview_ComputeClippingBox leaves points out of the box.
    /// </summary>
    public class GH_Point : GH_Goo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d point) { Value = point; }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Point";
        public override string TypeDescription => "A 3D point";
        public override IGH_Goo Duplicate() => new GH_Point(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Vector : GH_Goo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d vector) { Value = vector; }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Vector";
        public override string TypeDescription => "A 3D vector";
        public override IGH_Goo Duplicate() => new GH_Vector(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Plane : GH_Goo<Plane>
    {
        public GH_Plane() { }
        public GH_Plane(Plane plane) { Value = plane; }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Plane";
        public override string TypeDescription => "A 3D plane";
        public override IGH_Goo Duplicate() => new GH_Plane(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    /// <summary>
    /// Unlike Grasshopper's, this line goo does not implement IGH_PreviewData, so it adds nothing
    /// to a parameter's clipping box.
    /// </summary>
    public class GH_Line : GH_Goo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line line) { Value = line; }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Line";
        public override string TypeDescription => "A straight line segment";
        public override IGH_Goo Duplicate() => new GH_Line(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    /// <summary>
    /// Unlike Grasshopper's, this arc goo does not implement IGH_PreviewData, so it adds nothing to
    /// a parameter's clipping box.
    /// </summary>
    public class GH_Arc : GH_Goo<Arc>
    {
        public GH_Arc() { }
        public GH_Arc(Arc arc) { Value = arc; }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Arc";
        public override string TypeDescription => "A circular arc";
        public override IGH_Goo Duplicate() => new GH_Arc(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    /// <summary>
    /// Unlike Grasshopper's curve goo, this one does not implement IGH_PreviewData, so
    /// Preview_ComputeClippingBox skips curves even though Boundingbox is available.
    /// </summary>
    public class GH_Curve : GH_Goo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve curve) { Value = curve; }
        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Curve";
        public override string TypeDescription => "A curve";
        public BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        public override IGH_Goo Duplicate() => new GH_Curve(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_Surface : GH_Goo<Brep>, IGH_PreviewData
    {
        public GH_Surface() { }
        public GH_Surface(Brep brep) { Value = brep; }
        public BrepFace Face => Value?.Faces.Count > 0 ? Value.Faces[0] : null;
        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Surface";
        public override string TypeDescription => "A single-face brep";
        public BoundingBox Boundingbox => ClippingBox;
        public override IGH_Goo Duplicate() => new GH_Surface(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
        public BoundingBox ClippingBox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        /// <summary>
        /// Both draw nothing in this stub; Grasshopper's surface goo draws the surface in the
        /// viewport.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args) { }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    public class GH_Brep : GH_Goo<Brep>, IGH_PreviewData
    {
        public GH_Brep() { }
        public GH_Brep(Brep brep) { Value = brep; }
        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Brep";
        public override string TypeDescription => "A boundary representation";
        public override IGH_Goo Duplicate() => new GH_Brep(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
        public BoundingBox ClippingBox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        /// <summary>
        /// Both draw nothing in this stub; Grasshopper's brep goo draws the brep in the viewport.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args) { }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    /// <summary>
    /// Unlike Grasshopper's mesh goo, this one does not implement IGH_PreviewData, so a parameter's
    /// Preview_ComputeClippingBox leaves meshes out of the box.
    /// </summary>
    public class GH_Mesh : GH_Goo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh mesh) { Value = mesh; }
        public override string TypeName => "Mesh";
        public override string TypeDescription => "A polygon mesh";
        public override IGH_Goo Duplicate() => new GH_Mesh(Value);
        public override bool CastFrom(object source) => GH_Cast.From(this, source);
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }

    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) { Value = value; }
        public override string TypeName => Value?.GetType().Name ?? "Generic Data";
        public override string TypeDescription => "Any kind of data";
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(Value);
        public override bool CastFrom(object source) { Value = source is IGH_Goo g ? g.ScriptVariable() : source; return true; }
        public override bool CastTo<Q>(ref Q target) => GH_Cast.To(Value, ref target);
    }
}

namespace Grasshopper.Kernel
{
    // The conversions behind GetData, parameter collection and the standard goo casts.
    internal static class GH_Cast
    {
        internal static bool From<T>(GH_Goo<T> goo, object source)
        {
            if (source is IGH_Goo g) source = g.ScriptVariable();
            if (!Raw(source, typeof(T), out var result)) return false;
            goo.Value = (T)result;
            return true;
        }

        internal static bool To<Q>(object value, ref Q target)
        {
            if (!Convert(value, out Q q)) return false;
            target = q;
            return true;
        }

        internal static bool Convert<Q>(object source, out Q target)
        {
            target = default;
            if (source == null) return false;
            if (source is Q same) { target = same; return true; }
            if (source is IGH_Goo goo)
            {
                if (goo.CastTo(out target)) return true;
                if (NewGoo(typeof(Q)) is IGH_Goo fresh && fresh.CastFrom(goo)) { target = (Q)fresh; return true; }
                var inner = goo.ScriptVariable();
                return inner != null && !ReferenceEquals(inner, goo) && !(inner is IGH_Goo) && Convert(inner, out target);
            }
            if (Raw(source, typeof(Q), out var raw)) { target = (Q)raw; return true; }
            if (NewGoo(typeof(Q)) is IGH_Goo made && made.CastFrom(source)) { target = (Q)made; return true; }
            if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) && Wrap(source) is Q wrapped) { target = wrapped; return true; }
            return false;
        }

        internal static string NameOf(object value) => value is IGH_Goo g ? g.TypeName : value.GetType().Name;
        internal static string NameOf(Type type) => (NewGoo(type) as IGH_Goo)?.TypeName ?? type.Name;

        internal static object NewGoo(Type type)
        {
            if (!typeof(IGH_Goo).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            if (type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            return Activator.CreateInstance(type, true);
        }

        internal static IGH_Goo Wrap(object value)
        {
            switch (value)
            {
                case IGH_Goo goo: return goo;
                case double d: return new GH_Number(d);
                case int i: return new GH_Integer(i);
                case string s: return new GH_String(s);
                case bool b: return new GH_Boolean(b);
                case Guid id: return new GH_Guid(id);
                case Color c: return new GH_Colour(c);
                case Point3d p: return new GH_Point(p);
                case Vector3d v: return new GH_Vector(v);
                case Plane pl: return new GH_Plane(pl);
                case Line l: return new GH_Line(l);
                case Arc a: return new GH_Arc(a);
                case Curve cv: return new GH_Curve(cv);
                case Brep br: return new GH_Brep(br);
                case Mesh m: return new GH_Mesh(m);
                default: return new GH_ObjectWrapper(value);
            }
        }

        private static bool IsNumber(Type t) => t == typeof(double) || t == typeof(int) || t == typeof(float) || t == typeof(long) || t == typeof(short) || t == typeof(decimal) || t == typeof(bool);

        internal static bool Raw(object value, Type t, out object result)
        {
            result = null;
            if (value == null) return false;
            if (t.IsInstanceOfType(value)) { result = value; return true; }
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string))
            {
                result = value is IFormattable f ? f.ToString(null, inv) : value.ToString();
                return true;
            }
            if (value is string s)
            {
                s = s.Trim();
                if (t == typeof(bool))
                {
                    if (bool.TryParse(s, out var b)) { result = b; return true; }
                    if (double.TryParse(s, NumberStyles.Float, inv, out var bd)) { result = bd != 0; return true; }
                    return false;
                }
                if (IsNumber(t))
                {
                    if (!double.TryParse(s, NumberStyles.Float, inv, out var d)) return false;
                    value = d;
                }
                else if (t == typeof(Guid))
                {
                    if (!Guid.TryParse(s, out var id)) return false;
                    result = id; return true;
                }
                else return false;
            }
            if (IsNumber(value.GetType()) && IsNumber(t))
            {
                if (t == typeof(bool)) { result = System.Convert.ToDouble(value, inv) != 0; return true; }
                result = System.Convert.ChangeType(value is bool bv ? (bv ? 1.0 : 0.0) : value, t, inv);
                return true;
            }
            switch (value)
            {
                case Point3d p when t == typeof(Vector3d): result = new Vector3d(p.X, p.Y, p.Z); return true;
                case Vector3d v when t == typeof(Point3d): result = new Point3d(v.X, v.Y, v.Z); return true;
                case Line l when t.IsAssignableFrom(typeof(LineCurve)): result = new LineCurve(l); return true;
                case Arc a when t.IsAssignableFrom(typeof(ArcCurve)): result = new ArcCurve(a); return true;
                case Curve c when t == typeof(Line):
                    if (!c.IsLinear()) return false;
                    result = new Line(c.PointAtStart, c.PointAtEnd); return true;
                case Curve c when t == typeof(Arc):
                    if (!c.TryGetArc(out var arc)) return false;
                    result = arc; return true;
                case Brep b when t.IsAssignableFrom(typeof(BrepFace)):
                    if (b.Faces.Count != 1) return false;
                    result = b.Faces[0]; return true;
            }
            return false;
        }
    }
}
