// Stand-in for ConSteel's model-object core (ConSteel.ModelObjects, ConSteel.ModelObjects.General): identity, ownership, references, layers and the model container, written from TeldaVel's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;

namespace ConSteel.ModelObjects
{
    public interface IGUID { }
    public interface IOwnedObject { Guid OwnerGuid { get; } }
    public interface IValidable { bool IsValid(); }
    public interface IName { string Name { get; set; } }
    public interface ILayered { Layer Layer { get; } }
    public interface ILocalCoordinateSystem { Plane? LocalCoordinateSystem { get; set; } }
    public interface IPortionable : IPortionFolderItem { }

    public interface IModelObject : IValidable, IGUID, IOwnedObject, ConSteel.Serialization.ISerializable
    {
        Guid InstanceGuid { get; }
        new Guid OwnerGuid { get; }
        ModelObject AsModelObject { get; }
    }

    public class ModelObjectReference
    {
        internal ModelObjectReference(ModelObject holder, string key, ModelObject target, eReferenceType type)
        { Holder = holder; Key = key; Get = target; ReferenceType = type; }
        public ModelObject Get { get; }
        public eReferenceType ReferenceType { get; }
        internal ModelObject Holder { get; }
        internal string Key { get; }
    }
}

namespace ConSteel.ModelObjects.General
{
    using ConSteel.ModelObjects;

    public enum eReferenceType
    {
        DIRECT, INDIRECT, PARENT, TEMP, RefToOwner, RefToClonedOrigin, Section, SectionForMacro,
        SectionMacroWithoutCurveDivision, Roll, tUniSect, TopFlange, CombBase, Item_PolygonRefSectionList
    }

    public abstract class ModelObject : IModelObject, IName
    {
        // key -> reference (single-valued properties); key -> (getter, type) for list-valued properties
        readonly Dictionary<string, ModelObjectReference> refs = new Dictionary<string, ModelObjectReference>();
        readonly Dictionary<string, (Func<IEnumerable> items, eReferenceType type)> listRefs = new Dictionary<string, (Func<IEnumerable>, eReferenceType)>();
        readonly List<ModelObject> backRefHolders = new List<ModelObject>();

        public string Name { get; set; }
        public Guid InstanceGuid { get; set; } = Guid.NewGuid();
        public Guid OwnerGuid { get; private set; }
        internal bool ExcludeFromSave { get; set; }
        public ModelObject AsModelObject => this;

        public virtual bool IsValid() => true;

        // withChildren: also the objects linked to this one (forward references and back-reference holders; layers and materials
        // excepted) that had the same owner as this one, i.e. the objects built together with it.
        public void SetOwnerGuid(Guid ownerGuid, bool withChildren = true, bool excludeFromSave = false)
        {
            var previous = OwnerGuid;
            var seen = new HashSet<ModelObject>();
            void Set(ModelObject o)
            {
                if (!seen.Add(o) || o != this && (o.OwnerGuid != previous || o is Layer || o is Material.IMaterial)) return;
                o.OwnerGuid = ownerGuid;
                o.ExcludeFromSave = excludeFromSave;
                if (!withChildren) return;
                foreach (var r in o.Refs.Where(r => r.ReferenceType != eReferenceType.RefToOwner && r.ReferenceType != eReferenceType.RefToClonedOrigin))
                    Set(r.Get);
                foreach (var h in o.BackRefs(null)) Set(h);
            }
            Set(this);
        }

        public IEnumerable<ModelObjectReference> Refs =>
            refs.Values.Concat(listRefs.SelectMany(kv => kv.Value.items().OfType<IModelObject>()
                .Select((o, i) => new ModelObjectReference(this, kv.Key + "[" + i + "]", o.AsModelObject, kv.Value.type)))).ToList();

        public List<T> GetBackRefHoldersWhere<T>() => BackRefs(null).OfType<T>().ToList();
        public List<T> GetBackRefHoldersWhere<T>(eReferenceType referenceType) => BackRefs(referenceType).OfType<T>().ToList();

        IEnumerable<ModelObject> BackRefs(eReferenceType? type) =>
            backRefHolders.Distinct().Where(h => h.Refs.Any(r => r.Get == this && (type == null || r.ReferenceType == type))).ToList();

        // Registers (or replaces) the reference stored under key; property setters of subclasses call this.
        protected void SetRef(string key, IModelObject target, eReferenceType type = eReferenceType.DIRECT)
        {
            if (refs.TryGetValue(key, out var old)) { refs.Remove(key); old.Get.backRefHolders.Remove(this); }
            var t = target?.AsModelObject;
            if (t == null) return;
            refs[key] = new ModelObjectReference(this, key, t, type);
            t.backRefHolders.Add(this);
        }

        // Reads back the object stored under key by SetRef.
        protected T GetRef<T>(string key) => refs.TryGetValue(key, out var r) && r.Get is T t ? t : default;

        // Registers a list-valued reference property; the list is read live, so items added later count as forward references.
        // Back-references are recorded for the items present when this is called: call it again after changing the list.
        protected void SetRefs(string key, Func<IEnumerable> items, eReferenceType type = eReferenceType.DIRECT)
        {
            listRefs[key] = (items, type);
            foreach (var o in (items() ?? new object[0]).OfType<IModelObject>()) o.AsModelObject.backRefHolders.Add(this);
        }

        public static List<T> VisitTree<T>(ModelObject root, Func<ModelObject, T> visitor, eReferenceType stopAt)
        {
            var result = new List<T>();
            var seen = new HashSet<ModelObject>();
            void Visit(ModelObject o)
            {
                if (o == null || !seen.Add(o)) return;
                result.Add(visitor(o));
                foreach (var r in o.Refs.Where(r => r.ReferenceType != stopAt)) Visit(r.Get);
            }
            Visit(root);
            return result;
        }

