/*
 * Builds a ConSteel SupportEdge from a structural object, a support model, a coordinate system and
 * eccentricities. For a plate, the supplied edge is intersected with the plate surface: if the
 * single overlap equals the edge, the edge is kept; otherwise a new line or arc is built from the
 * overlap, and any other outcome stops with an error. For a beam, the beam's own reference edge is
 * always used. The support model must be of SupportEdge type. Objects made on earlier solutions
 * are reused through the base class's ownedCSObjects list and modifyIndex, being updated in place
 * when present and created with this component's InstanceGuid otherwise.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.Properties;
using Rhino.Geometry;
using ConSteel.ModelObjects.Structural;
using ConSteel.Constants;
using TeldaVel.Util;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects;

namespace TeldaVel.Components
{
    public class CSSupportEdgeComponent : CSObjectCreatorComponent<SupportEdge>
    {
        public CSSupportEdgeComponent() : base("Support Edge", "CSSupportEdge", "Creates a support edge in ConSteel model", "Pangolin", "Structural") {}
        public override Guid ComponentGuid => new Guid("00ebe2c2-742e-49c3-a73c-e19fb9cae50b");
        protected override Bitmap Icon => Resources.EdgeSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support edge. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            i++;
            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            i++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            i++;
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the reference edge's local coordinate system, Specify true for \"Use Local Coordinate System\".", GH_ParamAccess.item, Plane.WorldXY);
            i++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the reference edge's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            i++;
            // AddEnumParam advances i itself, which is why no manual increment follows it.
            AddEnumParam(pManager, ref i, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc. Only relevant if the supported structural member is a beam.", GH_ParamAccess.item, eEccType.ECCENTRICITY_OTHER_OTHER_OTHER);
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            i++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            i++;
            pManager.AddParameter(new CSEdgeParam(), "Supported Edge", "SE", "The edge to be supported. Only relevant in case of plate members. In case of structural beams, always the whole beam reference edge is used.", GH_ParamAccess.item);
            // With i counted through every earlier input, it now indexes the Supported Edge input,
            // the only optional one.
            pManager[i].Optional = true;
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportEdgeParam(), "CSSupportEdge", "SE", "The created ConSteel support edge.", GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<SupportEdge> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int i = 0;
            string name = null;
            CSStructuralObjectType structuralObject = null;
            SupportType support = null;
            Plane plane = Plane.WorldXY;
            bool useLCS = false;
            double eccY = 0;
            double eccZ = 0;
            CSEdgeType edge = null;
            // Get data
            if (!DA.GetData(i++, ref name))
                return null;
            if (!DA.GetData(i++, ref structuralObject))
                return null;
            if (!DA.GetData(i++, ref support))
                return null;
            if (!DA.GetData(i++, ref plane))
                return null;
            if (!DA.GetData(i++, ref useLCS))
                return null;
            if (!GetEnumParam(ref i, out eEccType eccType, DA, "Eccentricity Type, E"))
                return null;
            if (!DA.GetData(i++, ref eccY))
                return null;
            if (!DA.GetData(i++, ref eccZ))
                return null;
            // The result is ignored because the input is optional; when unset, edge stays null and
            // is only required further down for plates.
            DA.GetData(i++, ref edge);

            ICSEdge refEdge = null;
            IStructuralObject sObj = structuralObject.Value;
            // Plates need an explicit edge that is trimmed to the part lying on the plate surface.
            if (structuralObject.Value is Plate)
            {
                if(edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Support edges supporting Structural Plates must specify the edge they support!");
                    return null;
                }
                GH_Surface plateSurf = null;
                // A failed cast to a surface ends the solve with an error, since the overlap
                // cannot be computed without it.
                if (structuralObject.CastTo(ref plateSurf))
                {
                    GH_Curve overlappingEdge = null;
                    // If the edge cannot be cast to a curve or the intersection call fails,
                    // refEdge stays null and the check after this block reports the error.
                    if (edge.CastTo(ref overlappingEdge) && Rhino.Geometry.Intersect.Intersection.CurveBrep(overlappingEdge.Value, plateSurf.Value, Tol.approxTolerance, out Curve[] overlappingCurves, out _))
                    {
                        if (overlappingCurves.Count() == 1)
                        {
                            Curve overlappingCurve = overlappingCurves[0];
                            // Only when the overlap is the whole supplied curve is the user's edge
                            // object passed through unchanged.
                            if (GeometryBase.GeometryEquals(overlappingCurve, overlappingEdge.Value))
                                refEdge = edge.Value;
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided edge was not completely on the plate surface. " +
                                    "Created Line Support with new edge created from the overlapping part. On iteration: " + DA.Iteration);
                                // Only linear overlaps (rebuilt from their end points) and arcs
                                // found within Tol.approxTolerance (rebuilt from radius, angles
                                // and plane) can become a new edge; any other curve shape stops
                                // with an error.
                                if (overlappingCurve.IsLinear())
                                    refEdge = new CSLine(Adapter.Point3dToPoint3d(overlappingCurve.PointAtStart), 
                                        Adapter.Point3dToPoint3d(overlappingCurve.PointAtEnd), InstanceGuid);
                                else if (overlappingCurve.TryGetArc(out Arc arc, Tol.approxTolerance))
                                    refEdge = new CSArc(arc.Radius, arc.StartAngle, arc.EndAngle, Adapter.PlaneToPlane(arc.Plane), InstanceGuid, false);
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not correctly convert the overlapping curve segment into a new CSEdge object.");
                                    return null;
                                }
                            }
                        }
                        else if (overlappingCurves.Count() > 1)
                        {
                            // Two or more separate overlaps are refused rather than choosing one
                            // of them.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge has multiple separated overlaps on the plate surface. " +
                                "If you wish to add an edge support on all the separate overlapping parts, pre-divide the line.");
                            return null;
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge does not overlap the supported Plate.");
                            return null;
                        }
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the supported structural object could not be converted into a surface.");
                    return null;
                }
                // Catches the cases above that left refEdge unset without their own message, such
                // as a failed curve cast or intersection.
                if (refEdge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not acquire correct overlapping edge with the provided plate.");
                    return null;
                }

            }
            // A beam's reference edge replaces any supplied edge; the remark only warns that an
            // edge input was given but not used.
            if (sObj is Beam beam)
            {
                if (edge != null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided supported edge is only taken into account on Structural Plates. In case of a beam, the beam's reference edge is the supported edge.");
                refEdge = beam.Edge;
            }

            Support support1 = support.Value;
            // Edge supports accept only support models of SupportEdge type; other types stop here
            // before any object is created or changed.
            if (support1.SupportType != eSupportType.SupportEdgeType)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportEdge type.");
                return null;
            }
            // Use LCS takes priority over the plane; otherwise the default WorldXY plane maps to
            // the global direction type, while any other plane, even WorldXY with a moved origin,
            // maps to CDT_GCS_LOCAL.
            eDirectionType directionType = useLCS ? eDirectionType.CDT_LCS : plane == Plane.WorldXY ? eDirectionType.CDT_GCS_GLOB : eDirectionType.CDT_GCS_LOCAL;

            SupportEdge so;
            // modifyIndex walks through the objects this component already owns, so each solve
            // updates the next existing object in place before any new ones are created.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // A reused object owned by a different component instance throws rather than
                // returning a runtime message.
                if (((IGUID)ownedCSObjects[modifyIndex]).OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                so = (SupportEdge)ownedCSObjects[modifyIndex++];
                so.Name = name;
                so.StructuralObject = sObj;
                so.Edge = refEdge;
                so.Support = support1;
                so.CoordinateSystem = Adapter.PlaneToPlane(plane);
                so.EccType = eccType;
                so.EccY = eccY;
                so.EccZ = eccZ;
                so.DirectionType = directionType;
            }
            else
                so = new SupportEdge(name, sObj, refEdge, support1, Adapter.PlaneToPlane(plane),
                    eccType, eccY, eccZ, directionType, InstanceGuid);

            // Wrapped in its Grasshopper type for the single item output.
            return new SupportEdgeType(so);
        }
    }
}
