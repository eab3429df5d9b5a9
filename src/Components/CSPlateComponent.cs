/*
 * Builds or updates a ConSteel Plate from a polygon, a thickness, a steel material, an average
 * finite element edge size, a name and an optional structural group. SolveInstanceLayeredDerived
 * reads the inputs in registration order and rejects non-positive thickness or element size, but
 * only remarks on small element sizes. It then updates the owned Plate at modifyIndex or
 * constructs one owned by this instance. In both cases it sets the structural group last.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using System;
using System.Drawing;
using System.Linq;
using ConSteel.ModelObjects.Geometry;

namespace TeldaVel.Components
{
    public class CSPlateComponent : BaseCSLayeredComponent<Plate>
    {
        public CSPlateComponent()
            : base("Plate On Polygon", "CSPlate", "Creates a ConSteel Plate from a ConSteel polygon.", SubCategoryNames.Pangolin, ComponentCategoryNames.Structural)
        {
        }

        /// <summary>
        /// nextIndex must equal the index each parameter receives, because the structural group's
        /// Optional flag is set through pManager[nextIndex].
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_Component.GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "ConSteel Polygon.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddNumberParameter("Thickness", "T", "Thickness of the plate. The reference polygon is always at the middle line of the plate solid.", GH_ParamAccess.item, 200);
            nextIndex++;
            pManager.AddParameter(new CSSteelParam(), "Material", "M", "ConSteel release at the beam start point. If left empty, initialized to continuous.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddNumberParameter("Average FE Size", "F", "The avereage finite element edge size.", GH_ParamAccess.item, 500);
            nextIndex++;
            pManager.AddTextParameter("Name", "N", "Name of the created structural member. If left empty, once loaded into ConSteel, it will create autoincremented name for it based on the actual open ConSteel model.", GH_ParamAccess.item, "");
            nextIndex++;
            pManager.AddParameter(new StructuralGroupParam(), "StructuralGroup", "SG", "ConSteel StructuralGroup. By default does not belong to any.", GH_ParamAccess.item);
            (pManager[nextIndex]).Optional = true;
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSPlateParam(), "Plate", "P", "ConSteel Plate", GH_ParamAccess.item);
        }

        protected override GH_Goo<Plate> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            CSPolygonType poly_param = null;
            CSSteelType mat_param = null;
            string name = "";
            double thickness = 0, fSize = 0;
            StructuralGroup sg = null;

            if (!DA.GetData<CSPolygonType>(nextInput++, ref poly_param))
            {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref thickness))
            {
                return null;
            }
            if (!DA.GetData<CSSteelType>(nextInput++, ref mat_param))
            {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref fSize))
            {
                return null;
            }
            if (!DA.GetData<string>(nextInput++, ref name))
            {
                return null;
            }
            // The return value is not checked, so a missing group leaves sg null instead of ending
            // the iteration like the inputs above.
            DA.GetData<StructuralGroup>(nextInput++, ref sg);

            // Both checks require values above the tolerance, so a zero, negative or near-zero
            // thickness or element size ends the iteration with a warning.
            if (thickness <= FLOATING_POINT_TOLERANCE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plate thickness must be > " + FLOATING_POINT_TOLERANCE);
                return null;
            }
            if (fSize <= FLOATING_POINT_TOLERANCE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Finite element edge length must be > " + FLOATING_POINT_TOLERANCE);
                return null;
            }
            // This gives only a remark, not a rejection. With the default thickness 200, any size
            // below 2000 triggers it, including the default 500.
            if (fSize < 10 * thickness)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Warning: very small finite element size, smaller than 10 * thickness is not recomended.");
            }

            CSPolygon refPoly = poly_param.Value;
            IMaterial mat = mat_param.Value;

            Plate plate;
            // Reuses the plate created at this slot in an earlier solve and advances modifyIndex;
            // a slot owned by another instance throws instead.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                plate = (Plate)ownedCSObjects[modifyIndex++];
                plate.Polygon = refPoly;
                plate.Material = mat;
                plate.Name = name;
                plate.Thickness = thickness;
                plate.AverageEdgeLength = fSize;
            }
            else
            {
                plate = new Plate(refPoly, mat, thickness, fSize, name);
                // Ownership is set only when the plate is created, since a reused plate has
                // already passed the owner check above.
                plate.SetOwnerGuid(InstanceGuid, false);
            }
            // Assigned after both branches, so a reused plate also drops its previous group when
            // the input is disconnected.
            plate.StructuralGroup = sg;

            return new CSPlateType(plate);
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.PlateOnPolygonComponent;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("0c6e23df-c80f-4bc5-9426-f026a9e39743"); }
        }
    }
}
