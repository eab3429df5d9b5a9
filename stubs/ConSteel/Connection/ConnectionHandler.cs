// Stand-in for ConSteel's connection (ConSteel.Connection): .elrofen import files on disk, and an in-process session in place of the running ConSteel program (it keeps what is sent and computes no analysis).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using ConSteel.Serialization;
using ConSteel.Serialization.CSDBDeserialization;
using ConSteelClassLib.Serialization.Desc;

namespace ConSteel.Connection
{
    public static class ElroFenFile
    {
        public const string ElroFenExtension = "elrofen";
    }

    public static class ConnectionHandler
    {
        // the session: objects stored by "ConSteel", and the requests it received (analysis, design, Descript)
        static readonly Dictionary<Guid, ModelObject> stored = new Dictionary<Guid, ModelObject>();
        public static readonly List<string> Requests = new List<string>();

        static readonly Dictionary<ObjectType, Type[]> types = new Dictionary<ObjectType, Type[]>
        {
            { ObjectType.OBJL_LINE, new[] { typeof(Line) } }, { ObjectType.OBJL_ARC, new[] { typeof(Arc) } }, { ObjectType.OBJL_POLYGON, new[] { typeof(Polygon) } },
            { ObjectType.OBJL_STEEL, new[] { typeof(ISteel) } }, { ObjectType.OBJL_SECTION, new[] { typeof(Section) } }, { ObjectType.OBJL_RELEASE, new[] { typeof(Release) } },
            { ObjectType.OBJL_BEAM, new[] { typeof(Beam) } }, { ObjectType.OBJL_PLATE, new[] { typeof(Plate) } }, { ObjectType.OBJL_SUPPORT_MODEL, new[] { typeof(Support) } },
            { ObjectType.OBJL_SUPPORT_POINT, new[] { typeof(SupportPoint) } }, { ObjectType.OBJL_SUPPORT_EDGE, new[] { typeof(SupportEdge) } },
            { ObjectType.OBJL_SUPPORT_PLATE, new[] { typeof(SupportPlate) } }, { ObjectType.OBJL_LINK, new[] { typeof(Link) } },
            { ObjectType.OBJL_RIGID_BODY, new[] { typeof(RigidBody) } }, { ObjectType.OBJL_DIAPHRAGM, new[] { typeof(Diaphragm) } },
            { ObjectType.OBJL_STRUCTURAL_GROUP, new[] { typeof(StructuralGroup) } }, { ObjectType.OBJL_LOAD_GROUP, new[] { typeof(LoadGroup) } },
            { ObjectType.OBJL_LOAD_CASE, new[] { typeof(LoadCase) } }, { ObjectType.OBJL_LOAD_COMBINATION, new[] { typeof(LoadCombination), typeof(LoadCombItem) } },
            { ObjectType.OBJL_NODE_LOAD, new[] { typeof(NodeLoad) } }, { ObjectType.OBJL_LINE_LOAD, new[] { typeof(LineLoad) } },
            { ObjectType.OBJL_LTS, new[] { typeof(LoadTransferSurface) } }, { ObjectType.OBJL_SURFACE_LOAD, new[] { typeof(SurfaceLoad) } },
        };

        public static void Save(ConSteelModel model, string path, byte[] pngPreview = null, Action<Dictionary<Guid, ISerializable>, IModelObject> handleDuplicateGuid = null)
        {
            var objects = ElrofenFormat.Collect(model, handleDuplicateGuid).Values.OfType<ModelObject>();
            new XDocument(ElrofenFormat.Write(model.Name, objects, pngPreview)).Save(path);
        }

        public static ConSteelModel LoadImportFile(string path, out IErrorLog errorLog)
        {
            var log = new ErrorLog();
            errorLog = log;
            XElement root;
            try { root = XDocument.Load(path).Root; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException)
            {
                log.Errors.Add(new ObjError(Guid.Empty, $"cannot read {path}: {e.Message}"));
                return new ConSteelModel();
            }
            if (root?.Name != "elrofen")
            {
                log.Errors.Add(new ObjError(Guid.Empty, $"{path} is not an {ElroFenFile.ElroFenExtension} file"));
                return new ConSteelModel();
            }
            return ElrofenFormat.Read(root, log);
        }

        // Stores copies of the model's objects (as ConSteel keeps its own objects) and returns, by Guid, the objects it took,
        // as they were sent (the sender knows its objects by these; the copies stay the session's own).
        public static IReadOnlyDictionary<Guid, ISerializable> SendModelToConSteel(ConSteelModel model, TimeSpan? timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> handleDuplicateGuid = null)
        {
            var sent = ElrofenFormat.Collect(model, handleDuplicateGuid);
            var objects = sent.Values.OfType<ModelObject>();
            var log = new ErrorLog();
            var copies = ElrofenFormat.Read(ElrofenFormat.Write(model.Name, objects, null), log).AsList;
            if (log.Errors.Count > 0) throw new InvalidDataException(string.Join(Environment.NewLine, log.Errors));
            foreach (var o in copies) stored[o.InstanceGuid] = o;
            return sent;
        }

        public static void DeleteObjects(List<IModelObject> objects)
        {
            foreach (var o in objects) stored.Remove(o.InstanceGuid);
        }

        public static void DeleteAll() => stored.Clear();

        public static ConSteelModel GetObjsByType() => GetObjsByType(out _, null);

        // objectTypes null or holding OBJL_ALL: everything stored
        public static ConSteelModel GetObjsByType(out IErrorLog errorLog, List<ObjectType> objectTypes, TimeSpan timeout = default)
        {
            errorLog = new ErrorLog();
            var all = objectTypes == null || objectTypes.Contains(ObjectType.OBJL_ALL);
            var wanted = all ? null : objectTypes.Where(types.ContainsKey).SelectMany(t => types[t]).ToList();
            return new ConSteelModel(stored.Values.Where(o => all || wanted.Any(t => t.IsInstanceOfType(o))).ToList());
        }

        public static void StartAnalysis(TimeSpan timeout) => Requests.Add("analysis");

        public static void StartDesign(TimeSpan timeout) => Requests.Add("design");

        public static void ExecuteDescript(TimeSpan timeout, string descriptCode) => Requests.Add("descript: " + descriptCode);

        public static void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile, Dictionary<string, string> predefinedVariables)
        {
            if (!descriptFile.Exists) throw new FileNotFoundException("Descript file not found.", descriptFile.FullName);
            Requests.Add("descript file: " + descriptFile.FullName + string.Concat(predefinedVariables.Select(kv => $"; {kv.Key}={kv.Value}")));
        }
    }
}
