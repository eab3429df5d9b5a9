/*
 * Builds one Eurocode-style line snow load per solve, on a beam or a plate. Inputs are read into
 * an InputParameters object, and the loaded edge is resolved: a beam uses its own edge, while a
 * plate uses the overlap of the given edge with the plate surface. Both end intensities are
 * computed as Sk·Ce·Ct times the shape factor at that end. A LineLoad with projection direction is
 * then built from these values. It is checked so that its start and end points lie on the edge in
 * order and that some load is present; any failed step reports a runtime message and returns null.
 */
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Linq;
using static TeldaVel.Resources.Strings.Loads.LineLoad;

namespace TeldaVel.Components.Load {
    /// <summary>
    /// Input indices are fixed by registration order, and FillInputParameters reads them back by
    /// the same running index, so both lists must change together.
    /// </summary>
    public class CSLineSnowLoadComponent : CSObjectCreatorComponent<LineLoad> {
        public CSLineSnowLoadComponent() : base(LineSnowLoadComponent_Name, LineLoadNick, LineSnowLoadComponent_Desc, "Pangolin", "05 | Load") {}

        /// <summary>
        /// Selects whether the computed intensities go into the Y or the Z load components; every
        /// other component is left at zero.
        /// </summary>
        private enum LoadPlacementDirection {
            Y, Z
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LineLoadComponent;
        public override Guid ComponentGuid => new Guid("11a370de-31ee-4fa3-989f-25546dde7af3");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager parameterManager) {
            // The counter tracks the index of the parameter just added, so that
            // parameterManager[i] marks that same parameter as optional before the increment.
            int i = 0;
            parameterManager.AddTextParameter("Name", "N", "Name of the created Line load.", GH_ParamAccess.item, ""); ++i;
            parameterManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item); ++i;
            parameterManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item); ++i;
            parameterManager.AddParameter(new CSEdgeParam(), "ActionEdge", "AE", "The edge on which this load should act. Note: only taken into account in case of structural plates. In case of structural beams, the load always acts on the beam's reference edge.", GH_ParamAccess.item); parameterManager[i].Optional = true; ++i;
            // Here Optional is set after the increment, so i - 1 still points at this
            // DirectionOfPlacement parameter.
            AddEnumParam<LoadPlacementDirection>(parameterManager, i, "DirectionOfPlacement", "DOP", "Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).", GH_ParamAccess.item, LoadPlacementDirection.Z); ++i; parameterManager[i - 1].Optional = true;
            // With the defaults Sk = 0 and u1 = u2 = 0, both end intensities are zero, and
            // ValidateCreatedSnowLoads rejects the load with "No load provided!".
            parameterManager.AddNumberParameter("CharacteristicSnowLoad [kN/m2]", "Sk", "Characteristic snow load according to Eurocode", GH_ParamAccess.item, 0); ++i;
            parameterManager.AddNumberParameter("WindFactor [-]", "Ce", "Wind factor according to Eurocode", GH_ParamAccess.item, 1); ++i;
            parameterManager.AddNumberParameter("TemperatureFactor [-]", "Ct", "Temperature factor according to Eurocode", GH_ParamAccess.item, 1); ++i;
            // Each shape factor scales the base value at its own end, so unequal values give a
            // linearly varying load, for example a drift.
            parameterManager.AddNumberParameter("ShapeFactor 1 [-]", "u1", "Shape factor according to Eurocode at End A", GH_ParamAccess.item, 0); parameterManager[i].Optional = true; ++i;
            parameterManager.AddNumberParameter("ShapeFactor 2 [-]", "u2", "Shape factor according to Eurocode at End B", GH_ParamAccess.item, 0); parameterManager[i].Optional = true; ++i;
            AddEnumParam<eEccType>(parameterManager, i, "EccentricityType", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.CrossSectionMiddlePoint); ++i;
            parameterManager.AddNumberParameter("EccentricityY [mm]", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0); ++i;
            parameterManager.AddNumberParameter("EccentricityZ [mm]", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0); ++i;
            // The default EndA, together with Pos1 = 0 and the End2 default EndB with Pos2 = 0, is
            // meant to make the load span the whole edge.
            AddEnumParam<CSLineLoadComponent.eEndNotRelative>(parameterManager, i, "End1", "E1", "From which end is the line load startpoint offset by the Pos1 distance below.", GH_ParamAccess.item, CSLineLoadComponent.eEndNotRelative.EndA); ++i;
            parameterManager.AddNumberParameter("Pos1 [mm]", "P1", "Offset position of the line load's startpoint, as measured from the end specified by End1, in mm-s.", GH_ParamAccess.item, 0); ++i;
            AddEnumParam<eEnd>(parameterManager, i, "End2", "E2", "From which end is the line load endpoint offset by the Pos2 distance below. Note: the endpoint can be relative to the startpoint.", GH_ParamAccess.item, eEnd.EndB); ++i;
            parameterManager.AddNumberParameter("Pos2 [mm]", "P2", "Offset position of the line load's endpoint, as measured from the end specified by End2, in mm-s.", GH_ParamAccess.item, 0.000); ++i;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSLineLoadParam(), "CSLineSnowLoad", "LSL", "The created ConSteel Line Snow Load.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Holds the values of one solve iteration; ActionEdge is overwritten by
        /// SolveInstanceDerived with the resolved edge before the load is built.
        /// </summary>
        private class InputParameters {
            public string Name { get; set; }
            public LoadCase LoadCase { get; set; }
            public IStructuralObject StructuralObject { get; set; }
            public IEdge ActionEdge { get; set; }
            public LoadPlacementDirection DirectionOfPlacement { get; set; }
            public double CharacteristicSnowLoad { get; set; }
            public double WindFactor { get; set; }
            public double TemperatureFactor { get; set; }
            public double ShapeFactor1 { get; set; }
            public double ShapeFactor2 { get; set; }
            public eEccType EccentricityType { get; set; }
            public double EccentricityY { get; set; }
            public double EccentricityZ { get; set; }
            public eEnd End1 { get; set; }
            public double Pos1 { get; set; }
            public eEnd End2 { get; set; }
            public double Pos2 { get; set; }
        }

