/*
 * Creates a beam elongation load from a name, a load case, a beam and a length change in
 * millimetres. The four inputs are registered and then read back by position in the same order. An
 * owned Elongation from earlier solves is reused and overwritten when one is available, otherwise
 * a new one is built. The result is tagged with this component's instance GUID and wrapped as the
 * output.
 */
using System;
using System.Windows.Forms;
using ConSteel.Constants;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Linq;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Result;
using TeldaVel.Util;

namespace TeldaVel.Components.Load
{
	public class ElongationComponent : CSObjectCreatorComponent<Elongation>
	{
		public ElongationComponent() : base(
			Resources.Strings.Loads.Elongation.ElongationComponent_Name,
			Resources.Strings.Loads.Elongation.ElongationNick,
			Resources.Strings.Loads.Elongation.ElongationComponent_Desc, "Pangolin", "05 | Load")
		{
		}

		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.BarLengthChangeComponent; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("c7127fb2-8463-4b08-b3cb-fa23f99f3021"); }
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{

			// The counter is never used here, but the order still matters: SolveInstanceDerived
			// reads indices 0 to 3 in this same order.
			int i = 0;
			pManager.AddTextParameter("Name", "N", "Name of the created elongation load.", GH_ParamAccess.item, "");
			i++;
			pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
			i++;
			pManager.AddParameter(new CSBeamParam(), "Beam", "B", "The beam on which this load should act.", GH_ParamAccess.item);
			i++;
			pManager.AddNumberParameter("dL [mm]", "dL", "Length change, in mm.", GH_ParamAccess.item, 0.0);
			i++;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new ElongationParam(), "Elongation", "E", "The created ConSteel Elongation Load.", GH_ParamAccess.item);
		}

		protected override GH_Goo<Elongation> SolveInstanceDerived(IGH_DataAccess DA)
		{
			string name = "";
			LoadCase loadCase = null;
			Beam beam = null;
			double dl = 0.0;

			int i = 0;
			if(!DA.GetData(i++, ref name)) { return null; }
			if(!DA.GetData(i++, ref loadCase)) { return null; }
			if(!DA.GetData(i++, ref beam)) { return null; }
			if(!DA.GetData(i++, ref dl)) { return null; }

			// An exact zero is rejected, so a missing change leaves any reused object untouched; a
			// tiny nonzero value such as 0.001 mm is accepted.
			if(dl == 0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
				return null;
			}

			Elongation newLoad = null;
			// The owned-object index works as in the surface load: reuse the current slot and
			// advance it, and throw if the slot belongs to another instance.
			if(modifyIndex < ownedCSObjects.Count)
			{
				if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid){ throw new Exception("Component instance-object owner object GUID mismatch!"); }
				newLoad = (Elongation) ownedCSObjects[modifyIndex++];
				newLoad.Name = name;
				newLoad.LoadCase = loadCase;
				newLoad.Beam = beam;
				// The length change is narrowed to float, so it keeps only about seven significant
				// digits.
				newLoad.DeltaLength = (float)dl;
			}
			else
			{
				newLoad = new Elongation()
			{
					LoadCase = loadCase,
					Beam = beam,
					DeltaLength = (float)dl,
					Name = name,
			};
			}

			// Setting the owner GUID on both paths keeps the mismatch check valid on the next
			// solve.
			newLoad.SetOwnerGuid(InstanceGuid, true);

			return new ElongationType(newLoad);
		}
	}
}
