// Stand-in for ConSteel's import-file format: the model objects as XML, written and read by reflection over their public properties (references as Guids).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using System.Xml.Linq;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.Serialization;
using ConSteel.Serialization.CSDBDeserialization;

namespace ConSteel.Connection
{
    internal static class ElrofenFormat
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Skipped = { nameof(ModelObject.InstanceGuid), nameof(ModelObject.OwnerGuid), nameof(ModelObject.Refs), nameof(ModelObject.AsModelObject), nameof(ModelObject.ExcludeFromSave) };

        // The model's objects with everything they reference and the parts that hang on them (haunches, taperings,
        // combination items, results, section items): back-reference holders of any kind but DIRECT and INDIRECT.
        internal static Dictionary<Guid, ISerializable> Collect(ConSteelModel model, Action<Dictionary<Guid, ISerializable>, IModelObject> handleDuplicateGuid)
        {
            var result = new Dictionary<Guid, ISerializable>();
            var seen = new HashSet<ModelObject>();
            var partTypes = Enum.GetValues(typeof(eReferenceType)).Cast<eReferenceType>()
                .Where(t => t != eReferenceType.DIRECT && t != eReferenceType.INDIRECT).ToList();
            var queue = new Queue<ModelObject>(model.AsList);
            while (queue.Count > 0)
            {
                var o = queue.Dequeue();
                if (o == null || !seen.Add(o)) continue;
                if (result.TryGetValue(o.InstanceGuid, out var other))
                {
                    if (handleDuplicateGuid == null) throw new DifferentObjectsWithSameGUIDException(o.InstanceGuid);
                    handleDuplicateGuid(result, o);
                    continue;
                }
                result.Add(o.InstanceGuid, o);
                foreach (var r in o.Refs) queue.Enqueue(r.Get);
                foreach (var t in partTypes)
                    foreach (var h in o.GetBackRefHoldersWhere<ModelObject>(t)) queue.Enqueue(h);
            }
            return result;
        }

        internal static XElement Write(string name, IEnumerable<ModelObject> objects, byte[] pngPreview)
        {
            var root = new XElement("elrofen", new XAttribute("version", 1));
            if (name != null) root.Add(new XAttribute("name", name));
            if (pngPreview != null) root.Add(new XElement("preview", Convert.ToBase64String(pngPreview)));
            foreach (var o in objects)
            {
                var e = new XElement("object", new XAttribute("type", o.GetType().FullName), new XAttribute("guid", o.InstanceGuid));
                if (o.OwnerGuid != Guid.Empty && !o.ExcludeFromSave) e.Add(new XAttribute("owner", o.OwnerGuid));
                WriteProperties(e, o, true);
                root.Add(e);
            }
            return root;
        }