        /// <summary>
        /// Final load intensities at the start (Shape1) and the end (Shape2) of the line load, in
        /// the same units as the Sk input.
        /// </summary>
        private struct SnowLoadShapeValues {
            public double Shape1 {get;set;}
            public double Shape2 {get;set;}
        }

        /// <summary>
        /// Reads every input in registration order and returns null if any non-optional read fails,
        /// so the caller only has to check for null. The local defaults are only the starting
        /// values before GetData overwrites them.
        /// </summary>
        private InputParameters FillInputParameters(IGH_DataAccess dataAccess) {
            int i = 0;

            string name = "";
            var loadCase = new LoadCaseType();
            CSStructuralObjectType structuralObject = new CSStructuralObjectType();
            CSEdgeType actionEdge = new CSEdgeType();

            double characteristicSnowLoad = 0;
            double windFactor = 1;
            double temperatureFactor = 1;
            double shapeFactor1 = 0;
            double shapeFactor2 = 0;
            double eccY = 0;
            double eccZ = 0;
            double pos1 = 0;
            double pos2 = 0;

            // Each i++ must follow the order in RegisterInputParams; swapping two reads would
            // silently assign values to the wrong fields.
            bool nameSuccess = dataAccess.GetData(i++, ref name);
            bool loadCaseSuccess = dataAccess.GetData(i++, ref loadCase);
            bool hostSuccess = dataAccess.GetData(i++, ref structuralObject);
            // The success flag is ignored because ActionEdge is optional, so actionEdge.Value
            // stays whatever the default-constructed wrapper holds when nothing is connected.
            dataAccess.GetData(i++, ref actionEdge);
            bool verticalPositionDirectionSuccess = GetEnumParam<LoadPlacementDirection>(i++, out LoadPlacementDirection directionOfPlacement, dataAccess, "DirectionOfPlacement, DOP");

            bool characteristicSnowLoadSuccess = dataAccess.GetData(i++, ref characteristicSnowLoad);
            bool windFactorSuccess = dataAccess.GetData(i++, ref windFactor);
            bool temperatureSuccess = dataAccess.GetData(i++, ref temperatureFactor);
            bool shapeFactor1Success = dataAccess.GetData(i++, ref shapeFactor1);
            bool shapeFactor2Success = dataAccess.GetData(i++, ref shapeFactor2);
            bool eccTypeSuccess = GetEnumParam<eEccType>(i++, out eEccType eccType, dataAccess, "EccentricityType, E");
            bool eccYSuccess = dataAccess.GetData(i++, ref eccY);
            bool eccZSuccess = dataAccess.GetData(i++, ref eccZ);
            bool end1Success = GetEnumParam(i++, out eEnd end1, dataAccess, "End1, E1");
            bool pos1Success = dataAccess.GetData(i++, ref pos1);
            bool end2Success = GetEnumParam(i++, out eEnd end2, dataAccess, "End2, E2");
            bool pos2Success = dataAccess.GetData(i++, ref pos2);

            // A single failed read aborts the whole iteration; no partial InputParameters is ever
            // returned.
            if (!(
                    nameSuccess
                    && loadCaseSuccess
                    && hostSuccess
                    && verticalPositionDirectionSuccess
                    && characteristicSnowLoadSuccess
                    && windFactorSuccess
                    && temperatureSuccess
                    && shapeFactor1Success
                    && shapeFactor2Success
                    && eccTypeSuccess
                    && eccYSuccess
                    && eccZSuccess
                    && end1Success
                    && pos1Success
                    && end2Success
                    && pos2Success)) {
                return null;
            }

            var inputParameters = new InputParameters {
                Name = name,
                LoadCase = loadCase.Value,
                StructuralObject = structuralObject.Value,
                ActionEdge = actionEdge.Value,
                DirectionOfPlacement = directionOfPlacement,
                CharacteristicSnowLoad = characteristicSnowLoad,
                WindFactor = windFactor,
                TemperatureFactor = temperatureFactor,
                ShapeFactor1 = shapeFactor1,
                ShapeFactor2 = shapeFactor2,
                EccentricityType = eccType,
                EccentricityY = eccY,
                EccentricityZ = eccZ,
                End1 = end1,
                Pos1 = pos1,
                End2 = end2,
                Pos2 = pos2
            };

            return inputParameters;
        }

