/*
 * Keeps one controller per root Grasshopper document, which tracks the creator components and
 * owner parameters registered with it and moves their model objects to and from ConSteel through
 * ConnectionHandler. GetInstance creates a controller on first request and hooks it to the
 * document's SolutionEnd; after a solution, if the document is enabled, the live connection is on
 * and CSComponentSolved is set, the objects of all unlocked creators are sent. A send first
 * deletes objects on the receiving side, only those reported deletable when Modify is on and all
 * of them otherwise, then pastes the new objects and hands the returned ones back to their
 * creators by owner GUID. The same objects can instead be saved to an import file.
 */
using ConSteel.Connection;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.Serialization;
using Grasshopper.Kernel;
using ConSteelClassLib.Serialization.Desc;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;

namespace TeldaVel.Util
{
    public class IOController
    {

        /// <summary>
        /// Shared by every controller; GetInstance adds an entry the first time a document is
        /// requested.
        /// </summary>
        private static readonly Dictionary<GH_Document, IOController> instances=new Dictionary<GH_Document, IOController>();
        public bool liveConnection=false;
        /// <summary>
        /// Static, so modify mode is one setting for all documents at once.
        /// </summary>
        private static  bool s_modify = true;
        private static bool s_purge=false;
        public readonly GH_Document gH_Document = null;
        /// <summary>
        /// Turning modify mode on also clears s_purge; turning it off leaves s_purge unchanged.
        /// </summary>
        public static bool Modify 
        {
            get
            {
                return s_modify;
            }
            set
            {
                s_modify = value;
                if (value)
                {
                    s_purge = false;
                }
            }
        }
        /// <summary>
        /// Cleared right after each automatic send, so one flagged solution causes at most one
        /// send.
        /// </summary>
        public bool CSComponentSolved 
        { get;set; }

        public readonly List<IO_ModelObjectCreator> Components = new List<IO_ModelObjectCreator>();
        /// <summary>
        /// BaseCSParam's document hooks add and remove parameters here.
        /// </summary>
        public readonly List<IO_ModelObjectOwner> Parameters = new List<IO_ModelObjectOwner>();
        public readonly object lockList = new object();
        private IOController(GH_Document gH_Document)
        {
            this.gH_Document = gH_Document;
            // The handler is attached once per controller, because only GetInstance calls this
            // constructor and it creates at most one per document.
            this.gH_Document.SolutionEnd += GH_Document_SolutionEnd;
        }

        private void GH_Document_SolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            if(gH_Document.Enabled&&liveConnection&&CSComponentSolved)
            {
                SendThroughPipe();
                CSComponentSolved = false;
            }
            // Caches are cleared after every solution, whether or not anything was sent.
            GeometryCache.ClearCaches();
            
        }

        /// <summary>
        /// Loads the newly created ConSteel objects and sets the Parameters (ModelObjectResult) to return them.
        /// </summary>
        public void SynchroniseOwnedObjects()
        {
            // Catches run from specific to general, as C# requires; a failure is only shown in a
            // message box, and the new solution is then skipped.
            try
            {
                ConSteelModel model = ConnectionHandler.GetObjsByType();
                foreach (var component in Components)
                {
                    component.FillOwnedObjects(model);
                }

                // Expires the whole document so parameters output the refreshed objects.
                gH_Document.NewSolution(true);
            }
            catch (IOException e)
            {
                MessageBox.Show("Connection broken, exception message: " + e.Message);
            }
            catch (TimeoutException e)
            {
                MessageBox.Show("Connection time-out, make sure that ConSteel is running concurrently. \nexception message: " + e.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: "+ex.Message+"\nIf the issue persists, please report this to the developers including the following Stack trace: \n"+ex.StackTrace);
            }
        }
         /// <summary>
         /// Returns an instance of a <see cref="IOController"/> associated with the provided, <see cref="GH_Document"/>
         /// </summary>
         /// <param name="gH_Document"></param>
         /// <returns></returns>
        public static IOController GetInstance(GH_Document gH_Document)
        {
            if (gH_Document == null)
                return null;
            // Lazy creation: the first request for a document builds and stores its controller,
            // later ones return the same instance.
            if (!instances.ContainsKey(gH_Document))
                instances.Add(gH_Document, new IOController(gH_Document));
            return instances[gH_Document];
        }
        private void SaveImportFile(IEnumerable<ISerializable> objects = null, string path = "", Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null)
        {
            // Without objects, the current objects of all unlocked creators are saved.
            objects ??= CollectActualObjects();
            ConSteelModel model = new ConSteelModel();
            foreach (var item in objects)
            {
                model.Add(item as ModelObject);
            }
            SaveImportFile(model, path, duplicateGuidHandler);
        }
        public void SaveImportFile(ConSteelModel model = null, string path = "", Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null)
        {
            model ??= new ConSteelModel(CollectActualObjects().Cast<ModelObject>().ToList());

            // An empty path opens a save dialog; cancelling it leaves FileName empty, and the
            // method returns without writing.
            if (path == "")
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Save a ConSteel import file containing all ConSteel objects created in this document.",
                    Filter = "ConSteel import file|*.elrofen"
                };
                saveFileDialog.ShowDialog();
                path = saveFileDialog.FileName;
                if (path == "")
                    return;
            }
            // The extension is appended unless already present, so a chosen path of "model"
            // becomes "model." plus ElroFenFile.ElroFenExtension.
            if (path != "" &&
                Path.GetExtension(path) != "." + ElroFenFile.ElroFenExtension)
                path += "." + ElroFenFile.ElroFenExtension;
            // Relative paths resolve against the folder of the Grasshopper file, so the document
            // must already be saved to a path.
            if (!Path.IsPathRooted(path))
                path = Path.Combine(Path.GetDirectoryName(gH_Document.FilePath), path);

