/*
 * Builds a ConSteel line load from Grasshopper inputs and hands it on wrapped as a LineLoadType.
 * RegisterInputParams declares the inputs in a fixed order, and SolveInstanceDerived reads them
 * back by index in the same order. The solve step then settles the load edge: a beam's own edge is
 * used, and a plate's edge is trimmed to the part lying on the plate. It rejects empty or zeroed
 * loads and reuses an owned LineLoad when one is available at modifyIndex. It then checks that the
 * resolved start point lies before the end point along the edge.
 */
using ConSteel;
using System;
using ConstantsC = ConSteel.Constants;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using TeldaVel.Util;
using TeldaVel.DataTypes;
using TeldaVel.Components.General;
using System.Drawing;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using Plane = Rhino.Geometry.Plane;

namespace TeldaVel.Components.Load
{
    /// <summary>
    /// The encompassing class for the CS_LineLoad component.
    /// </summary>
    public class CSLineLoadComponent : CSObjectCreatorComponent<LineLoad>
    {
        /// <summary>
        /// Class constructor which provides the loading of the name and key members of the component. 
        /// </summary>
		public CSLineLoadComponent() :
            base(Resources.Strings.Loads.LineLoad.LineLoadComponent_Name,
                 Resources.Strings.Loads.LineLoad.LineLoadNick,
                 Resources.Strings.Loads.LineLoad.LineLoadComponent_Desc,
                 "Pangolin", "05 | Load")
        {
        }

        /// <summary>
        /// The Icon method provides the loading of an icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Returns the embedded bitmap shown on the component in the Grasshopper canvas.
            get
            {
                return Properties.Resources.LineLoadComponent;
            }
        }

