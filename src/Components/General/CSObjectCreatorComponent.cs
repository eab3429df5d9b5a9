/*
 * Base for components that build one model object of type T per solve iteration and track which
 * objects in a model belong to them. The sealed BeforeSolveInstance registers the component with
 * the document's IOController and resets per-solve state. SolveInstance calls
 * SolveInstanceDerived, validates the result, stamps it with this component's InstanceGuid and
 * collects it. AfterSolveInstance then stores the count in modifyIndex. SendActualCSObjects,
 * TryRegisterOwnedObject and ReportDeletableObjects let a caller reconcile those objects with the
 * owned list. Menu handlers forward save, send and synchronise requests to the controller.
 */
using ConSteel.Serialization;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;

// ReSharper disable SuggestBaseTypeForParameter

namespace TeldaVel.Components.General {
    /// <summary>
    /// ConstructionStage of ModelPipe / Conversion between GH plugin and DotNET library
    /// </summary>
    public abstract class CSObjectCreatorComponent<T> : CSComponent, IO_ModelObjectCreator, IO_ModelObjectOwner, IGHDocumentRootAware where T : ConSteel.ModelObjects.IModelObject
    {
        /// <summary>
        /// Count of objects produced by the last completed solve. It is reset to 0 before each
        /// solve and set to actualCSObjects.Count after it, and it marks where
        /// ReportDeletableObjects starts in ownedCSObjects.
        /// </summary>
        protected int modifyIndex;

        private static string PreviousInstanceGuidKey => "PreviousInstanceGuid";

        private Guid _prevInstanceGuid = Guid.Empty;

        #region IO_CSObjectCreator
        /// <summary>
        /// Rebuilds the owned list from the model: every object of type T whose OwnerGuid equals
        /// this component's InstanceGuid, which SolveInstance stamps on each object it outputs.
        /// </summary>
        public virtual void FillOwnedObjects(ConSteel.ModelObjects.General.ConSteelModel model)
        {
            ownedCSObjects.Clear();

            ownedCSObjects.AddRange(
                    model.GetObjectList<T>()
                        .Where(o => o.OwnerGuid == InstanceGuid)
                        .Select(o => o.AsModelObject));
        }

        public event EventHandler OnSaveFileClicked;
        public event EventHandler OnSendPipeClicked;
        public event EventHandler OnGetOwnedObjects;

        /// <summary>
        /// Each menu handler does nothing when the component has no document root; otherwise it
        /// forwards to the IOController for that root.
        /// </summary>
        public void a_GetOwnedObjects(object sender, EventArgs e) {
            if (GH_DocumentRoot != null) {
                IOController.GetInstance(GH_DocumentRoot).SynchroniseOwnedObjects();
            }
        }

        public void a_SaveFileClicked(object sender, EventArgs e) {
            if (GH_DocumentRoot != null) {
                var ioController = IOController.GetInstance(GH_DocumentRoot);
                ioController.SaveImportFile();
            }
        }

        public void a_SendPipeClicked(object sender, EventArgs e) {
            if (GH_DocumentRoot != null) {
                var ioController = IOController.GetInstance(GH_DocumentRoot);
                ioController.SendThroughPipe();
            }
        }

        /// <summary>
        /// Replaces the owned list with the objects produced in the latest solve and appends the
        /// same objects to the caller's list.
        /// </summary>
        public void SendActualCSObjects(List<ConSteel.ModelObjects.IModelObject> ghDocCSObjects)
        {
            ownedCSObjects.Clear();
            foreach (var csObject in actualCSObjects)
            {
                ghDocCSObjects.Add(csObject);
                ownedCSObjects.Add(csObject);
            }
        }

        /// <summary>
        /// Only objects produced in the latest solve are accepted; anything else is ignored.
        /// </summary>
        public void TryRegisterOwnedObject(ConSteel.ModelObjects.IModelObject obj)
        {
            if (actualCSObjects.Contains(obj))
            {
                ownedCSObjects.Add(obj);
            }
        }

