/*
 * Creates or updates a ConSteel structural plate from a polygon, thickness, material, finite
 * element size, name and optional structural group. Its inputs are registered after the base
 * layered component's own. Each solve reads them in the same order and validates the numeric
 * sizes. It then either modifies the next plate this instance already owns or constructs a new one
 * and takes ownership of it.
 */
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino;
using System;
using System.Drawing;
using System.Linq;
using Util = TeldaVel.Util;
using TeldaVel.Resources.Strings.Struct;

namespace TeldaVel.Components
{
	/// <summary>
	/// Each iteration's result is a Plate wrapped in PlateType; reuse of earlier plates relies on
	/// the base class's modifyIndex and ownedCSObjects.
	/// </summary>
	public class PlateComponent : BaseCSLayeredComponent<ConSteel.ModelObjects.Structural.Plate> //this does not require a heavy weight component, but creates an IOwnedObject, so...
	{
		public PlateComponent() : base(TeldaVel.Resources.Strings.Struct.Plate.Plate_Name, TeldaVel.Resources.Strings.Struct.Plate.Plate_Nick, TeldaVel.Resources.Strings.Struct.Plate.Plate_ComponentDescription, "Pangolin", "04 | Structural") { }

		protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
		{
			pManager.AddParameter(new Parameters.CSPolygonParam(), "Polygon", "P", "ConSteel Polygon.", GH_ParamAccess.item);
			nextIndex++;
			// The default thickness of 200 together with the default element size of 500 already
			// triggers the small-element warning in the solve.
			pManager.AddNumberParameter("Thickness", "T", "Thickness of the plate. The reference polygon is always at the middle line of the plate solid.", GH_ParamAccess.item, 200);
			nextIndex++;
			pManager.AddParameter(new Parameters.CSSteelParam(), "Material", "M", "ConSteel release at the beam start point. If left empty, initialized to continuous.", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddNumberParameter("Average FE Size", "F", "The avereage finite element edge size.", GH_ParamAccess.item, 500);
			nextIndex++;
			pManager.AddTextParameter("Name", "N", "Name of the created structural member. If left empty, once loaded into ConSteel, it will create autoincremented name for it based on the actual open ConSteel model.", GH_ParamAccess.item, "");
			nextIndex++;
			pManager.AddParameter(new Parameters.StructuralGroupParam(), "StructuralGroup", "SG", "ConSteel StructuralGroup. By default does not belong to any.", GH_ParamAccess.item);
			// Only StructuralGroup is optional; nextIndex must equal this parameter's position for
			// the indexer to mark the right one.
			pManager[nextIndex].Optional = true;
			nextIndex++;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Parameters.CSPlateParam(), "Plate", "P", "ConSteel Plate", GH_ParamAccess.item);
		}

		protected override Grasshopper.Kernel.Types.GH_Goo<ConSteel.ModelObjects.Structural.Plate> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
		{
			CSPolygonType polygonRef = null; SteelType matRef = null;
			string name = "";
			double thickness = 0;
			double avFE  = 0;
			ConSteel.ModelObjects.Structural.StructuralGroup structGroup = null;

			if (!DA.GetData(nextInput++, ref polygonRef)) return null;
			if (!DA.GetData(nextInput++, ref thickness)) return null;
			if (!DA.GetData(nextInput++, ref matRef)) return null;
			if (!DA.GetData(nextInput++, ref avFE)) return null;
			if (!DA.GetData(nextInput++, ref name)) return null;
			// The result of this read is ignored, so with no group connected structGroup stays
			// null and the plate is left ungrouped.
			DA.GetData(nextInput++, ref structGroup);

			if (thickness <= 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Plate thickness must be > " + 0.0001); return null; }
			if (avFE <= 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Finite element edge length must be > " + 0.0001); return null; }
			// Falling below 10 × thickness is only a warning: thickness 200 with element size 500
			// warns because 500 < 2000, but the plate is still produced.
			if (avFE < 10 * thickness) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: very small finite element size, smaller than 10 * thickness is not recomended."); }

			ConSteel.ModelObjects.Geometry.Polygon polygon = polygonRef.Value;
			ConSteel.ModelObjects.Material.IMaterial material = matRef.Value;

			ConSteel.ModelObjects.Structural.Plate plate;
			if (modifyIndex < ownedCSObjects.Count)
			{
				//exists -> modify
				if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// A reused plate has already passed the owner check above, so ownership is set
				// only on the create path.
				plate= (ConSteel.ModelObjects.Structural.Plate)ownedCSObjects[modifyIndex++];
				plate.Polygon = polygon;
				plate.Material = material;
				plate.Name = name;
				plate.Thickness = thickness;
				plate.AverageEdgeLength = avFE;
			}
			else
			{
				//not exists -> create
				plate= new ConSteel.ModelObjects.Structural.Plate(polygon, material, thickness, avFE, name);
				plate.SetOwnerGuid(InstanceGuid, false);
			}

			// Assigned on both paths, so disconnecting the group input clears the group from a
			// reused plate.
			plate.StructuralGroup = structGroup;

			return new PlateType(plate);
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.PlateOnPolygonComponent; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("0c6e23df-c80f-4bc5-9426-f026a9e39743"); }
		}
	}
}
