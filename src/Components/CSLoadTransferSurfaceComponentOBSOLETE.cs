/*
 * Holds a retired load-transfer-surface component, the upgrader that replaces it on the canvas,
 * and a component that wraps a load transfer surface into a diaphragm. The upgrader swaps the old
 * component for the one with the UpgradeTo id, then cuts that component's inputs down to the first
 * six. The retired component still registers its ten inputs and one output, but each solve only
 * reports an error and yields nothing. The diaphragm component follows the base creator flow: it
 * reuses owned objects in order through modifyIndex and returns a wrapped Diaphragm, which the
 * base class validates, marks as owned and outputs.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components
{
	public class CSLoadTransferSurfaceComponentUpgrader : IGH_UpgradeObject
	{
		public DateTime Version => new DateTime(2020, 6, 26, 14, 0, 0);

		/// <summary>
		/// The source id is read from the retired component's static property, so the upgrader and
		/// the component always agree on it.
		/// </summary>
		public Guid UpgradeFrom => CSLoadTransferSurfaceComponentOBSOLETE.ComponentGuidStatic;

		public Guid UpgradeTo => new Guid("9c821071-2228-4290-8a8a-ac6df7ee29ab");

		public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
		{
			// SwapComponents puts a new instance of the UpgradeTo component in place of the old
			// one. A null result means no swap happened, and that null is passed back to the
			// caller.
			var newComp = GH_UpgradeUtil.SwapComponents((IGH_Component)target, this.UpgradeTo);
			if (newComp == null) return null;

			// Keeps only inputs 0 to 5 of the new component. With ten inputs, indices 6 to 9 are
			// unregistered. ToList copies the selection first, because unregistering while
			// Params.Input is being enumerated would change the collection and shift the indices
			// that IndexOf returns.
			foreach (var p in newComp.Params.Input.Where(p => newComp.Params.Input.IndexOf(p) > 5 ).ToList())
            {
				newComp.Params.UnregisterInputParameter(p);
            }

			return newComp;
		}
	}

	#region OBSOLETE Component CSLoadTransferSurfaceComponentOBSOLETE
	[Obsolete]
	public class CSLoadTransferSurfaceComponentOBSOLETE : CSObjectCreatorComponent<LoadTransferSurface>
	{
		#region Constructors

		public CSLoadTransferSurfaceComponentOBSOLETE()
			: base("Load Transfer Surface", "CSLoadTransferSurface",
				"Creates a Load Transfer Surface object in ConSteel model.",
				"Pangolin", "Load")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		#endregion

		#region Parameters

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// index always holds the position of the parameter just added, so at the Beams step
			// pManager[index] is input 3. Each AddX call must be followed by an increment, or
			// Optional would be set on the wrong input.
			var index = 0;
			pManager.AddTextParameter("Name", "N", "Name of the created object in ConSteel model.", 
				 GH_ParamAccess.item, "");
			index++;

			pManager.AddParameter(new CSPolygonParam(),
				"Polygon", "P", "The ConSteel Polygon which describes the load transfer surface.",
				GH_ParamAccess.item);		
			index++;

			pManager.AddBooleanParameter("SelectedBeams", "SB",
				"If set to true, only the beams provided in the next parameter will be considered for load distribution. If set to false, the next parameter is not taken into account.",
				GH_ParamAccess.item, false);
			index++;

			pManager.AddParameter(new CSBeamParam(), "Beams", "B",
				"If SelectedBeams is true, the load will only be distributed to the beams specified here." +
				"If SelectedBeams is false, this is param is not taken into account, and ConSteel will distribute the load among all beams overlapping the surface.",
				GH_ParamAccess.list);
			// Beams is optional because it only matters when SelectedBeams is true. The other
			// inputs get default values instead.
			pManager[index].Optional = true;
			index++;

			pManager.AddNumberParameter("EccZ [mm]", "EZ", "Load eccentricity in Z direction in mm-s.",
				GH_ParamAccess.item, 0);
			index++;

			pManager.AddBooleanParameter("UniformDistribution", "UD",
				"If set to true, the loads will be uniformly distributed", GH_ParamAccess.item, true);
			index++;

			pManager.AddBooleanParameter("EndPtsLoadedBars", "EP",
				"If set to true, for purposes of load distribution, the endpoints of bars are taken into account. (Including common points of continous bars). Only has effect if UniformDistribution is false.",
				GH_ParamAccess.item, false);
			index++;

			pManager.AddBooleanParameter("IntPtsLoadedBars", "IB",
				"If set to true, for purposes of load distribution, the intersection points of loaded bars are taken into account. Only has effect if UniformDistribution is false.",
				GH_ParamAccess.item, false);
			index++;

			pManager.AddBooleanParameter("IntPtsUnloadedOnSurf", "IUS",
				"If set to true, for purposes of load distribution, the intersection points of loaded bars with unloaded bars laying in the surface are taken into account. Only has effect if UniformDistribution is false.",
				GH_ParamAccess.item, false);
			index++;

			pManager.AddBooleanParameter("IntPtsUnloadedNotOnSurf", "IUNS",
				"If set to true, for purposes of load distribution, the intersection points of loaded bars with unloaded bars Not laying in the surface are taken into account. Only has effect if UniformDistribution is false.",
				GH_ParamAccess.item, false);
			index++;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new CSLoadTransferSurfaceParam(), "CSLoadTransferSurface", "LTS", "Represents a Load Transfer Surface in ConSteel model",
					GH_ParamAccess.item);
		}

		protected override GH_Goo<LoadTransferSurface> SolveInstanceDerived(IGH_DataAccess DA)
		{
			// Returning null makes the base SolveInstance return before validation, ownership or
			// output, so this component never produces an object.
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Obsolete component. Please upgrade the components using Grasshopper's Solution -> Upgrade Components menu option");
			return null;
		}

		#endregion

		protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadTransferSurfaceComponent;

		/// <summary>
		///     Gets the unique ID for this component.
		/// </summary>
		public static Guid ComponentGuidStatic => new Guid("80c3b6c7-e2a6-4eef-a16c-c73b88148389");
		public override Guid ComponentGuid => ComponentGuidStatic;
	}
	#endregion

	#region CSDiaphragmComponent
	public class CSDiaphragmComponent : CSObjectCreatorComponent<Diaphragm>
	{
		public CSDiaphragmComponent() : base("Diaphragm", "Diaphragm", "Represents a Diaphragm Object in ConSteel model", "Pangolin", "Structural")
		{ /* empty */}

		public override Guid ComponentGuid => new Guid("87851575-7bf7-4df3-8ab6-dabc930cfac2");

		protected override Bitmap Icon => Properties.Resources.DiaphragmComponent;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			int index = 0;

			pManager.AddTextParameter("Name", "N", "Name of the Diaphragm object. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
			index++;

			pManager.AddParameter(new CSLoadTransferSurfaceParam(), "LoadTransSurf", "L", "The Load Transfer Surface which should be treated as a structural diaphragm by ConSteel analysis.", GH_ParamAccess.item);
			index++;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddParameter( new DiaphragmParam(), "Diaphragm", "R", "The created ConSteel Diaphragm.", GH_ParamAccess.item);
		}

		protected override GH_Goo<Diaphragm> SolveInstanceDerived(IGH_DataAccess DA)
		{
			var index = 0;
			string name = null;
			CSLoadTransferSurfaceType loadTransferSurface = null;

			// With short-circuit evaluation, the surface input is not read if Name fails. Either
			// failure returns null, which the base class treats as no result for this iteration.
			if (!DA.GetData(index++, ref name) || !DA.GetData(index++, ref loadTransferSurface))
				return null;

			var lts = loadTransferSurface.Value;

			Diaphragm diaphragm;
			// modifyIndex is reset to 0 before each solution, so iteration k reuses the k-th owned
			// object while one exists. For example, with three owned diaphragms and five
			// iterations, iterations 0 to 2 update existing objects and iterations 3 to 4 create
			// new ones.
			if (modifyIndex < ownedCSObjects.Count)
			{
				// ownedCSObjects can hold objects this instance did not create, so reuse is
				// refused with an exception when the owner guid differs.
				if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// modifyIndex only advances on reuse. If the result then fails IsValid, the base
				// SolveInstance restores the previous value, so the next iteration reuses the same
				// slot.
				diaphragm = (Diaphragm)ownedCSObjects[modifyIndex++];
				diaphragm.Name = name;
				diaphragm.LoadTransferSurface = lts;
			}
			else
			{
				// A new diaphragm gets its owner guid from the base SolveInstance, and only after
				// it passes validation.
				diaphragm = new Diaphragm(lts, name);
			}
			return new DiaphragmType(diaphragm);
		}
	}
	#endregion
}
