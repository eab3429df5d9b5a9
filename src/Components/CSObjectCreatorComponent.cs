using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using TeldaVel.Parameters;
using TeldaVel.Util;
#region using ConSteel
using ConSteel.Resources;
using Grasshopper.Kernel.Special;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ConSteel.Serialization;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

#endregion

namespace TeldaVel.Components
{
	/// <summary>
	/// Base for components that create model objects of type T. It reuses previously owned objects
	/// across solutions and reports those that a solution no longer produces.
	/// </summary>
	public abstract class CSObjectCreatorComponent<T> : CSComponent, IO_ModelObjectCreator, IO_ModelObjectOwner
		where T : ICSModelObject
	{
		#region Versioning 

		private static string _previousInstanceGuidKey => "PreviousInstanceGuid";

		#endregion

		#region Read-Write

		public virtual void FillOwnedObjects(IDictionary<Type, List<CSModelObject>> model)
		{
			ownedCSObjects.Clear();
			// The previous list is discarded. Only objects of type T whose OwnerGuid equals this
			// instance's InstanceGuid are kept.
			ownedCSObjects.AddRange(model.GetObjectsByType<T>().Where(o => o.OwnerGuid == InstanceGuid).Select(o => o.AsCSModelObject));
		}


		#endregion

		#region Variables

		private static readonly string OwnedObjectsKey = "OwnedObjects";

		#endregion
		#region Properties

		public IEnumerable<ICSModelObject> OwnedCSObjects => ownedCSObjects;

		#endregion
		#region New


		#endregion

		#region Constructors

		public CSObjectCreatorComponent(string name, string nickName, string description, string category,
			string subCategory) : base(name, nickName, description, category, subCategory)
		{ /* empty */ }

		#endregion


		#region Object creation - bool readyToAppend

		private Guid _prevInstanceGuid = Guid.Empty;
		/// <summary>
		///     List containing references to the objects referenced in all instances of this component in the current
		///     gh definition. Should be updated after every solution.
		///     IMPORTANT: The list is guaranteed to contain ALL objects created by the component exactly once, but can
		///     contain OTHER objects not created by this component! Always check object ownership!
		/// </summary>
		protected readonly List<ICSModelObject> ownedCSObjects = new List<ICSModelObject>();

		/// <summary>
		/// A HashSet, so an object returned twice in one solution is counted once in the
		/// modifyIndex set by AfterSolveInstance.
		/// </summary>
		protected readonly HashSet<ICSModelObject> actualCSObjects = new HashSet<ICSModelObject>();

		protected sealed override void BeforeSolveInstance()
		{
			base.BeforeSolveInstance();
			if (GH_DocumentRoot != null)
			{
				var controller = IOController.GetInstance(GH_DocumentRoot);
				lock (controller.lockList)
				{
					// a hibrid solution: 
					// - only invalidate access to the doc when making changes to it (which is necessary for correct write access syncronisation
					// - read-only operations are not sync'd for performance reasons
					controller.Components.Remove(this);
					controller.Components.Add(this);
					controller.CSComponentSolved = true;
				}
			}

			// Reset per solution: reuse restarts from owned object 0, and the produced set is
			// rebuilt.
			actualCSObjects.Clear();
			modifyIndex = 0;
			BeforeSolveInstanceDerived();
		}

		/// <summary>
		///     This method needs to be overridden by derived classes to implement additional behaviour before solving the
		///     component.
		/// </summary>
		protected virtual void BeforeSolveInstanceDerived()
		{
		}

		protected sealed override void SolveInstance(IGH_DataAccess DA)
		{
			// Saved so that an invalid result can undo any reuse step taken by the derived solve.
			// The owned object it touched is then offered to the next iteration.
			var oldModifyIndex = modifyIndex;

			var result = SolveInstanceDerived(DA);
			if (result == null)
				return;
			// An invalid result is neither owned nor output.
			if (!result.Value.IsValid())
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					$"Warning: created {typeof(T)} with following index is invalid: " + DA.Iteration);
				modifyIndex = oldModifyIndex;
				return;
			}

