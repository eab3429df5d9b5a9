/*
 * Builds a ConSteel surface support covering a whole structural plate, from a name, the plate, a
 * support model of surface type and a coordinate system choice. RegisterInputParams fixes five
 * inputs, and SolveInstanceDerived reads them back by incrementing index. The support takes the
 * plate's own polygon as its outline. The finished object, whether reused at modifyIndex or newly
 * built, has its owner set to this component before it is wrapped.
 */
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Linq;
using Rhino.Geometry;
using TeldaVel.Util;
using Grasshopper.Kernel.Types;
using ConSteel.Constants;

namespace TeldaVel.Components
{
    public class SupportPlateComponent : General.CSObjectCreatorComponent<SupportPlate>
    {
        public SupportPlateComponent()
            : base(Resources.Strings.Struct.SupportPlate.SupportPlateComponent_Name,
                  Resources.Strings.Struct.SupportPlate.SupportPlateNick,
                   Resources.Strings.Struct.SupportPlate.SupportPlateComponent_Desc,
                  "Pangolin", "04 | Structural")
        {

        }

        public override Guid ComponentGuid => new Guid("ef54e456-73af-4c37-bfd5-4241e375c515");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateSupportComponent;

        /// <summary>
        /// The five inputs are registered in the order Name, Plate, Support model, Coordinate
        /// System, Use LCS; any reordering must be mirrored in SolveInstanceDerived.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramsIndex = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support plate. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            paramsIndex++;
            pManager.AddParameter(new CSPlateParam(), "Plate", "P", "The supported structural plate.", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use " +
                "the reference plate's local coordinate system, Specify true for \"Use Local Coordinate System\" instead. (in which case this parameter is irrelevant)", GH_ParamAccess.item, Plane.WorldXY);
            paramsIndex++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. " +
                "If set to true, the reference plate's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            paramsIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportPlateParam(), Resources.Strings.Struct.SupportPlate.SupportPlateNick, "SP", "The created ConSteel support plate.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns null when a required input is missing or the support model has the wrong type;
        /// otherwise wraps the SupportPlate.
        /// </summary>
        protected override GH_Goo<SupportPlate> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int paramsIndex = 0;

            string name = null;
            if (!DA.GetData(paramsIndex++, ref name))
            {
                return null;
            }

            // Declared here but filled after the plate, because the plate is input 1 and the
            // support model is input 2.
            SupportType support = null;            

            PlateType csPlateType = null;
            if (!DA.GetData(paramsIndex++, ref csPlateType))
            {
                return null;
            }
            if (!DA.GetData(paramsIndex++, ref support))
            {
                return null;
            }

            Plane csCoordSys = Plane.WorldXY;
            // Read without a check: when no plane arrives, WorldXY stays and yields GLOBAL below.
            DA.GetData(paramsIndex++, ref csCoordSys);

            bool useLcs = false;
            if (!DA.GetData(paramsIndex++, ref useLcs))
            {
                return null;
            }

            var plate = csPlateType.Value;
            var supportModelType = support.Value;
            // Only SURFACE support models are accepted.
            if(supportModelType.SupportType != ConSteel.Constants.eSupportType.SURFACE)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of surface support type.");
                return null;
            }

            // INDIRECT when Use LCS is true, GLOBAL when the plane equals WorldXY, and
            // USER_DEFINED for any other plane.
            eDirectionType directionType = useLcs ? eDirectionType.INDIRECT : (csCoordSys == Plane.WorldXY ? eDirectionType.GLOBAL : eDirectionType.USER_DEFINED);
            SupportPlate csSupportPlate;
            // Reuses the object at modifyIndex when this component already owns one there, and
            // advances the index for the next iteration.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                csSupportPlate = (SupportPlate)ownedCSObjects[modifyIndex++];
                csSupportPlate.Name = name;
                csSupportPlate.Plate = plate;
                // The polygon is reassigned from the plate on every solve, so a reused support
                // takes the plate's current polygon.
                csSupportPlate.Polygon = plate.Polygon;
                csSupportPlate.Support = supportModelType;
                csSupportPlate.LocalCoordinateSystem = Adapter.PlaneToPlane(csCoordSys);
                csSupportPlate.DirectionType = directionType;
            }
            else
            {
                csSupportPlate = new SupportPlate(supportModelType, plate, plate.Polygon, Adapter.PlaneToPlane(csCoordSys), directionType, name);
            }
            // The owner is set on both paths, because the constructor receives no GUID; this lets
            // a new object pass the owner check when it is reused later.
            csSupportPlate.SetOwnerGuid(InstanceGuid);

            return new SupportPlateType(csSupportPlate);
        }
    }
}