        /// <summary>
        /// Grasshopper identifies the component type by this GUID, so it must stay fixed or saved
        /// definitions will no longer find the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("d18c3666-297b-40a6-a66e-9aab208a0f86"); }
        }

        /// <summary>
        /// Register all input params.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // paramIndex always holds the index of the parameter just added, so
            // pManager[paramIndex].Optional targets the right slot. The order of the additions
            // below must match the read order in SolveInstanceDerived, which reads by position.
            var paramIndex = 0;
            // The empty-string default means Name always yields data, so the read of it in the
            // solve step does not abort when the input is left unconnected.
            pManager.AddTextParameter("Name", "N", "Name of the created Line load.", GH_ParamAccess.item, "");
            paramIndex++;
            
            // LoadCase has no default and is not optional, so the solve step returns null until a
            // load case is connected.
            pManager.AddParameter(new Parameters.CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
            paramIndex++;
            
            pManager.AddParameter(new Parameters.CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item);
            paramIndex++;
            
            // Optional because beams ignore it. For plates the solve step reports an error if it
            // is missing.
            pManager.AddParameter(new Parameters.CSEdgeParam(), "ActionEdge", "AE", "The edge on which this load should act. Note: only taken into account in case of structural plates. In case of structural beams, the load always acts on the beam's reference edge.", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;

            // Global is the default, so an unconnected DirectionType gives a load in global
            // coordinates.
            AddEnumParam<ConstantsC.eLoadDirectionType>(
                pManager,
                paramIndex,
                "DirectionType",
                "DT",
                $"Load direction type: {nameof(ConstantsC.eLoadDirectionType.Global)}=global coord sys, {nameof(ConstantsC.eLoadDirectionType.Local)}=structural object's coord sys, {nameof(ConstantsC.eLoadDirectionType.User)}=provided coord sys in next param, {nameof(ConstantsC.eLoadDirectionType.Projection)}=the force is projected onto the global coordinate system (eg EN snow load).",
                GH_ParamAccess.item,
                ConstantsC.eLoadDirectionType.Global);
            paramIndex++;
            
            // Optional with no default. The solve step starts from Plane.Unset and uses that to
            // tell whether a plane was supplied.
            pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that it's X axis is tangential to the referenced edge's X axis.", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;

            // X1
            pManager.AddNumberParameter("X1 [kN/m]", "X1", "Force in kN/m -s acting along the x axis, at the line load's start point.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            pManager.AddNumberParameter("Y1 [kN/m]", "Y1", "Force in kN/m -s acting along the y axis, at the line load's start point.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            pManager.AddNumberParameter("Z1 [kN/m]", "Z1", "Force in kN/m -s acting along the z axis, at the line load's start point.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            // X2
            pManager.AddNumberParameter("X2 [kN/m]", "X2", "Force in kN/m -s acting along the x axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;
            
            pManager.AddNumberParameter("Y2 [kN/m]", "Y2", "Force in kN/m -s acting along the y axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;
            
            pManager.AddNumberParameter("Z2 [kN/m]", "Z2", "Force in kN/m -s acting along the z axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;

            // Defaults to 1 (no scaling). A value of 0 is rejected in the solve step.
            pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1);
            paramIndex++;

            // XCenterYCenter is the default. For plates, any other choice or a nonzero EY or EZ
            // only produces a warning.
            AddEnumParam<ConstantsC.eEccType>(
                pManager,
                paramIndex,
                "Eccentricity type",
                "E",
                "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.",
                GH_ParamAccess.item,
                ConstantsC.eEccType.XCenterYCenter);
            paramIndex++;
            
            pManager.AddNumberParameter("EccentricityY [mm]", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            pManager.AddNumberParameter("EccentricityZ [mm]", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            // Start/End1
            AddEnumParam<eEndNotRelative>(
                pManager,
                paramIndex,
                "End1",
                "E1",
                "From which end is the line load startpoint offset by the Pos1 distance below.",
                GH_ParamAccess.item,
                eEndNotRelative.EndA);
            paramIndex++;
            
            pManager.AddNumberParameter("Pos1 [mm]", "P1", "Offset position of the line load's startpoint, as measured from the end specified by End1, in mm-s.", GH_ParamAccess.item, 0);
            paramIndex++;
            
            // End/Start2
            AddEnumParam<ConstantsC.eEnd>(
                pManager,
                paramIndex,
                "End2",
                "E2",
                "From which end is the line load endpoint offset by the Pos2 distance below. Note: the endpoint can be relative to the startpoint.",
                GH_ParamAccess.item,
                ConstantsC.eEnd.EndB);
            paramIndex++;

            pManager.AddNumberParameter("Pos2 [mm]", "P2", "Offset position of the line load's endpoint, as measured from the end specified by End2, in mm-s.", GH_ParamAccess.item, 0);
            paramIndex++;
        }

        /// <summary>
        /// Register all output params.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The single output is the line load wrapped for Grasshopper, or null when the solve
            // step rejects the inputs.
            pManager.AddParameter(new Parameters.CSLineLoadParam(), "CSLineLoad", "LL", "The created ConSteel Line Load.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Gives the End1 input its two choices, EndA and EndB.
        /// </summary>
        public enum eEndNotRelative
        {
            EndA,
            EndB
        }

        /// <summary>
        /// Reads the inputs by position and resolves the edge. It validates forces and multiplier,
        /// then updates an owned LineLoad or creates one. It checks the resolved start and end on
        /// the edge curve and returns the wrapped load. Any rejected case reports a runtime message
        /// and returns null, and an unsupported structural object type throws.
        /// </summary>
        protected override Grasshopper.Kernel.Types.GH_Goo<LineLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            var paramIndex = 0;

            string name = "";
            // GetData returns false when an input yields no data. For required inputs, that ends
            // the solve with null and no output.
            if (!DA.GetData(paramIndex++, ref name)) return null;

            LoadCaseType loadCaseType = null;
            if (!DA.GetData(paramIndex++, ref loadCaseType)) return null;

            CSStructuralObjectType structuralObjectType = null;
            if (!DA.GetData(paramIndex++, ref structuralObjectType)) return null;

            CSEdgeType edgeType = null;
            // The result is not checked, so edgeType stays null when nothing is connected.
            DA.GetData(paramIndex++, ref edgeType); // Optional param

            ConstantsC.eLoadDirectionType loadDirection = ConstantsC.eLoadDirectionType.Global;
            // The value is read through GetEnumParam, and a false return aborts the same way as a
            // failed GetData.
            if (!GetEnumParam(paramIndex++, out loadDirection, DA, "DirectionType, DT")) return null;

            Plane coordSys = Plane.Unset;
            // When no plane is connected, coordSys keeps Plane.Unset, which the warnings below
            // compare against.
            DA.GetData(paramIndex++, ref coordSys); // Optional param

            // X1
            double x1 = -1;
            // The -1 starting value is overwritten whenever GetData succeeds. If it fails, the
            // method returns before the value is used.
            if (!DA.GetData(paramIndex++, ref x1)) return null;
            
            double y1 = -1;
            if (!DA.GetData(paramIndex++, ref y1)) return null;
            
            double z1 = -1;
            if (!DA.GetData(paramIndex++, ref z1)) return null;

            // X2
            double x2 = double.NaN;
            // NaN marks "not provided", because a successful read always overwrites it with a real
            // number.
            DA.GetData(paramIndex++, ref x2); // Optional param
            
            double y2 = double.NaN;
            DA.GetData(paramIndex++, ref y2); // Optional param
            
            double z2 = double.NaN;
            DA.GetData(paramIndex++, ref z2); // Optional param

            // Read as supplied and later passed unchanged to the LineLoad. Only an exact 0 is
            // rejected below.
            double mul = -1;
            if (!DA.GetData(paramIndex++, ref mul)) return null;

            ConstantsC.eEccType eccType = ConstantsC.eEccType.XCenterYCenter;
            if (!GetEnumParam(paramIndex++, out eccType, DA, "Eccentricity Type, E")) return null;

            double eY = double.NaN;
            if (!DA.GetData(paramIndex++, ref eY)) return null;
            
            double eZ = double.NaN;
            if (!DA.GetData(paramIndex++, ref eZ)) return null;

            // End/Start1
            ConstantsC.eEnd end1 = ConstantsC.eEnd.EndA;
            if (!GetEnumParam(paramIndex++, out end1, DA, "End1, E1")) return null;

            double pos1 = double.NaN;
            if (!DA.GetData(paramIndex++, ref pos1)) return null;
            
            // End/Start2
            ConstantsC.eEnd end2 = ConstantsC.eEnd.EndB;
            if (!GetEnumParam(paramIndex++, out end2, DA, "End2, E2")) return null;
            
            double pos2 = double.NaN;
            if (!DA.GetData(paramIndex++, ref pos2)) return null;
            // End Inputs
            
            // Now we're done with input collecting

            // handle NaNs in optional inputs
            x2 = double.IsNaN(x2) ? x1 : x2;
            y2 = double.IsNaN(y2) ? y1 : y2;
            z2 = double.IsNaN(z2) ? z1 : z2;

            // Unwrapping of all inputs, we're done
            var loadCase = loadCaseType.Value;
            var structuralObject = structuralObjectType.Value;
            // The null-conditional gives a null edge when the optional ActionEdge input was not
            // connected.
            var edge = edgeType?.Value; // will be null in case this was not provided

            // Error/ warning messages
            if (loadDirection == ConstantsC.eLoadDirectionType.Local && coordSys != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
            }
            else if (loadDirection == ConstantsC.eLoadDirectionType.Global && coordSys != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
            }
            else if (loadDirection == ConstantsC.eLoadDirectionType.Projection && coordSys != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
            }
            else if (loadDirection == ConstantsC.eLoadDirectionType.User && coordSys == Plane.Unset)
            {
                // Substituting WorldXY keeps the User direction usable, so a missing plane
                // produces a warning rather than an error.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
                coordSys = Plane.WorldXY;
            }

            // setting the edge
            if (structuralObject is Beam beam)
            {
                if (edge != null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: Provided edge is only taken into account in case of structural plates. In case of structural beams, the line load always acts on the beam's reference edge. On iteration: " + DA.Iteration);
                }
                edge = beam.Edge;
            }
            else if (structuralObject is Plate plate)
            {
                // A plate carries no implied edge, so without the ActionEdge input there is
                // nothing to load and the solve stops.
                if (edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: You must specify the edge on the plate on which the line load is acting. On iteration: " + DA.Iteration);
                    return null;
                }

                // in case of plates: check if the edge is lying all the way on the plate, if not, cut the line load and the edge to the overlapping part.
                var plateCsAreaType = new CSPolygonType(plate.Polygon);
                GH_Surface plateAreaSurf = null;
                if (plateCsAreaType.CastTo(ref plateAreaSurf))
                {
                    GH_Curve edgeCurve = null;
                    if (edgeType.CastTo(ref edgeCurve))
                    {
                        // The 0.0001 tolerance decides which parts of the curve count as lying on
                        // the plate. The overlaps array holds the curve segments that lie on it.
                        if (Intersection.CurveBrep(edgeCurve.Value, plateAreaSurf.Value, 0.0001, out Curve[] overlaps, out Point3d[] intersectionPoints))
                        {
                            // Exactly one overlapping segment can become a single edge. Several
                            // segments or none are rejected below.
                            if (overlaps.Count() == 1)
                            {
                                // good enough, we have an overlapping, and create a new edge from this one
                                var overlapCurve = overlaps[0];
                                // check if the curve is fully identical to the source curve. Then keep it as the original edge
                                if (GeometryBase.GeometryEquals(overlapCurve, edgeCurve.Value))
                                {
                                    // do nothing, take the whole thing
                                    edge = edgeType.Value;
                                }
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided edge was not completely on the plate surface. Created Line Load with new edge created from the overlapping part. On iteration: " + DA.Iteration);
                                    // try to get the one of the two supported line or arc-based CSEdge classes
                                    if (overlapCurve.IsLinear())
                                    {
                                        edge = new ConSteel.ModelObjects.Geometry.Line(
                                            Adapter.Point3dToPoint3d(overlapCurve.PointAtStart),
                                            Adapter.Point3dToPoint3d(overlapCurve.PointAtEnd),
                                            InstanceGuid);
                                    }
                                    else if (overlapCurve.TryGetArc(out Rhino.Geometry.Arc arc, 0.0001))
                                    {
                                        edge = new ConSteel.ModelObjects.Geometry.Arc(
                                            arc.Radius,
                                            arc.StartAngle,
                                            arc.EndAngle,
                                            Adapter.PlaneToPlane(arc.Plane),
                                            InstanceGuid,
                                            false);
                                    }
                                    else
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not correctly convert the overlapping curve segment into a new CSEdge object. On iteration: " + DA.Iteration);
                                        return null;
                                    }
                                }
                            }
                            else if (overlaps.Count() > 1)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge has multiple separated overlaps on the plate surface. If you wish to add a line load on all the separate overlapping parts, pre-divide the line. On iteration: " + DA.Iteration);
                                return null;
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge does not overlap the supported Plate. On iteration: " + DA.Iteration);
                                return null;
                            }
                        }
                    }
                }
                if (edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not acquire correct overlapping edge with the provided plate. On iteration: " + DA.Iteration);
                    return null;
                }

                // In case of plates, we don't have an eccentricity, so we warn the user that we'll just ignore that
                if(eY != 0 || eZ != 0 || eccType != ConstantsC.eEccType.XCenterYCenter)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account. On iteration: " + DA.Iteration);
            }
            else
            {
                // structural object type is still not implemented.
                throw new NotImplementedException("Structural object of this type is not implemented: " + structuralObject.GetType().ToString() + " On iteration: " + DA.Iteration);
            }

            // Exact comparison with 0: all six intensities must be exactly zero to count as no
            // load. For example, X1 = 0 with X2 empty becomes X2 = 0 above.
            if(x1 == 0 && x2 == 0 && y1 == 0 && y2 == 0 && z1 == 0 && z2 == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided! On iteration: " + DA.Iteration);
                return null;
            }

            // Rejected because a zero multiplier would scale every intensity to zero, the same
            // empty load as the case above.
            if (mul == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces! On iteration: " + DA.Iteration);
                return null;
            }
            
            // Now we are dealing with an instance level implicit modifying call (create, or modify)
            LineLoad lineLoad = null;

            // if we have an existing one
            if (modifyIndex < ownedCSObjects.Count)
            {
                // The owner check stops this instance from changing a LineLoad that belongs to
                // another component instance.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // This ensures that we are modifying the same object that is created by a specific instance of a component
                lineLoad = (LineLoad)ownedCSObjects[modifyIndex++];
                lineLoad.Name = name;
                lineLoad.LoadCase = loadCase;
                lineLoad.StructuralObject = structuralObject;
                lineLoad.Edge = edge;
                lineLoad.DirectionType = loadDirection;
                lineLoad.Edge = edge;
                lineLoad.X1 = x1;
                lineLoad.Y1 = y1;
                lineLoad.Z1 = z1;
                lineLoad.X2 = x2;
                lineLoad.Y2 = y2;
                lineLoad.Z2 = z2;
                lineLoad.Multiplier = mul;
                lineLoad.End1 = end1;
                lineLoad.End2 = end2;
                lineLoad.Pos1 = pos1;
                lineLoad.Pos2 = pos2;
                lineLoad.EccType = eccType;
                lineLoad.EccY = eY;
                lineLoad.EccZ = eZ;
            }
            // if we have to make a new one
            else
            {
                // The constructor takes the same values that the update branch assigns one by one.
                // The argument order must follow the LineLoad constructor.
                lineLoad = new LineLoad(loadCase, structuralObject, edge, x1, y1, z1, x2, y2, z2, mul, end1, end2, pos1, pos2, eccType, eY, eZ, loadDirection, name);
            }

            // The owner is set on both paths, new or reused, so the load is always tagged with
            // this component's InstanceGuid. excludeFromSave is passed as true.
            lineLoad.SetOwnerGuid(InstanceGuid, excludeFromSave:true);

            // The plane is applied only for User direction. The Unset check repeats the WorldXY
            // fallback from the warning branch above.
            if (loadDirection == ConstantsC.eLoadDirectionType.User)
            {
                coordSys = coordSys == Plane.Unset ? Plane.WorldXY : coordSys;
                lineLoad.SetUserCoordinateSystem(Adapter.PlaneToPlane(coordSys));
            }

            // we try computing points for a sanity check (in case of user error)
            Point3D start = default(Point3D), end = default(Point3D);
            // If either end point cannot be resolved from End1/Pos1 and End2/Pos2, the load is
            // rejected before it is returned.
            if (!lineLoad.TryGetRealStartPoint(ref start) || !lineLoad.TryGetRealEndPoint(ref end))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: invalid end positions. On iteration: " + DA.Iteration);
                return null;
            }

            // do a final sanity check on end positions that if we get them as casted curve pointAt methods, if the start is before the end or not
            GH_Curve curve = null;
            // The final edge is wrapped and cast back to a RhinoCommon curve, so the resolved
            // points can be mapped to curve parameters.
            if(!(CSEdgeType.CreateCSEdgeType(edge).CastTo(ref curve)))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not check end positions. On iteration: " + DA.Iteration);
                return null;
            }
            var rCurve = curve.Value;
            // With a maximum distance of 0.0001, ClosestPoint returns false when the point lies
            // farther than that from the curve. A start point off the edge therefore fails here.
            if (!rCurve.ClosestPoint(Adapter.Point3dToPoint3d(start), out double tStart, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End1 and Pos1 defines an invalid start point On iteration: " + DA.Iteration);
                return null;
            }
            if (!rCurve.ClosestPoint(Adapter.Point3dToPoint3d(end), out double tEnd, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End2 and Pos2 defines an invalid end point On iteration: " + DA.Iteration);
                return null;
            }
            // The start parameter must be strictly smaller than the end parameter. Equal
            // parameters, such as two positions that resolve to the same point, or a reversed
            // order are rejected.
            if (tStart >= tEnd)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the start point computed from End1 and Pos1 must come before the end point computed from End2 and Pos2 On iteration: " + DA.Iteration);
                return null;
            }

            // Only a load that passed every check above is wrapped and returned to the output.
            return new LineLoadType(lineLoad);
        }
    }
}
