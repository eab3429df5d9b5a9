/*
 * Builds a ConSteel rigid body from a name and a list of edges. It reuses the next object this
 * instance owns when one exists and otherwise creates a new RigidBody. Null entries in the edge
 * list are dropped before use, and an empty result stops the solve with an error.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using Grasshopper.Kernel;
using DataTypes = TeldaVel.DataTypes;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Drawing;

namespace TeldaVel.Components
{
	public class RigidBodyComponent : CSObjectCreatorComponent<RigidBody>
	{
		public RigidBodyComponent() : base(TeldaVel.Resources.Strings.Struct.RigidBody.RigidBodyComponent_Name, TeldaVel.Resources.Strings.Struct.RigidBody.RigidBodyNick, TeldaVel.Resources.Strings.Struct.RigidBody.RigidBodyComponent_Desc, "Pangolin", "04 | Structural") { }

		public override Guid ComponentGuid
		{
			get { return new Guid("8ab0dec6-965f-4640-92c6-af1d7c5fc7b4"); }
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.RigidbodyComponent; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			int nextIndex = 0;
			pManager.AddTextParameter("Name", "N", "Name of the rigid body object. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
			nextIndex++;
			// List access lets a single solve gather every edge of the body.
			pManager.AddParameter(new Parameters.CSEdgeParam(), "Edges", "E", "The edges making up this rigid body. Note: if the edges are disjoint, the created rigid body is still valid, but will act as multiple disjoint rigid bodies.", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Parameters.RigidBodyParam(), TeldaVel.Resources.Strings.Struct.RigidBody.RigidBodyNick, "R", "The created ConSteel rigid body.", GH_ParamAccess.item);
		}

		protected override Grasshopper.Kernel.Types.GH_Goo<RigidBody> SolveInstanceDerived(IGH_DataAccess DA)
		{
			int nextInput = 0;
			string name = null;
			List<DataTypes.CSEdgeType> edges = new List<DataTypes.CSEdgeType>();
			if (!DA.GetData(nextInput++, ref name)) return null;
			if (!DA.GetDataList(nextInput++, edges)) return null;

			// Deferred query: it is enumerated by Count() and again when filling or constructing
			// the body, filtering nulls each time.
			var edgeValues = edges.Where(o => o != null).Select(r => r.Value);
			if (edgeValues == null || edgeValues.Count() == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No edge is given!"); return null; }

			RigidBody body;
			if(modifyIndex < ownedCSObjects.Count)
			{
				if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// On reuse the name is overwritten and the edge collection is cleared and
				// refilled, so edges removed from the input also disappear from the body.
				body = (RigidBody)ownedCSObjects[modifyIndex++];
				body.Name = name;
				body.Items.Clear();
				foreach (var eVal in edgeValues)
					body.Items.Add(eVal);
			}
			else
				body = new RigidBody(edgeValues, name);

			return new DataTypes.RigidBodyType(body);
		}
	}
}
