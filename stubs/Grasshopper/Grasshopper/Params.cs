// Stand-in for Grasshopper's parameters (Grasshopper.Kernel: IGH_Param, GH_Param<T>, GH_PersistentParam<T>; Grasshopper.Kernel.Parameters: Param_*), written from TeldaVel's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        Type Type { get; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        void AddSource(IGH_Param source);
        void RemoveAllSources();
    }

    // Host side of a parameter: what the document and the components need from it.
    internal interface IGH_ParamCore : IGH_Param
    {
        GH_DocumentObject Parent { get; set; }
        List<IGH_Param> RecipientList { get; }
        void RemoveSource(IGH_Param source);
        void CollectData();
        void ClearData();
        bool AppendData(object data, GH_Path path, out string error);
    }

    public abstract class GH_Param<T> : GH_ActiveObject, IGH_ParamCore where T : class, IGH_Goo
    {
        private readonly List<IGH_Param> sources = new List<IGH_Param>();
        private readonly List<IGH_Param> recipients = new List<IGH_Param>();

        protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
            : base(name, nickname, description, category, subcategory)
        {
            Access = access;
        }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public Type Type => typeof(T);
        public IList<IGH_Param> Sources => sources.AsReadOnly();
        public IList<IGH_Param> Recipients => recipients.AsReadOnly();
        public GH_Structure<T> VolatileData { get; } = new GH_Structure<T>();
        IGH_Structure IGH_Param.VolatileData => VolatileData;
        public int VolatileDataCount => VolatileData.DataCount;

        GH_DocumentObject IGH_ParamCore.Parent { get => parent; set => parent = value; }
        List<IGH_Param> IGH_ParamCore.RecipientList => recipients;

        public void AddSource(IGH_Param source)
        {
            if (sources.Contains(source)) return;
            sources.Add(source);
            ((IGH_ParamCore)source).RecipientList.Add(this);
            (parent as GH_Component)?.Params.OnSourcesChanged(this);
            (parent ?? this).ExpireDownstream(new HashSet<GH_DocumentObject>());
        }

        void IGH_ParamCore.RemoveSource(IGH_Param source)
        {
            if (!sources.Remove(source)) return;
            ((IGH_ParamCore)source).RecipientList.Remove(this);
            (parent as GH_Component)?.Params.OnSourcesChanged(this);
            (parent ?? this).ExpireDownstream(new HashSet<GH_DocumentObject>());
        }

        public void RemoveAllSources()
        {
            foreach (var source in sources.ToList()) ((IGH_ParamCore)this).RemoveSource(source);
        }

        public virtual void ExpireSolutionTopLevel(bool recompute) => (parent ?? this).ExpireSolution(recompute);

        protected virtual void OnVolatileDataCollected() { }

        /// <summary>
        /// Both draw nothing in this stub; in Grasshopper these helpers draw the parameter's
        /// collected geometry in the Rhino viewport.
        /// </summary>
        protected void Preview_DrawWires(IGH_PreviewArgs args) { }
        protected void Preview_DrawMeshes(IGH_PreviewArgs args) { }

        protected BoundingBox Preview_ComputeClippingBox()
        {
            var box = BoundingBox.Empty;
            foreach (var item in VolatileData.AllData(true).OfType<IGH_PreviewData>()) box.Union(item.ClippingBox);
            return box;
        }

        internal virtual void CollectLocalData() { }

        void IGH_ParamCore.CollectData()
        {
            ClearRuntimeMessages();
            VolatileData.Clear();
            if (sources.Count == 0) CollectLocalData();
            foreach (var source in sources)
            {
                foreach (var path in source.VolatileData.Paths)
                    foreach (var item in source.VolatileData.get_Branch(path))
                        if (!((IGH_ParamCore)this).AppendData(item, path, out var error))
                            ((GH_ActiveObject)(parent ?? this)).AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
            }
            OnVolatileDataCollected();
        }

        void IGH_ParamCore.ClearData() => VolatileData.Clear();

        bool IGH_ParamCore.AppendData(object data, GH_Path path, out string error)
        {
            error = null;
            T goo = null;
            try
            {
                if (data != null && !GH_Cast.Convert(data, out goo))
                    error = $"Data conversion failed from {GH_Cast.NameOf(data)} to {GH_Cast.NameOf(typeof(T))}";
            }
            catch (Exception e) { error = e.Message; }
            if (error == null) VolatileData.Append(goo, path);
            return error == null;
        }

        internal override IEnumerable<GH_DocumentObject> Upstream() => sources.Select(s => ((IGH_ParamCore)s).Parent ?? (GH_DocumentObject)s);
        internal override IEnumerable<GH_DocumentObject> Downstream() => recipients.Select(r => ((IGH_ParamCore)r).Parent ?? (GH_DocumentObject)r);
        internal override void Solve() => ((IGH_ParamCore)this).CollectData();
    }

    public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory, GH_ParamAccess.item) { }

        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();
        public int PersistentDataCount => PersistentData.DataCount;

        public override string InstanceDescription =>
            base.InstanceDescription + (PersistentDataCount == 0 ? "" : "\nPersistent data: " + string.Join(" ", PersistentData.Select(d => d?.ToString())));

        public void SetPersistentData(params object[] values) => SetPersistent(values);

        public void SetPersistentData(IEnumerable<T> values) => SetPersistent(values.Cast<object>());

        private void SetPersistent(IEnumerable<object> values)
        {
            PersistentData.Clear();
            foreach (var value in values)
            {
                if (value == null) PersistentData.Append(null);
                else if (GH_Cast.Convert(value, out T goo)) PersistentData.Append(goo);
                else throw new InvalidCastException($"Cannot convert {GH_Cast.NameOf(value)} to {GH_Cast.NameOf(typeof(T))}");
            }
            (parent ?? this).ExpireDownstream(new HashSet<GH_DocumentObject>());
        }

        public void ClearPersistentData()
        {
            PersistentData.Clear();
            (parent ?? this).ExpireDownstream(new HashSet<GH_DocumentObject>());
        }

        public void Script_ClearPersistentData() => ClearPersistentData();

        /// <summary>
        /// All three give up at once, returning cancel or false without asking anything;
        /// Grasshopper's persistent parameters use these to let the user pick values in Rhino or
        /// edit the stored collection.
        /// </summary>
        protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;
        protected virtual bool Prompt_ManageCollection(GH_Structure<T> values) => false;

        internal override void CollectLocalData()
        {
            foreach (var path in PersistentData.Paths) VolatileData.AppendRange(PersistentData.get_Branch(path), path);
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    public class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("0245bfa0-595e-4f8e-b520-da661e3e28af");
    }

    public class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("8c4b0d7d-bc91-4628-af97-1c4a50d98a52");
        /// <summary>
        /// Only stored: nothing here reads it, so no collected number is turned from degrees into
        /// radians, as Grasshopper does for angle inputs set to degrees.
        /// </summary>
        public bool UseDegrees { get; set; }
    }

    public class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("4c6ffdcd-b899-4420-9dcd-6940f8aa0b97");
    }

    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        public Param_Integer() : base("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("5621cc34-3cb6-46ca-9cd3-2b2f86cb137f");
    }

    public class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("dee34d17-bf15-44af-8874-8966dbc5c67c");
    }

    public class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("2f68a952-541c-4045-9ed6-4ba553b64a9f");
    }

    public class Param_Plane : GH_PersistentParam<GH_Plane>
    {
        public Param_Plane() : base("Plane", "Pln", "Contains a collection of three-dimensional planes", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("3f6a8c0d-2c18-4ed8-a0e4-029cfbd5e893");
    }

    public class Param_Curve : GH_PersistentParam<GH_Curve>
    {
        public Param_Curve() : base("Curve", "Crv", "Contains a collection of curves", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("67ae7c24-3639-4e42-8047-a2aa4faa71cb");
    }

    public class Param_Line : GH_PersistentParam<GH_Line>
    {
        public Param_Line() : base("Line", "Ln", "Contains a collection of line segments", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("ab54b7c4-edcd-4d54-8194-12d619638007");
    }

    public class Param_Arc : GH_PersistentParam<GH_Arc>
    {
        public Param_Arc() : base("Arc", "Arc", "Contains a collection of circular arcs", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("64c6aac5-d8ce-497e-849e-5a706af641f1");
    }

    public class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base("Colour", "Col", "Contains a collection of colours", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("28a5ab40-c4f2-480d-90b6-acab34f3b629");
    }

    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base("Data", "D", "Contains a collection of generic data", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("0b9340d1-a7b2-4bfa-9b03-857d3824d989");
    }

    public class Param_Surface : GH_PersistentParam<GH_Surface>
    {
        public Param_Surface() : base("Surface", "Srf", "Contains a collection of surfaces", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("15832f84-dad2-4a8f-aa09-12c81107d426");
    }

    public class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base("Mesh", "M", "Contains a collection of polygon meshes", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("92550e33-927b-4859-b72d-a8eaddea0b92");
    }
}