        // public properties with a setter or holding a stored list, and, of model objects, the non-public ones with getter and setter
        static IEnumerable<PropertyInfo> Properties(Type type, bool modelObject) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod(true) != null && !(modelObject && Skipped.Contains(p.Name))
                            && (p.GetGetMethod() != null ? p.GetSetMethod() != null || typeof(IList).IsAssignableFrom(p.PropertyType) : modelObject && p.GetSetMethod(true) != null));

        // a list without setter is kept only when it is stored (the getter returns the same list each time)
        static bool Stored(PropertyInfo p, object o, object v) => p.GetSetMethod(true) != null || v != null && ReferenceEquals(v, p.GetValue(o));

        static void WriteProperties(XElement e, object o, bool modelObject)
        {
            foreach (var p in Properties(o.GetType(), modelObject))
            {
                object v;
                try { v = p.GetValue(o); if (!Stored(p, o, v)) continue; } catch { continue; }
                var pe = new XElement("p", new XAttribute("name", p.Name));
                WriteValue(pe, v);
                e.Add(pe);
            }
        }

        static void WriteValue(XElement e, object v)
        {
            switch (v)
            {
                case null: e.Add(new XAttribute("null", true)); break;
                case IModelObject m: e.Add(new XAttribute("ref", m.InstanceGuid)); break;
                case string s: e.Value = s; break;
                case IFormattable f when v.GetType().IsPrimitive || v is Guid || v is decimal: e.Value = f.ToString(v is double || v is float ? "R" : null, Inv); break;
                case bool b: e.Value = b ? "true" : "false"; break;
                case Enum en: e.Value = en.ToString(); break;
                case IList list:
                    foreach (var item in list)
                    {
                        var ie = new XElement("i");
                        WriteValue(ie, item);
                        e.Add(ie);
                    }
                    break;
                default: WriteProperties(e, v, false); break;
            }
        }

        internal static ConSteelModel Read(XElement root, ErrorLog log)
        {
            var created = new List<(ModelObject obj, XElement e)>();
            var byGuid = new Dictionary<Guid, ModelObject>();
            foreach (var e in root.Elements("object"))
            {
                var typeName = (string)e.Attribute("type");
                Guid.TryParse((string)e.Attribute("guid"), out var guid);
                var type = typeof(ModelObject).Assembly.GetType(typeName ?? "");
                if (type == null || !typeof(ModelObject).IsAssignableFrom(type) || type.IsAbstract)
                {
                    log.Errors.Add(new ObjError(guid, $"unknown object type '{typeName}'"));
                    continue;
                }
                try
                {
                    var o = (ModelObject)Create(type);
                    o.InstanceGuid = guid;
                    byGuid[guid] = o;
                    created.Add((o, e));
                }
                catch (Exception ex) { log.Errors.Add(new ObjError(guid, $"cannot create {type.Name}: {ex.Message}")); }
            }
            foreach (var (o, e) in created)
            {
                ReadProperties(o, e, byGuid, log, o.InstanceGuid);
                if (Guid.TryParse((string)e.Attribute("owner"), out var owner)) o.SetOwnerGuid(owner, false);
            }
            return new ConSteelModel(created.Select(c => c.obj).ToList()) { Name = (string)root.Attribute("name") };
        }

        static void ReadProperties(object o, XElement e, Dictionary<Guid, ModelObject> byGuid, ErrorLog log, Guid guid)
        {
            var props = Properties(o.GetType(), o is ModelObject).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var pe in e.Elements("p"))
            {
                var name = (string)pe.Attribute("name");
                if (name == null || !props.TryGetValue(name, out var p))
                {
                    log.Warnings.Add(new ObjError(guid, $"unknown property '{name}' of {o.GetType().Name}"));
                    continue;
                }
                try
                {
                    var v = ReadValue(pe, p.PropertyType, byGuid, log, guid);
                    if (p.GetSetMethod(true) != null) p.SetValue(o, v);
                    else if (p.GetValue(o) is IList target && v is IList items && !ReferenceEquals(target, items))
                    {
                        target.Clear();
                        foreach (var i in items) target.Add(i);
                    }
                }
                catch (Exception ex)
                {
                    log.Warnings.Add(new ObjError(guid, $"cannot read '{name}' of {o.GetType().Name}: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}"));
                }
            }
        }

        static object ReadValue(XElement e, Type type, Dictionary<Guid, ModelObject> byGuid, ErrorLog log, Guid guid)
        {
            if ((bool?)e.Attribute("null") == true) return null;
            var refAttr = (string)e.Attribute("ref");
            if (refAttr != null)
            {
                if (Guid.TryParse(refAttr, out var r) && byGuid.TryGetValue(r, out var target)) return target;
                log.Warnings.Add(new ObjError(guid, $"missing referenced object {refAttr}"));
                return null;
            }
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string)) return e.Value;
            if (t.IsEnum) return Enum.Parse(t, e.Value);
            if (t == typeof(Guid)) return Guid.Parse(e.Value);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(e.Value, t, Inv);
            if (typeof(IList).IsAssignableFrom(t))
            {
                var itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments().FirstOrDefault() ?? typeof(object);
                var items = e.Elements("i").Select(i => ReadValue(i, itemType, byGuid, log, guid)).ToList();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var i in items) list.Add(i);
                return list;
            }
            var value = t.IsValueType ? Activator.CreateInstance(t) : Create(t);
            ReadProperties(value, e, byGuid, log, guid);
            return value;
        }

        // Parameterless constructor if there is one; else the shortest constructor that accepts default arguments;
        // else an empty instance run through its nearest base's parameterless constructor.
        static object Create(Type type)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            if (type.GetConstructor(all, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(type, true);
            foreach (var c in type.GetConstructors(all).OrderBy(c => c.GetParameters().Length))
                try { return c.Invoke(c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray()); }
                catch (TargetInvocationException) { }
            var o = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            for (var b = type.BaseType; b != null; b = b.BaseType)
            {
                var c = b.GetConstructor(all, null, Type.EmptyTypes, null);
                if (c != null) { c.Invoke(o, null); break; }
            }
            return o;
        }
    }
}