        /// <summary>
        /// Reports owned objects at position modifyIndex and beyond. For example, a solve that
        /// produced 3 objects sets modifyIndex to 3, so with 5 owned objects the ones at indices 3
        /// and 4 are added.
        /// </summary>
        public void ReportDeletableObjects(List<ConSteel.ModelObjects.IModelObject> ghDocDeletableCSObjects)
        {
            for (int i = modifyIndex; i < ownedCSObjects.Count; i++)
            {
                ghDocDeletableCSObjects.Add(ownedCSObjects[i]);
            }
        }


        /// <summary>
        /// Ordered list because ReportDeletableObjects reads it by index.
        /// </summary>
        protected readonly List<ConSteel.ModelObjects.IModelObject> ownedCSObjects = new List<ConSteel.ModelObjects.IModelObject>();
        /// <summary>
        /// Objects produced in the current solve, cleared in BeforeSolveInstance. Because it is a
        /// set, the same object added twice is kept once.
        /// </summary>
        protected readonly HashSet<ConSteel.ModelObjects.IModelObject> actualCSObjects = new HashSet<ConSteel.ModelObjects.IModelObject>();

        public IEnumerable<ConSteel.ModelObjects.IModelObject> OwnedCSObjects => ownedCSObjects;

        public override void RemovedFromDocument(GH_Document document)
        {
            var ioController = IOController.GetInstance(GH_DocumentRoot);
            ioController?.Components?.Remove(this);
        }

        #endregion

        public CSObjectCreatorComponent(string name, string nickName, string description, string category, string subCategory)
            : base(name, nickName, description, category, subCategory)
        {
        }

        /// <summary>
        /// Sealed so this bookkeeping always runs; derived classes hook in through
        /// BeforeSolveInstanceDerived, which runs last. Removing before adding, under the
        /// controller's lock, keeps a single entry for this component in the controller's list.
        /// </summary>
        protected sealed override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            if (GH_DocumentRoot != null)
            {
                var ioController = IOController.GetInstance(GH_DocumentRoot);
                lock (ioController.lockList)
                {
                    ioController.Components.Remove(this);
                    ioController.Components.Add(this);
                    ioController.CSComponentSolved = true;
                }
            }

            actualCSObjects.Clear();
            modifyIndex = 0;
            BeforeSolveInstanceDerived();
        }

        protected virtual void BeforeSolveInstanceDerived()
        {
        }

        /// <summary>
        /// Runs once per iteration. A null result means the derived class chose not to output, so
        /// nothing is recorded.
        /// </summary>
        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            var localModifyIndex = modifyIndex;

            var resultType = SolveInstanceDerived(DA);
            if (resultType == null)
            {
                return;
            }

            // An invalid result is reported with the iteration index, and modifyIndex goes back to
            // its value at entry. The object is then neither stamped, collected nor output.
            if (!resultType.Value.IsValid())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Warning: created " + typeof(T) + " with following index is invalid: " + DA.Iteration);
                modifyIndex = localModifyIndex;
                return;
            }

            // Stamping the owner GUID here is what lets FillOwnedObjects find the object in a
            // model later.
            resultType.Value.AsModelObject.SetOwnerGuid(InstanceGuid);
            actualCSObjects.Add(resultType.Value);

            DA.SetData(0, resultType);
        }

        protected abstract GH_Goo<T> SolveInstanceDerived(IGH_DataAccess DA);

        /// <summary>
        /// Runs after all iterations, so modifyIndex equals the number of valid objects this solve
        /// produced.
        /// </summary>
        protected sealed override void AfterSolveInstance()
        {
            modifyIndex = actualCSObjects.Count;
            base.AfterSolveInstance();
            AfterSolveInstanceDerived();
        }

        protected virtual void AfterSolveInstanceDerived()
        {
        }

        /// <summary>
        /// The handler is created each time the menu is built and attached to the synchronise item.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
            base.AppendAdditionalComponentMenuItems(menu);
            OnGetOwnedObjects = new EventHandler(a_GetOwnedObjects);
            Menu_AppendItem(menu, "Synchronise owned objects with currently open ConSteel model.", OnGetOwnedObjects);
            GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader) {
            return base.Read(reader);
        }

        public void ClearOwnedObjects() {
            ownedCSObjects.Clear();
        }
    }
}
