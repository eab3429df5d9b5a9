/*
 * Builds a ConSteel edge support from Grasshopper inputs: a structural object, a support model of
 * edge type, a coordinate system choice and eccentricities. RegisterInputParams registers nine
 * inputs, and SolveInstanceDerived reads them back in the same order through an incrementing
 * index, so the two methods must change together. For a plate, the supplied edge is intersected
 * with the plate surface and may be replaced by the part that overlaps it. For a beam, the beam's
 * own reference edge is used. The result either updates an object this component already holds at
 * modifyIndex or is newly built with InstanceGuid.
 */
using ConSteel.Constants;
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

namespace TeldaVel.Components
{
    public class SupportEdgeComponent : General.CSObjectCreatorComponent<SupportEdge>
    {
        public SupportEdgeComponent()
            : base(Resources.Strings.Struct.Edge.SupportEdgeComponent_Name,
                  Resources.Strings.Struct.Edge.SupportEdgeNick,
                   Resources.Strings.Struct.Edge.SupportEdgeComponent_Desc,
                  "Pangolin", "04 | Structural")
        {

        }

        /// <summary>
        /// Fixed identity that Grasshopper uses to match saved definitions to this component, so
        /// changing it breaks loading of existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("00ebe2c2-742e-49c3-a73c-e19fb9cae50b");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.EdgeSupportComponent;

        /// <summary>
        /// paramsIndex tracks the slot being registered so that AddEnumParam and the Optional flag
        /// address the right input. Nine inputs are registered, in the order Name, SO, S, C, L, E,
        /// EY, EZ, SE.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramsIndex = 0;

            pManager.AddTextParameter("Name", "N", "Name of the support edge. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            paramsIndex++;
            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            paramsIndex++;
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use " +
                "the reference edge's local coordinate system, Specify true for \"Use Local Coordinate System\".", GH_ParamAccess.item, Plane.WorldXY);
            paramsIndex++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. " +
                "If set to true, the reference edge's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            paramsIndex++;
            // AddEnumParam is handed the current index, which is slot 5 here, because it registers
            // the input at that slot itself.
            AddEnumParam<eEccType>(pManager, paramsIndex, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.Only relevant if the supported structural member is a beam.", GH_ParamAccess.item, eEccType.HS_ALAP_KOZEPE);
            paramsIndex++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            paramsIndex++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            paramsIndex++;
            // This is the only input marked Optional, so a beam can be supported without wiring an
            // edge; for plates, SolveInstanceDerived still demands it.
            pManager.AddParameter(new CSEdgeParam(), "Supported IEdge", "SE", "The edge to be supported. Only relevant in case of plate members. In case of structural beams, always the whole beam reference edge is used.", GH_ParamAccess.item);
            pManager[paramsIndex].Optional = true;
            paramsIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportEdgeParam(), Resources.Strings.Struct.Edge.SupportEdgeNick, "SE", "The created ConSteel support edge.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns null when a required read fails or a combination is rejected, adding an error
        /// message where one is raised; otherwise wraps the SupportEdge.
        /// </summary>
        protected override GH_Goo<SupportEdge> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int paramsIndex = 0;

            string name = null;

            // Each post-increment keeps the read aligned with registration order, so reads 0 to 8
            // mirror the nine inputs.
            if (!DA.GetData(paramsIndex++, ref name))
            {
                return null;
            }

            CSStructuralObjectType csStructuralObjectType = null;
            if (!DA.GetData(paramsIndex++, ref csStructuralObjectType))
            {
                return null;
            }

            SupportType support = null;
            if (!DA.GetData(paramsIndex++, ref support))
            {
                return null;
            }

            Plane csCoordSys = Plane.WorldXY;
            // The result of this read is ignored: if no plane arrives, WorldXY stays, and the
            // direction logic below reads that as GLOBAL.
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
            CSEdgeType csEdgeType = null;
            // Read without a check because the input is optional; csEdgeType stays null when
            // nothing is wired.
            DA.GetData(paramsIndex++, ref csEdgeType);

            IEdge edge = null;

            IStructuralObject structObj = csStructuralObjectType.Value;

            // For a plate, the supplied edge is intersected with the plate surface at tolerance
            // 1E-4, and exactly one overlap is required.
            if (csStructuralObjectType.Value is Plate plate)
            {
                if (csEdgeType == null)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Support edges supporting Structural Plates must specify the edge they support!");
                    return null;
                }

                GH_Surface plateBrep = null;
                // If either cast fails or CurveBrep returns false, no branch sets edge, and the
                // null check after this block reports the generic error.
                if (csStructuralObjectType.CastTo(ref plateBrep))
                {
                    GH_Curve edgeCurve = null;
                    if (csEdgeType.CastTo(ref edgeCurve))
                    {
                        if (Rhino.Geometry.Intersect.Intersection.CurveBrep(edgeCurve.Value, plateBrep.Value, 1E-4, out Curve[] overlaps, out _))
                        {
                            if (overlaps.Count() == 1)
                            {
                                var overlap = overlaps[0];
                                // An overlap equal to the input curve means the edge lies wholly
                                // on the plate, so the supplied edge object is kept as it is.
                                if (Curve.GeometryEquals(overlap, edgeCurve.Value))
                                {
                                    edge = csEdgeType.Value; //perfect
                                }
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided edge was not completely on the plate surface. Created Line Support with new edge created from the overlapping part. On iteration: " + DA.Iteration);
                                    // Only a line, or an arc within 1E-4, can be rebuilt as a new
                                    // edge. For example, a line from (0,0,0) to (10,0,0) on a
                                    // plate spanning x from 0 to 6 overlaps from (0,0,0) to
                                    // (6,0,0), which is not equal to the input, so a new line with
                                    // those end points is built.
                                    if (overlap.IsLinear())
                                    {
                                        edge = new ConSteel.ModelObjects.Geometry.Line(Adapter.Point3dToPoint3d(overlap.PointAtStart), Adapter.Point3dToPoint3d(overlap.PointAtEnd), InstanceGuid);
                                    }
                                    else if (overlap.TryGetArc(out var arc, 1E-4))
                                    {
                                        edge = new ConSteel.ModelObjects.Geometry.Arc(arc.Radius, arc.StartAngle, arc.EndAngle, Adapter.PlaneToPlane(arc.Plane), InstanceGuid);
                                    }
                                    else
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not correctly convert the overlapping curve segment into a new CSEdge object.");
                                        return null;
                                    }
                                }
                            }
                            else if (overlaps.Count() > 1)
                            {
                                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge has multiple separated overlaps on the plate surface. If you wish to add an edge support on all the separate overlapping parts, pre-divide the line.");
                                return null;
                            }
                            else
                            {
                                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge does not overlap the supported Plate.");
                                return null;
                            }
                        }
                    }
                }

