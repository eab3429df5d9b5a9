/*
 * Builds a ConSteel SupportPlate that supports a whole structural plate, taking its polygon from
 * that plate. The support model must be of surface support type, and the direction type is derived
 * from the Use LCS flag and the given plane. As in the other creator components, objects already
 * owned through ownedCSObjects are updated in place at modifyIndex, and new ones are created
 * otherwise. Every result is stamped with this component's InstanceGuid before output.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.Properties;
using Rhino.Geometry;
using ConSteel.ModelObjects.Structural;
using ConSteel.Constants;
using TeldaVel.Util;
using ConSteel.ModelObjects;

namespace TeldaVel.Components
{
    public class CSSupportPlateComponent : CSObjectCreatorComponent<SupportPlate>
    {
        public CSSupportPlateComponent() : base("Support Plate", "CSSupportPlate", "Creates a support plate in ConSteel model", "Pangolin", "Structural") { }
        public override Guid ComponentGuid => new Guid("ef54e456-73af-4c37-bfd5-4241e375c515");
        protected override Bitmap Icon => Resources.PlateSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support plate. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            i++;
            pManager.AddParameter(new CSPlateParam(), "Plate", "P", "The supported structural plate.", GH_ParamAccess.item);
            i++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            i++;
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the reference plate's local coordinate system, Specify true for \"Use Local Coordinate System\" instead. (in which case this parameter is irrelevant)", GH_ParamAccess.item, Plane.WorldXY);
            i++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the reference plate's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportPlateParam(), "CSSupportPlate", "SP", "The created ConSteel support plate.", GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<SupportPlate> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int i = 0;
            string name = null;
            CSPlateType plate = null;
            SupportType support = null;
            Plane plane = Plane.WorldXY;
            bool useLCS = false;
            // Get data
            if (!DA.GetData(i++, ref name))
                return null;
            if (!DA.GetData(i++, ref plate))
                return null;
            if (!DA.GetData(i++, ref support))
                return null;
            if (!DA.GetData(i++, ref plane))
                return null;
            if (!DA.GetData(i++, ref useLCS))
                return null;

            // Unlike the edge component, no geometric check is made here; the plate input is taken
            // as is.
            Plate plate1 = plate.Value;
            Support support1 = support.Value;
            // Only surface support models suit a plate support; any other type ends the solve
            // before an object is created or reused.
            if (support1.SupportType != eSupportType.SurfaceSupportType)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of surface support type.");
                return null;
            }
            // Use LCS wins over the plane; the default WorldXY gives global directions, and any
            // other plane gives CDT_GCS_LOCAL.
            eDirectionType directionType = useLCS ? eDirectionType.CDT_LCS : plane == Plane.WorldXY ? eDirectionType.CDT_GCS_GLOB : eDirectionType.CDT_GCS_LOCAL;

            SupportPlate sp;
            // Reuses the next object this component already owns, checking its owner GUID first
            // and throwing on a mismatch.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (((IGUID)ownedCSObjects[modifyIndex]).OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                sp = (SupportPlate)ownedCSObjects[modifyIndex++];
                sp.Name = name;
                sp.Plate = plate1;
                // The polygon is copied from the plate on every solve, so a reused support follows
                // changes to the plate outline.
                sp.Polygon = plate1.Polygon;
                sp.Support = support1;
                // Writes the new plane into the existing Plane object's Value rather than
                // assigning a new Plane.
                sp.Plane.Value = Adapter.PlaneToPlane(plane);
                sp.DirectionType = directionType;
            }
            else
                sp = new SupportPlate(support1, plate1, plate1.Polygon, Adapter.PlaneToPlane(plane), directionType, name);

            // Set owner instance GUID
            sp.SetOwnerGuid(InstanceGuid);

            // Set for output
            return new SupportPlateType(sp);
        }
    }
}