			// The owner is set only for valid results. FillOwnedObjects filters on this GUID when
			// objects are loaded back.
			result.Value.AsCSModelObject.SetOwnerGuid(InstanceGuid);
			actualCSObjects.Add(result.Value);
			DA.SetData(0, result);
		}

		/// <summary>
		///     Performs tasks which are always necessary after every solution.
		/// </summary>
		protected sealed override void AfterSolveInstance()
		{
			// Overwrites the reuse counter with the number of distinct objects produced.
			// ReportDeletableObjects treats owned objects from this index on as deletable. For
			// example, with 5 owned and 3 produced, owned[3] and owned[4] are reported.
			modifyIndex = actualCSObjects.Count;
			base.AfterSolveInstance();
			AfterSolveInstanceDerived();
		}

		/// <summary>
		///     This method needs to be overidden by derived classes to represent behaviour
		///     which needs to take place after every solution.
		/// </summary>
		protected virtual void AfterSolveInstanceDerived()
		{
		}

		#endregion


		protected abstract Grasshopper.Kernel.Types.GH_Goo<T> SolveInstanceDerived(IGH_DataAccess DA);
		// Every object owned and created by this component instance is created in the same order as they appear in the collection OwnedCSObject of base type GH_CSComponent
		// (This is true for all components derived from GHC_CSObjectCreatorComponent). The (partial) order o OwnedCSObject is as follows:
		// 1.Components are solved before every solution, and the constructed objects are added to the OwnedCSObjects colletion in the order of creation. This will typically be at the enf of the collection. (newly created objects are added to the end of the collection list)
		// 2.During solution, every time an object of this collection is modified, it's index is information is stored
		// 3.After solution, every object after this index is removed from the OwnedCSObjects collection.
		// So, the modification indexes are information is used to ensure consstency in our OwnedCSObject collection.

		protected int modifyIndex;

		#region Inner, non-GH methods for holder management (for compatibility across different grasshopper components)

		/// <summary>
		///     This method sends the objects created by this component instance to the list that the sour method kept for
		///     giving to his caller method. That way, the run method is not needed to make an's clear who's an owner of each
		///     object, the method saves owner information.
		/// </summary>
		/// <param name="ghDocCSObjects">An (aready existing) collection that will have the objects appended that are owned by this component instance</param>
		public void SendActualCSObjects(List<ICSModelObject> ghDocCSObjects)
		{
			// Ownership is rebuilt from the latest solution only. The caller's list is appended to
			// and never cleared.
			ownedCSObjects.Clear();
			foreach (var csObject in actualCSObjects)
			{
				ghDocCSObjects.Add(csObject);
				ownedCSObjects.Add(csObject);
			}
		}

		/// <summary>
		///     Registers the given object as owned by this component instance, if it was created during the latest
		///     solution of the component.
		/// </summary>
		/// <param name="obj">The object to register</param>
		public void TryRegisterOwnedObject(ICSModelObject obj)
		{
			// Objects not produced in the latest solution are ignored.
			if (actualCSObjects.Contains(obj))
				ownedCSObjects.Add(obj);
		}

		/// <summary>
		///     This method needs to be called by the root of all ModelObjectCreator components that appear in a given
		///     Grasshopper document, upon the end of the solution of a certain components. Since this method is always called
		///     after every solution by the roots of the ModelObjectCreator components of the document, it's ensured that the
		///     list ghDocDeletableCSObjects will contain references to objects of the components that are not currently part of
		///     this solution. In the future, these objects will have to be removed from the model history, as they were
		///     replaced by objects already registered in the changes model is in the command pipe.
		/// </summary>
		/// <param name="ghDocDeletableCSObjects">This is the collection of all owned CSObject for which the latest solution has no solved these objects.</param>
		/// <returns>The list (argument) will contain a view of all objects that were not owned by this specific solution of the component, but were present in an earlier one.</returns>
		public void ReportDeletableObjects(List<ICSModelObject> ghDocDeletableCSObjects)
		{
			// Only meaningful after AfterSolveInstance has set modifyIndex. If modifyIndex is at
			// least Count, nothing is added.
			for (var i = modifyIndex; i < ownedCSObjects.Count; i++) ghDocDeletableCSObjects.Add(ownedCSObjects[i]);
		}

		#endregion



		#region Context menu item override Derived methods

		/// <summary>
		///     This method -if exists- is bound to the context menu item with text of:
		///     Synchronise owned objects with currently open ConSteel model
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		public void a_GetOwnedObjects(object sender, EventArgs e)
		{
			if (GH_DocumentRoot != null)
				IOController.GetInstance(GH_DocumentRoot).SynchroniseOwnedObjects();
		}

		/// <summary>
		///     This method -if exists- is bound to the context menu item with text of:
		///     Generate JSON file so that it can be imported to ConSteel
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		public void a_SaveFileClicked(object sender, EventArgs e)
		{
			if (GH_DocumentRoot != null)
				IOController.GetInstance(GH_DocumentRoot).SaveImportFile(null, "");
		}

		/// <summary>
		///     This method -if exists- is bound to the context menu item with text of:
		///     Send update to currently open ConSteel model
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		public void a_SendPipeClicked(object sender, EventArgs e)
		{
			if (GH_DocumentRoot != null)
				IOController.GetInstance(GH_DocumentRoot).SendThroughPipe(null);
		}

		/// <summary>
		///     This event is raised when the user clicks on the context menu item with text of:
		///     Generate JSON file so that it can be imported to ConSteel
		/// </summary>
		public event EventHandler OnSaveFileClicked;

		/// <summary>
		///     This event is raised when the user clicks on the context menu item with text of:
		///     Send update to currently open ConSteel model
		/// </summary>
		public event EventHandler OnSendPipeClicked;

		/// <summary>
		///     This event is raised when the user clicks on the context menu item with text of:
		///     Synchronise owned objects with currently open ConSteel model
		/// </summary>
		public event EventHandler OnGetOwnedObjects;

		/// <summary>
		///     Appends the derived class' context menu items to the currently open context meu
		/// </summary>
		/// <param name="menu">The currently open context menu</param>
		protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
		{
			// first append base items
			base.AppendAdditionalComponentMenuItems(menu);

			// THEN append both this, and the global items.
			// this has to come first (otherwise app crash!), which is pretty counterintutive for me

			OnGetOwnedObjects = new EventHandler(a_GetOwnedObjects);
			// The event field is replaced each time the menu opens, so handlers do not accumulate.
			Menu_AppendItem(menu, "Synchronise owned objects with currently open ConSteel model.", OnGetOwnedObjects);

			GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
		}

		#endregion

		#region Grasshopper deletion method (RemovedFromDocument)

		/// <summary>
		///     This method handles giving up the ownership of all the objects created by this component instance, when the
		///     component is deleted. This goes by notifying the IO controller module of the component deletion, so that it can
		///     restart the solution propcess.
		/// </summary>
		/// <param name="document">the ghdocument the components belongs to (redundant information)</param>
		public override void RemovedFromDocument(GH_Document document)
		{
			// Only removes this component from the controller. Its owned objects stay in
			// ownedCSObjects.
			IOController.GetInstance(GH_DocumentRoot)?.Components?.Remove(this);
		}

		#endregion

		#region ReadWrite Methods - Grasshopper ----------------------------

		public override bool Write(GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override bool Read(GH_IReader reader)
		{
			return base.Read(reader);
		}

		#endregion

		public void ClearOwnedObjects()
		{
			ownedCSObjects.Clear();
		}
	}
}
