/*
 * Builds a ConSteel point support at a given position on a beam or plate, from a support model of
 * point type, an optional coordinate system, a Use LCS flag and eccentricities.
 * SolveInstanceDerived reads the eight inputs in registration order and checks the support type.
 * It then checks that the point lies on the object: for a beam by finding the reference edge at
 * the point, for a plate by its distance to the surface. Finally it derives the direction type and
 * a coordinate system placed at the point, and updates a reused object at modifyIndex or creates a
 * new one.
 */
using ConSteel.Constants;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Linq;
using GHPoints = Grasshopper.Kernel.Types.GH_Point;
using Rhino.Geometry;
using TeldaVel.Util;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace TeldaVel.Components
{
    public class SupportPointComponent : General.CSObjectCreatorComponent<SupportPoint>
    {
        public SupportPointComponent()
            : base(       
                Resources.Strings.Struct.SupportPoint.SupportPointComponent_Name,
                 Resources.Strings.Struct.SupportPoint.SupportPointNick,
                   Resources.Strings.Struct.SupportPoint.SupportPointComponent_Desc,
                  "Pangolin", "04 | Structural")
        {

        }

        public override Guid ComponentGuid => new Guid("e7384ea4-77ed-4fe0-a950-1a9a074189d5");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.PointSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramsIndex = 0;

            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            paramsIndex++;
            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddPointParameter("Position", "P", "Reference point on the structural member", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            paramsIndex++;
            // This plane has no default and is marked Optional, so an unwired input stays
            // distinguishable from an explicitly wired WorldXY.
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use " +
                "the structural member's local coordinate system, Specify true for \"Use Local Coordinate System\" in that case, this is ignored.", GH_ParamAccess.item);
            pManager[paramsIndex].Optional = true;
            paramsIndex++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. " +
                "If set to true, the structural member's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            paramsIndex++;
            // AddEnumParam registers the input itself at the given slot, which is slot 6 here.
            AddEnumParam<eEccType>(pManager, paramsIndex, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.HS_ALAP_KOZEPE);
            paramsIndex++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            paramsIndex++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            paramsIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportPointParam(), Resources.Strings.Struct.SupportPoint.SupportPointNick, "SP", "The created ConSteel support point.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns null on missing inputs or failed checks. Throws for any structural object other
        /// than a beam or plate, and on an owner mismatch.
        /// </summary>
        protected override GH_Goo<SupportPoint> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int paramsIndex = 0;

            string name = null;
            if(!DA.GetData(paramsIndex++, ref name))
            {
                return null;
            }

            CSStructuralObjectType csStructuralObjectType = null;
            if (!DA.GetData(paramsIndex++, ref csStructuralObjectType))
            {
                return null;
            }

            CSPointType csPointType = null;
            if (!DA.GetData(paramsIndex++, ref csPointType))
            {
                return null;
            }
            // point3d is the ConSteel point inside the wrapper; Adapter converts it wherever Rhino
            // geometry needs it.
            var point3d = csPointType.Value.Value;

            SupportType support = null;
            if (!DA.GetData(paramsIndex++, ref support))
            {
                return null;
            }

            // Plane.Unset marks that no plane was given. It stays Unset when the optional input is
            // unwired, and it then drives both the GLOBAL direction type and the fallback to
            // WorldXY below.
            Plane csCoordSys = Plane.Unset;
            DA.GetData(paramsIndex++, ref csCoordSys);

            bool useLcs = false;
            if (!DA.GetData(paramsIndex++, ref useLcs))
            {
                return null;
            }


            eEccType eccType = eEccType.HS_ALAP_KOZEPE;
            if (!GetEnumParam(paramsIndex++, out eccType, DA, "Eccentricity Type, E"))
            {
                return null;
            }
            double eccY = 0;
            if (!DA.GetData(paramsIndex++, ref eccY))
            {
                return null;
            }
            double eccZ = 0;
            if (!DA.GetData(paramsIndex++, ref eccZ))
            {
                return null;
            }

            var supportModelType = support.Value;
            // Only Point support models are accepted, and this is checked before any geometry
            // work.
            if(supportModelType.SupportType != eSupportType.Point )
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportPoint type.");
                return null;
            }

            IStructuralObject structObj = csStructuralObjectType.Value;
            IEdge edge = null;

            if (csStructuralObjectType.Value is Beam beam)
            {
                // A null result means the point is not on the beam's reference geometry; the edge
                // that is found is stored on the support.
                edge = structObj.GetReferenceEdgeAtPoint(point3d, 0);
                if (edge is null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The specified point is not on the structural objects reference geometry. Iteration: " + DA.Iteration);
                    return null;
                }
            }
            else if (csStructuralObjectType.Value is Plate plate)
            {
                GH_Surface plateBrep = null;
                if(!csStructuralObjectType.CastTo(ref plateBrep))
                {
                    return null;
                }

                // The point counts as on the plate when the closest surface point lies within 1E-4
                // of it. For example, a point 0.001 above a flat plate gives a distance of 0.001,
                // which exceeds 1E-4, so it is rejected.
                if((plateBrep.Value.ClosestPoint(Adapter.Point3dToPoint3d(point3d)) - Adapter.Point3dToPoint3d(point3d)).Length > 1E-4)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The point is not on the plate surface.");
                    return null;
                }

                // For plates, eccentricities are still stored on the object; a remark is raised
                // only when any of them differs from its default.
                if(eccY != 0 || eccZ != 0 || eccType != eEccType.HS_ALAP_KOZEPE)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else
            {
                throw new NotImplementedException("No implementation for this structural object class: " + structObj?.GetType());
            }

            // INDIRECT when Use LCS is true. Otherwise the result is GLOBAL only when no plane was
            // wired, and USER_DEFINED for any wired plane, even WorldXY itself.
            eDirectionType directionType = useLcs ? eDirectionType.INDIRECT : (csCoordSys == Plane.Unset ? eDirectionType.GLOBAL : eDirectionType.USER_DEFINED);
            // The working plane starts as the wired plane, or WorldXY when none was wired; its
            // axes are reused below.
            ConSteel.MathObjects.Plane coordSys = Adapter.PlaneToPlane(csCoordSys == Plane.Unset ? Plane.WorldXY : csCoordSys);
            if (useLcs)
            {
                if (csCoordSys != Plane.Unset)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
                }
                // With Use LCS, the object's local system at the point replaces coordSys through
                // the ref argument; if that fails, the solve stops.
                if(!structObj.GetLocalCoordinateSystemAtPoint(ref coordSys, point3d))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not calculate the local coordinate system at the specified point. Iteration: " + DA.Iteration);
                    return null;
                }
            }
            else
            {
                // Otherwise the plane keeps its axes but moves its origin to the support point.
                // For example, WorldXY with the point (2,3,0) gives origin (2,3,0) with the world
                // X and Y axes.
                coordSys = new ConSteel.MathObjects.Plane(point3d, coordSys.X, coordSys.Y);
            }
            SupportPoint csSupportPoint;
            // Reuses the object at modifyIndex when this component already owns one there, and
            // advances the index for the next iteration.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                csSupportPoint = (SupportPoint)ownedCSObjects[modifyIndex++];
                csSupportPoint.Name = name;
                csSupportPoint.StructuralObject = structObj;
                csSupportPoint.Edge = edge;
                // The position is written into the existing CSPoint's Value rather than replacing
                // the CSPoint.
                csSupportPoint.CSPoint.Value = point3d;
                csSupportPoint.Support = supportModelType;
                csSupportPoint.CoordinateSystem = coordSys;
                csSupportPoint.EccType = eccType;
                csSupportPoint.EccY = eccY;
                csSupportPoint.EccZ = eccZ;
                csSupportPoint.DirectionType = directionType;
            }
            else
            {
                // New objects are constructed with InstanceGuid, the value that the owner check
                // above compares against.
                csSupportPoint = new SupportPoint(name, structObj, edge, point3d, supportModelType, coordSys, eccType, eccY, eccZ, directionType, InstanceGuid);
            }

            return new SupportPointType(csSupportPoint);
        }
    }
}