        /// <summary>
        /// Chooses the edge the load acts on. For a beam it is always beam.Edge, with a warning if
        /// an edge was also supplied. A plate is delegated to CalculateEdgeOnPlate, which can
        /// return null. Any other structural type throws.
        /// </summary>
        private IEdge CalculateEdge(IGH_DataAccess dataAccess, in InputParameters inputParameters) {
            if (inputParameters.StructuralObject is Beam beam) {
                if (inputParameters.ActionEdge != null) {
                    AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning,
                        "Warning: Provided edge is only taken into account in case of structural plates. In case of structural beams, the line load always acts on the beam's reference edge. On iteration: "
                        + dataAccess.Iteration.ToString());
                }
                return beam.Edge;
            } else if (inputParameters.StructuralObject is Plate plate) {
                return CalculateEdgeOnPlate(dataAccess, inputParameters, plate);
            } else {
                throw new NotImplementedException("Structural object of this type is not implemented: " + inputParameters.StructuralObject.GetType().ToString() + " On iteration: " + dataAccess.Iteration.ToString());
            }
        }

        /// <summary>
        /// A plate needs an explicit edge. The plate polygon is cast to a surface and the edge to a
        /// curve, then the two are intersected with tolerance 0.0001. Any failed cast, failed
        /// intersection or unusable overlap leaves calculatedEdge null, which produces the single
        /// error below.
        /// </summary>
        private IEdge CalculateEdgeOnPlate(IGH_DataAccess dataAccess, InputParameters inputParameters, Plate plate) {
            if (inputParameters.ActionEdge == null) {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    "Error: You must specify the edge on the plate on which the line load is acting. On iteration: "
                    + dataAccess.Iteration.ToString());
                return null;
            }

            CSPolygonType cSPolygon = new CSPolygonType(plate.Polygon);
            IEdge calculatedEdge = null;

            GH_Surface surface = null;
            if (cSPolygon.CastTo(ref surface)) {
                GH_Curve actionCurve = null;
                CSEdgeType actionEdge = new CSEdgeType(inputParameters.ActionEdge);
                if (actionEdge.CastTo(ref actionCurve)) {
                    // Only the overlap curves are used; isolated intersection points are
                    // discarded.
                    if (Intersection.CurveBrep(actionCurve.Value, surface.Value, 0.0001, out Curve[] intersectionCurves, out Point3d[] _)) {
                        calculatedEdge = CalculateEdgeOverlaps(dataAccess, actionCurve, actionEdge, intersectionCurves);
                    }
                }
            }

            if (calculatedEdge == null) {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    $"Error: Could not acquire correct overlapping edge with the provided plate. On iteration: {dataAccess.Iteration}");
                return null;
            }

            // The warning fires when any eccentricity input differs from its default (0, 0,
            // CrossSectionMiddlePoint). The values are still copied into the LineLoad by
            // InstantiateSnowLoad.
            if (inputParameters.EccentricityY != 0 || inputParameters.EccentricityZ != 0
                || inputParameters.EccentricityType != eEccType.CrossSectionMiddlePoint) {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    $"In case of plates, the eccentricities are not taken into account. On iteration: {dataAccess.Iteration}");
            }

            return calculatedEdge;
        }

        /// <summary>
        /// Exactly one overlap is accepted. If it equals the input curve, the original edge is
        /// returned unchanged. Otherwise the overlap is rebuilt as a Line or an Arc, stored in
        /// actionEdge.Value and returned at the end. Zero overlaps or more than one give an error
        /// and null.
        /// </summary>
        private IEdge CalculateEdgeOverlaps(IGH_DataAccess dataAccess, GH_Curve ghCurve, CSEdgeType actionEdge, Curve[] overLaps) {
            if (Enumerable.Count(overLaps) == 1) {
                Curve overLap = overLaps[0];

                // If the overlap differs at all from the supplied curve, for example because the
                // edge sticks out past the plate, a new edge is built from the overlapping part
                // only.
                if (GeometryBase.GeometryEquals(overLap, ghCurve.Value)) {
                    return actionEdge.Value;
                } else {
                    AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning,
                        "The provided edge was not completely on the plate surface. "
                        + $"Created Line Load with new edge created from the overlapping part. On iteration: {dataAccess.Iteration}");

                    // A straight overlap becomes a line between its end points; Adapter converts
                    // the Rhino points into ConSteel points.
                    if (overLap.IsLinear()) {
                        actionEdge.Value = new ConSteel.ModelObjects.Geometry.Line(Adapter.Point3dToPoint3d(overLap.PointAtStart), Adapter.Point3dToPoint3d(overLap.PointAtEnd), InstanceGuid);
                    } else {
                        // A curved overlap is accepted only if it is an arc within 0.0001. It is
                        // rebuilt from the arc's radius, start and end angles and plane; any other
                        // curve shape is rejected.
                        if (overLap.TryGetArc(out Rhino.Geometry.Arc arc, 0.0001)) {
                            actionEdge.Value = new ConSteel.ModelObjects.Geometry.Arc(arc.Radius, arc.StartAngle, arc.EndAngle, Adapter.PlaneToPlane(arc.Plane), InstanceGuid, false);
                        } else {
                            AddRuntimeMessage(
                                GH_RuntimeMessageLevel.Error,
                                $"Error: could not correctly convert the overlapping curve segment into a new CSEdge object. On iteration: {dataAccess.Iteration}");
                            return null;
                        }
                    }
                }
            } else if (Enumerable.Count(overLaps) > 1) {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    "Error: the provided edge has multiple separated overlaps on the plate surface. "
                    + $"If you wish to add a line load on all the separate overlapping parts, pre-divide the line. On iteration: {dataAccess.Iteration}");
                return null;
            } else if (Enumerable.Count(overLaps) < 1) {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    $"Error: the provided edge does not overlap the supported Plate. On iteration: {dataAccess.Iteration}");
                return null;
            }

            return actionEdge.Value;
        }

        private bool InputParametersIsNull(InputParameters inputParameters) {
            return inputParameters == null;
        }

        private bool ValidateInputParameters(InputParameters inputParameters) {
            return !InputParametersIsNull(inputParameters);
        }

        /// <summary>
        /// Worked example: Sk = 1.5, Ce = 1, Ct = 1, u1 = 0.8, u2 = 0.4 gives a base of 1.5, Shape1
        /// = 1.2 and Shape2 = 0.6. No unit conversion or clamping is applied, so negative inputs
        /// pass through.
        /// </summary>
        private SnowLoadShapeValues CalculateSnowLoadValues(InputParameters inputParameters) {
            var baseValue = inputParameters.CharacteristicSnowLoad * inputParameters.WindFactor * inputParameters.TemperatureFactor;
            return new SnowLoadShapeValues {
                Shape1 = baseValue * inputParameters.ShapeFactor1,
                Shape2 = baseValue * inputParameters.ShapeFactor2
            };
        }

        /// <summary>
        /// DirectionType is always Projection, and X1/X2 are always zero. DirectionOfPlacement Y
        /// puts Shape1/Shape2 into Y1/Y2; any other value, including the default Z, puts them into
        /// Z1/Z2. Multiplier is fixed at 1, so the intensities are used as computed.
        /// </summary>
        private LineLoad InstantiateSnowLoad(SnowLoadShapeValues calculatedSnowLoadValues, InputParameters inputParameters) {
            var snowLoad = new LineLoad {
                Name = inputParameters.Name,
                LoadCase = inputParameters.LoadCase,
                StructuralObject = inputParameters.StructuralObject,
                Edge = inputParameters.ActionEdge,
                DirectionType = eLoadDirectionType.Projection,
                X1 = 0,
                Y1 = inputParameters.DirectionOfPlacement == LoadPlacementDirection.Y ? calculatedSnowLoadValues.Shape1 : 0,
                Z1 = inputParameters.DirectionOfPlacement == LoadPlacementDirection.Y ? 0 : calculatedSnowLoadValues.Shape1,
                X2 = 0,
                Y2 = inputParameters.DirectionOfPlacement == LoadPlacementDirection.Y ? calculatedSnowLoadValues.Shape2 : 0,
                Z2 = inputParameters.DirectionOfPlacement == LoadPlacementDirection.Y ? 0 : calculatedSnowLoadValues.Shape2,
                Multiplier = 1,
                End1 = inputParameters.End1,
                End2 = inputParameters.End2,
                Pos1 = inputParameters.Pos1,
                Pos2 = inputParameters.Pos2,
                EccType = inputParameters.EccentricityType,
                EccY = inputParameters.EccentricityY,
                EccZ = inputParameters.EccentricityZ
            };

            return snowLoad;
        }

        /// <summary>
        /// Checks the built load in this order: real start and end points exist, the edge converts
        /// to a curve, both points lie within 0.0001 of that curve, and the start comes strictly
        /// before the end. Finally, at least one end intensity must be non-zero. The first failure
        /// reports its own error and returns false.
        /// </summary>
        private bool ValidateCreatedSnowLoads(LineLoad lineLoad, SnowLoadShapeValues calculatedSnowLoadValues, IGH_DataAccess dataAccess) {
            Point3D start = default;
            Point3D end = default;
            if (!lineLoad.TryGetRealStartPoint(ref start) || !lineLoad.TryGetRealEndPoint(ref end)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: invalid end positions. On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            GH_Curve ghCurve = null;
            if (!CSEdgeType.CreateCSEdgeType(lineLoad.Edge).CastTo(ref ghCurve)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not check end positions. On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            Curve curve = ghCurve.Value;

            // ClosestPoint with a maximum distance fails when the point is farther than 0.0001
            // from the curve, so a Pos1 beyond the edge's length is caught here.
            if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(start), out double tStart, 0.0001)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End1 and Pos1 defines an invalid start point On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(end), out double tEnd, 0.0001)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End2 and Pos2 defines an invalid end point On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            // Points are compared by curve parameter, not by distance. If End1/Pos1 and End2/Pos2
            // resolve to the same point, tStart equals tEnd and the zero-length load is rejected.
            if (tStart >= tEnd) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the start point computed from End1 and Pos1 must come before the end point computed from End2 and Pos2 On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            // This check runs after the position checks, so invalid positions are reported before
            // a missing load.
            if (calculatedSnowLoadValues.Shape1 == 0 && calculatedSnowLoadValues.Shape2 == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided! On iteration: " + dataAccess.Iteration.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// The steps must run in this order: ActionEdge must be resolved before InstantiateSnowLoad
        /// copies it into the LineLoad, and validation needs the finished LineLoad to compute its
        /// real end points.
        /// </summary>
        protected override GH_Goo<LineLoad> SolveInstanceDerived(IGH_DataAccess dataAccess) {
            InputParameters inputParameters = FillInputParameters(dataAccess);

            if (!ValidateInputParameters(inputParameters)) {
                return null;
            }

            // The `in` modifier only prevents reassigning the reference inside CalculateEdge; its
            // properties remain writable.
            inputParameters.ActionEdge = CalculateEdge(dataAccess, in inputParameters);

            SnowLoadShapeValues calculatedSnowLoadValues = CalculateSnowLoadValues(inputParameters);

            LineLoad snowLoad = InstantiateSnowLoad(calculatedSnowLoadValues, inputParameters);

            if (!ValidateCreatedSnowLoads(snowLoad, calculatedSnowLoadValues, dataAccess)) {
                return null;
            }

            return new LineLoadType(snowLoad);
        }
    }
}
