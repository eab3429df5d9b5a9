// Stand-in for Grasshopper's application services (Grasshopper: Instances, CentralSettings, GH_ComponentServer; Grasshopper.Kernel: GH_AssemblyInfo, GH_AssemblyPriority), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;

namespace Grasshopper
{
    public delegate void CanvasFullNamesChangedEventHandler();

    public static class CentralSettings
    {
        private static bool canvasFullNames;

        public static event CanvasFullNamesChangedEventHandler CanvasFullNamesChanged;

        /// <summary>
        /// The value lives only in this static field for the running process; Grasshopper's
        /// CentralSettings keeps it in its settings, so it carries over to later sessions.
        /// </summary>
        public static bool CanvasFullNames
        {
            get => canvasFullNames;
            set
            {
                if (canvasFullNames == value) return;
                canvasFullNames = value;
                CanvasFullNamesChanged?.Invoke();
            }
        }
    }

    public static class Instances
    {
        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
    }

    public class GH_ComponentServer
    {
        private readonly Dictionary<string, Bitmap> categoryIcons = new Dictionary<string, Bitmap>();
        private readonly Dictionary<string, char> categorySymbols = new Dictionary<string, char>();
        private readonly Dictionary<Guid, IGH_DocumentObject> prototypes = new Dictionary<Guid, IGH_DocumentObject>();
        private readonly Dictionary<Assembly, GH_AssemblyInfo> libraries = new Dictionary<Assembly, GH_AssemblyInfo>();
        private readonly List<IGH_UpgradeObject> upgraders = new List<IGH_UpgradeObject>();
        private readonly List<string> loadErrors = new List<string>();

        internal GH_ComponentServer() { }

        public IReadOnlyDictionary<string, Bitmap> CategoryIcons => categoryIcons;
        public IReadOnlyDictionary<string, char> CategorySymbolNames => categorySymbols;
        public IReadOnlyDictionary<Guid, IGH_DocumentObject> ObjectProxies => prototypes;
        public IReadOnlyList<IGH_UpgradeObject> Upgraders => upgraders;
        public IReadOnlyList<string> LoadErrors => loadErrors;

        public void AddCategoryIcon(string category, Bitmap icon) => categoryIcons[category] = icon;
        public void AddCategorySymbolName(string category, char symbol) => categorySymbols[category] = symbol;

        public GH_AssemblyInfo FindAssemblyByObject(Guid id) =>
            prototypes.TryGetValue(id, out var proxy) && libraries.TryGetValue(proxy.GetType().Assembly, out var info) ? info : null;

        public IGH_DocumentObject EmitObject(Guid id) =>
            prototypes.TryGetValue(id, out var proxy) ? (IGH_DocumentObject)Activator.CreateInstance(proxy.GetType()) : null;

        public GH_AssemblyInfo LoadAssembly(string path) => LoadAssembly(Assembly.LoadFrom(path));

        public GH_AssemblyInfo LoadAssembly(Assembly assembly)
        {
            if (libraries.TryGetValue(assembly, out var known)) return known;
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var concrete = types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters).ToList();

            foreach (var type in concrete.Where(typeof(GH_AssemblyPriority).IsAssignableFrom))
                Create<GH_AssemblyPriority>(type, true)?.PriorityLoad();

            var info = concrete.Where(typeof(GH_AssemblyInfo).IsAssignableFrom).Select(t => Create<GH_AssemblyInfo>(t, true)).FirstOrDefault(i => i != null)
                       ?? new GH_AssemblyInfo();
            info.Location = new Uri(assembly.CodeBase).LocalPath; // the file it was loaded from, not a test runner's shadow copy
            libraries[assembly] = info;

            foreach (var type in concrete.Where(t => t.IsPublic || t.IsNestedPublic))
                if (typeof(IGH_DocumentObject).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var proxy = Create<IGH_DocumentObject>(type, false);
                    if (proxy == null) continue;
                    if (prototypes.ContainsKey(proxy.ComponentGuid))
                        loadErrors.Add($"{type.FullName}: ComponentGuid {proxy.ComponentGuid} already used by {prototypes[proxy.ComponentGuid].GetType().FullName}");
                    else prototypes[proxy.ComponentGuid] = proxy;
                }

            foreach (var type in concrete.Where(typeof(IGH_UpgradeObject).IsAssignableFrom))
                if (Create<IGH_UpgradeObject>(type, true) is IGH_UpgradeObject upgrader) upgraders.Add(upgrader);
            return info;
        }

        private T Create<T>(Type type, bool nonPublic) where T : class
        {
            try { return (T)Activator.CreateInstance(type, nonPublic); }
            catch (Exception e)
            {
                loadErrors.Add($"{type.FullName}: {(e.InnerException ?? e).GetType().Name}: {(e.InnerException ?? e).Message}");
                return null;
            }
        }
    }
}

namespace Grasshopper.Kernel
{
    public class GH_AssemblyInfo
    {
        public virtual string Name => null;
        public virtual string Version => null;
        public virtual Bitmap Icon => null;
        public virtual string Description => null;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => null;
        public virtual string AuthorContact => null;
        public string Location { get; internal set; }
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }
}