        // Compares the public properties of this and other (and of the objects they reference under the same keys).
        public Dictionary<Guid, global::ModelComparer.Diffs.ObjectDiff> Diff(ModelObject other)
        {
            var result = new Dictionary<Guid, global::ModelComparer.Diffs.ObjectDiff>();
            var seen = new HashSet<ModelObject>();
            void Compare(ModelObject a, ModelObject b)
            {
                if (a == null || b == null || !seen.Add(a)) return;
                var diffs = new List<string>();
                if (a.GetType() != b.GetType()) diffs.Add($"Type: {a.GetType().Name} != {b.GetType().Name}");
                else
                    foreach (var p in a.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                    {
                        if (p.Name == nameof(Refs) || typeof(IModelObject).IsAssignableFrom(p.PropertyType) || typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string)) continue;
                        object va = p.GetValue(a), vb = p.GetValue(b);
                        if (!SameValue(va, vb)) diffs.Add($"{p.Name}: {va} != {vb}");
                    }
                if (diffs.Count > 0) result[a.InstanceGuid] = new global::ModelComparer.Diffs.ObjectDiff(diffs);
                var bRefs = b.Refs.ToDictionary(r => r.Key);
                foreach (var r in a.Refs)
                    if (bRefs.TryGetValue(r.Key, out var rb)) Compare(r.Get, rb.Get);
                    else result[a.InstanceGuid] = new global::ModelComparer.Diffs.ObjectDiff(new List<string> { $"{r.Key}: missing" });
            }
            Compare(this, other);
            return result;
        }

        // plain values by Equals; other objects that are no model objects or lists (such as a layer's style) by their public properties
        static bool SameValue(object a, object b) =>
            Equals(a, b) || a != null && b != null && a.GetType() == b.GetType() && a.GetType().IsClass && !(a is string) && !(a is IEnumerable) && !(a is IModelObject)
            && a.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).All(p => SameValue(p.GetValue(a), p.GetValue(b)));

        public override string ToString() => $"{GetType().Name} {Name}";
    }

    public class Style
    {
        public ConSteel.MathObjects.Color Color { get; set; } = new ConSteel.MathObjects.Color(255, 128, 128, 128);
    }

    public class Layer : ModelObject, ILocalCoordinateSystem
    {
        public Layer() { }
        public Layer(string name, bool visible, bool locked, bool useTypeStyle, Guid ownerGuid)
        {
            Name = name; Visible = visible; Locked = locked; UseTypeStyle = useTypeStyle;
            SetOwnerGuid(ownerGuid);
        }
        public bool Visible { get; set; } = true;
        public bool Locked { get; set; }
        public bool UseTypeStyle { get; set; } = true;
        public Style Style { get; set; } = new Style();
        public Plane? LocalCoordinateSystem { get; set; }
    }

    public abstract class ModelObjectWithLayer : ModelObject, ILayered
    {
        public Layer Layer { get => GetRef<Layer>(nameof(Layer)); set => SetRef(nameof(Layer), value, eReferenceType.INDIRECT); }

        // takes the layer of another object
        public void SetLayer(ModelObjectWithLayer layerSource, bool recursive) => SetLayer(layerSource?.Layer, recursive);

        public void SetLayer(Layer layer, bool recursive)
        {
            var seen = new HashSet<ModelObject>();
            void Set(ModelObject o)
            {
                if (!seen.Add(o)) return;
                if (o is ModelObjectWithLayer l) l.Layer = layer;
                if (recursive)
                    foreach (var r in o.Refs.Where(r => !(r.Get is Layer) && r.ReferenceType != eReferenceType.RefToOwner && r.ReferenceType != eReferenceType.RefToClonedOrigin))
                        Set(r.Get);
            }
            Set(this);
        }
    }

    public class ConSteelModel
    {
        readonly List<ModelObject> objects = new List<ModelObject>();

        public ConSteelModel() { }
        public ConSteelModel(List<ModelObject> objects) => Add(objects);

        public string Name { get; set; }
        public List<ModelObject> AsList => objects.ToList();
        public Dictionary<Type, List<ModelObject>> AsDictionary =>
            objects.GroupBy(o => o.GetType()).ToDictionary(g => g.Key, g => g.ToList());
        public bool IsValid => objects.All(o => o.IsValid());

        public void Add(ModelObject modelObject)
        {
            if (modelObject != null && !objects.Contains(modelObject)) objects.Add(modelObject);
        }

        public void Add(IEnumerable<ModelObject> modelObjects)
        {
            foreach (var o in modelObjects ?? Enumerable.Empty<ModelObject>()) Add(o);
        }

        public List<T> GetObjectList<T>() => objects.OfType<T>().ToList();

        // Drops portion and folder items whose objects are not in the model.
        public void FixHangingPortionItems()
        {
            var present = new HashSet<ModelObject>(objects);
            foreach (var o in objects)
            {
                if (o is ModelPortion mp && mp.Items != null) mp.Items = mp.Items.Where(i => !(i is ModelObject m) || present.Contains(m)).ToList();
                if (o is PortionFolder pf && pf.Items != null) pf.Items = pf.Items.Where(i => !(i is ModelObject m) || present.Contains(m)).ToList();
            }
        }
    }
}

namespace ConSteel.MathObjects
{
    public struct Color
    {
        public Color(byte a, byte r, byte g, byte b) { ARGB = (a << 24) | (r << 16) | (g << 8) | b; }
        public int ARGB { get; set; }
    }
}

namespace ModelComparer.Diffs
{
    public class ObjectDiff
    {
        public ObjectDiff(List<string> diffs) { Diffs = diffs; }
        public List<string> Diffs { get; }
    }
}