            // The viewport image is optional; when no view can be captured the file is saved with
            // a null preview.
            if (!TryGetPreviewPNG(out byte[] png)) { png = null; }

            ConnectionHandler.Save(model, path, pngPreview: png, handleDuplicateGuid: duplicateGuidHandler);
        }
        /// <summary>
        /// Takes a dictionary of <see cref="ISerializable"/> objects with their corresponding Guids and associates
        /// those with the corresponding <see cref="IO_ModelObjectCreator"/> owning them.
        /// </summary>
        /// <param name="savedObjs"></param>
        public void SetOwnedObjects(IReadOnlyDictionary<Guid, ISerializable> savedObjs)
        {
            Dictionary<Guid, IO_ModelObjectCreator> guidDictionary = new Dictionary<Guid, IO_ModelObjectCreator>();
            foreach (var component in Components)
            {
                // If two components share an InstanceGuid, the first one registered wins.
                if (!guidDictionary.ContainsKey(component.InstanceGuid))
                    guidDictionary.Add(component.InstanceGuid, component);
            }
            // A component's old objects are cleared once, just before its first new object is
            // registered, so components with nothing in this batch keep what they owned.
            HashSet<IO_ModelObjectCreator> clearedComponents = new HashSet<IO_ModelObjectCreator>();
            foreach (ISerializable item in savedObjs.Values)
            {
                // Items that are not ModelObject, or whose OwnerGuid matches no component, are
                // ignored.
                if (item is ModelObject modelObject && guidDictionary.ContainsKey(modelObject.OwnerGuid))
                {
                    IO_ModelObjectCreator component = guidDictionary[modelObject.OwnerGuid];
                    if (!clearedComponents.Contains(component))
                    {
                        component.ClearOwnedObjects();
                        clearedComponents.Add(component);
                    }
                    component.TryRegisterOwnedObject(modelObject);
                }
            }
        }
        /// <summary>
        /// Sends the provided selection of objects through the connection, then calls <see cref="SetOwnedObjects(IReadOnlyDictionary{Guid, ISerializable})"/> using the output of PasteObjs, to associate the created
        /// ConSteel objects with the corresponding creator components.
        /// </summary>
        /// <param name="objects">If null, the objects from all components in the Grasshopper document will be sent. Else, corresponding to  <see cref="IModelObject.InstanceGuid"/>, objects to be pasted in ConSteel.</param>
        /// <param name="timeout">The timeout value of the operation described above, if null it will set it to default by the receiver.</param>
        private void SendDictionaryThroughPipe(IReadOnlyDictionary<Guid, ISerializable> objects = null, TimeSpan? timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null)
        {
            // With no objects, everything from unlocked creators is sent with default settings and
            // the result is not used for ownership.
            if (objects==null)
            {
                if (Modify)
                    ConnectionHandler.DeleteObjects(CollectDeletableObjects());
                else
                    ConnectionHandler.DeleteAll();
                ConnectionHandler.SendModelToConSteel(new ConSteelModel(CollectActualObjects().Cast<ModelObject>().ToList()));
                return;
            }
            // Deletion comes before sending: in modify mode only objects reported deletable by
            // unlocked creators are removed, otherwise the whole receiving model is cleared.
            if (Modify)
                ConnectionHandler.DeleteObjects(CollectDeletableObjects());
            else
                ConnectionHandler.DeleteAll();

            IReadOnlyDictionary<Guid, ISerializable> savedObjects = ConnectionHandler.SendModelToConSteel(new ConSteelModel(objects.Values.Cast<ModelObject>().ToList()), timeout, duplicateGuidHandler);
            // The objects as saved by the receiver, keyed by GUID, are routed back to the creators
            // that own them.
            SetOwnedObjects(savedObjects);
        }

        public void SendThroughPipe(ConSteelModel model = null, TimeSpan? timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null)
        {
            model ??= new ConSteelModel(CollectActualObjects().Cast<ModelObject>().ToList());
            Dictionary<Guid, ISerializable> models = new Dictionary<Guid, ISerializable>();
            foreach (ModelObject item in model.AsList)
            {
                // A repeated InstanceGuid goes to the handler, which receives the dictionary so
                // far and the duplicate; without a handler Dictionary.Add throws ArgumentException
                // on the repeat.
                if (duplicateGuidHandler != null && models.ContainsKey(item.InstanceGuid))
                    duplicateGuidHandler(models, item);
                else
                    models.Add(item.InstanceGuid, item);
            }
            SendDictionaryThroughPipe(models, timeout, duplicateGuidHandler);
        }
        public void StartAnalysis(TimeSpan timeout)
        {
            ConnectionHandler.StartAnalysis(timeout);
        }
        public void StartDesign(TimeSpan timeout)
        {
            ConnectionHandler.StartDesign(timeout);
        }
        public void ExecuteDescript(TimeSpan timeout, string descriptCode)
        {
            ConnectionHandler.ExecuteDescript(timeout, descriptCode);
        }
        public void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile)
        {
            // This overload passes an empty variable dictionary, so the file runs with no
            // predefined variables.
            ConnectionHandler.ExecuteDescriptFile(timeout, descriptFile, new Dictionary<string, string>());
        }
        public void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile, Dictionary<string, string> predefinedVariables)
        {
            ConnectionHandler.ExecuteDescriptFile(timeout, descriptFile, predefinedVariables);
        }
        public static bool TryGetPreviewPNG(out byte[] png)
        {
            // Captures the active Rhino view at 1200 by 1200 pixels; a missing document, view or
            // capture yields false and a null array.
            Bitmap b = RhinoDoc.ActiveDoc?.Views?.ActiveView?.CaptureToBitmap(new Size(1200, 1200));
            if (b != null)
            {
                MemoryStream ms = new MemoryStream();
                b.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
                return true;
            }
            else
            {
                png = null;
                return false;
            }
        }
        private List<IModelObject> CollectActualObjects()
        {
            List<IModelObject> objects = new List<IModelObject>();

            foreach (var creator in Components)
            {
                // Locked creators are skipped; the rest append to one shared list, so its order
                // follows registration order in Components.
                if (creator.Locked)
                    continue;
                creator.SendActualCSObjects(objects);
            }
            return objects;
        }
        private List<IModelObject> CollectDeletableObjects()
        {
            List<IModelObject> deletableObjects= new List<IModelObject>();

            foreach (var creator in Components)
            {
                if (creator.Locked)
                    continue;
                creator.ReportDeletableObjects(deletableObjects);
            }
            return deletableObjects;
        }
        private List<Guid> CollectOwners()
        {
            List<Guid> owners = new List<Guid>();
            // Unlike the two collectors above, locked components are included.
            foreach (var item in Components)
            {
                owners.Add(item.InstanceGuid);
            }
            return owners;
        }
        internal void ToggleLiveConnection()
        {
            // Per controller, unlike the static Modify, so live sending is set for each document
            // separately.
            liveConnection=!liveConnection;
        }
    }
}