                if (edge == null)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not acquire correct overlapping edge with the provided plate.");
                    return null;
                }
            }
            else if (structObj is Beam beam)
            {
                // A wired edge is ignored for beams and draws only a remark.
                if (csEdgeType != null)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided supported edge is only taken into account on Structural Plates. In case of a beam, the beam's reference edge is the supported edge.");
                }
                edge = beam.Edge; //in case of a beam, the whole beam reference edge is the supported edge
            }

            // The support model is checked after the geometry, so geometry errors are reported
            // first; only SUPPORT_EDGE models pass.
            var supportModelType = support.Value;
            if (supportModelType.SupportType != eSupportType.SUPPORT_EDGE)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportEdge type.");
                return null;
            }

            // Use LCS takes precedence over the plane: INDIRECT when it is true, GLOBAL when the
            // plane equals WorldXY, and USER_DEFINED otherwise. A WorldXY plane moved to origin
            // (0,0,5) no longer equals WorldXY, so it gives USER_DEFINED.
            eDirectionType directionType = useLcs ? eDirectionType.INDIRECT : (csCoordSys == Plane.WorldXY ? eDirectionType.GLOBAL : eDirectionType.USER_DEFINED);
            SupportEdge csSupportEdge;
            // On a repeated solve, an object this component built earlier is reused and every
            // field is overwritten. modifyIndex then advances, so the next iteration takes the
            // next owned object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // An object whose owner GUID differs from this instance is never overwritten;
                // solving stops with an exception instead.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                csSupportEdge = (SupportEdge)ownedCSObjects[modifyIndex++];
                csSupportEdge.Name = name;
                csSupportEdge.StructuralObject = structObj;
                csSupportEdge.Edge = edge;
                csSupportEdge.Support = supportModelType;
                csSupportEdge.CoordinateSystem = Adapter.PlaneToPlane(csCoordSys);
                csSupportEdge.EccType = eccType;
                csSupportEdge.EccY = eccY;
                csSupportEdge.EccZ = eccZ;
                csSupportEdge.DirectionType = directionType;
            }
            else
            {
                // New objects are constructed with InstanceGuid, the value that the owner check
                // above compares against.
                csSupportEdge = new SupportEdge(name, structObj, edge, supportModelType, Adapter.PlaneToPlane(csCoordSys), eccType, eccY, eccZ, directionType, InstanceGuid);
            }

            return new SupportEdgeType(csSupportEdge);
        }
    }
}
