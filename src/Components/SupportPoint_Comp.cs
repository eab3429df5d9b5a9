/*
 * Creates or updates a support point that attaches a point-type support model to a beam or a plate
 * at a given position. The solve reads the inputs in registration order and checks that the
 * support model is of point type. It then checks that the position lies on the object's reference
 * geometry and derives a direction type and a coordinate system from the optional plane and the
 * local-system flag. The results either update the next object this component owns or go into a
 * new support point created with this instance's GUID.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

using TeldaVel.Parameters;

using ConSteel;
using ConSteelModel = ConSteel.ModelObjects;
using ConTr = ConSteel.Constants;
using ConSteelMath = ConSteel.MathObjects;
using TeldaVel.DataTypes;
using TeldaVel.Util;


namespace TeldaVel.Components {
    public class CSSupportPointComponent : CSObjectCreatorComponent<ConSteelModel.Structural.SupportPoint> {
        public CSSupportPointComponent()
          : base("Support Point", "CSSupportPoint", "Creates a support point in ConSteel model", "Pangolin", "Structural") {
        }

        public override Guid ComponentGuid => new Guid("e7384ea4-77ed-4fe0-a950-1a9a074189d5");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.PointSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            // nextInput holds the index of the parameter just added, so Optional is set on the
            // right parameter and AddEnumParam receives the current position by ref.
            int nextInput = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            ++nextInput;

            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            ++nextInput;

            pManager.AddPointParameter("Position", "P", "Reference point on the structural member", GH_ParamAccess.item);
            ++nextInput;

            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            ++nextInput;


            // The plane has no default and is marked optional, so leaving it empty is how the
            // solve tells world XY apart from a plane that was given.
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the structural member's local coordinate system, Specify true for \"Use Local Coordinate System\" in that case, this is ignored.", GH_ParamAccess.item);
            pManager[nextInput].Optional = true;
            ++nextInput;

            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the structural member's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            ++nextInput;

            AddEnumParam<ConTr.eEccType>(pManager, ref nextInput, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, ConTr.eEccType.EE_MEMBER_CENTEROFGRANULARITY_AREA);

            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0);
            ++nextInput;

            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0.0);
            ++nextInput;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSSupportPointParam(), "CSSupportPoint", "SP", "The created ConSteel support point.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteelModel.Structural.SupportPoint> SolveInstanceDerived(IGH_DataAccess DA) {
            // The reads follow the registration order; the enum read passes the counter by ref in
            // place of a post-increment.
            int nextInput = 0;

            string _name = null;

            CSStructuralObjectType _structuralObject = null;
            CSPointType _position = null;
            SupportType _support = null;

            Plane _coordinateSystem = Plane.Unset;
            bool _useLCS = false;
            ConTr.eEccType _eccType = ConTr.eEccType.EE_MEMBER_CENTEROFGRANULARITY_AREA;
            double _eccY = 0;
            double _eccZ = 0;

            if (!DA.GetData<string>(nextInput++, ref _name)) {
                return null;
            }
            if (!DA.GetData<CSStructuralObjectType>(nextInput++, ref _structuralObject)) {
                return null;
            }
            if (!DA.GetData<CSPointType>(nextInput++, ref _position)) {
                return null;
            }
            if (!DA.GetData<SupportType>(nextInput++, ref _support)) {
                return null;
            }

            // The return value is ignored because the plane is optional. When nothing is wired,
            // _coordinateSystem stays Plane.Unset, which later selects the global direction type.
            DA.GetData<Plane>(nextInput++, ref _coordinateSystem);
            if (!DA.GetData<bool>(nextInput++, ref _useLCS)) {
                return null;
            }
            if (!this.GetEnumParam<ConTr.eEccType>(ref nextInput, out _eccType, DA, "Eccentricity Type, E")) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _eccY)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _eccZ)) {
                return null;
            }

            // The position is unwrapped through two Value levels to the point used for the edge
            // lookup, the surface check and the coordinate system.
            var pointPosition = _position.Value.Value;
            var support = _support.Value;

            // Only point supports can be attached here; any other support model ends the solve
            // with an error.
            if (support.SupportType != ConTr.eSupportType.SUPPORT_POINT) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportPoint type.");
                return null;
            }

            var referenceObj = _structuralObject.Value;

            ConSteelModel.Geometry.ICSEdge referenceEdge = null;

            // For beams, the edge of the reference geometry that holds the point is looked up and
            // stored on the support point; null means the point is off the member.
            if (_structuralObject.Value is ConSteelModel.Structural.Beam) {
                referenceEdge = referenceObj.GetReferenceEdgeAtPoint(pointPosition, 0);
                if (referenceEdge == null) {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"The specified point is not on the structural objects reference geometry. Iteration: {DA.Iteration}");
                    return null;
                }
            }
            else if (_structuralObject.Value is ConSteelModel.Structural.Plate) {

                // Plates have no reference edge, so referenceEdge stays null. Instead, the object
                // is cast to a surface and the point must lie within 0.0001 of its closest point,
                // so a point 0.0002 off the plate is rejected.
                GH_Surface _surf = null;
                _structuralObject.CastTo<GH_Surface>(ref _surf);

                if ((_surf.Value.ClosestPoint(Adapter.Point3dToPoint3d(pointPosition)) - Adapter.Point3dToPoint3d(pointPosition)).Length > 0.0001) {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The point is not on the plate surface.");
                    return null;
                }

                // Eccentricities are still stored for plates; values other than the defaults only
                // raise a warning.
                if (_eccY != 0.0 || _eccZ != 0.0 || _eccType != ConTr.eEccType.EE_MEMBER_CENTEROFGRANULARITY_AREA) {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else {
                // Only beams and plates are handled. Any other structural object class throws
                // instead of adding an error message.
                throw new NotImplementedException($"No implementation for this structural object class: {referenceObj.GetType()}");
            }

            // The LCS flag takes priority and gives LOCAL. Otherwise an unwired plane gives GLOBAL
            // and a wired one gives REL_COS.
            var directionType = _useLCS ? ConTr.eDirectionType.LOCAL :
                                (_coordinateSystem == Plane.Unset ? ConTr.eDirectionType.GLOBAL : ConTr.eDirectionType.REL_COS);

            // An unset plane falls back to world XY before conversion, so the non-LCS branch below
            // always has axes to copy.
            var coordinateSystem = (_coordinateSystem == Plane.Unset ? Plane.WorldXY : _coordinateSystem).PlaneToPlane();
            
            if (_useLCS) {
                if (_coordinateSystem != Plane.Unset) {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
                }

                // In LCS mode, the converted plane is replaced through the ref argument by the
                // object's local system at the point. If that cannot be computed, the solve ends.
                if (!referenceObj.GetLocalCoordinateSystemAtPoint(ref coordinateSystem, pointPosition))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not calculate the local coordinate system at the specified point. Iteration: {DA.Iteration}");
                    return null;
                }

            }
            else {
                // Outside LCS mode, only the plane's X and Y axes are kept and the origin moves to
                // the support position, so a wired plane placed anywhere supplies only
                // orientation.
                coordinateSystem = new ConSteelMath.Plane(pointPosition, coordinateSystem.X, coordinateSystem.Y);
            }

            ConSteelModel.Structural.SupportPoint cSSupportPoint;
            // Reuse path: after the owner GUID check, every field of the next owned support point
            // is overwritten, including the point value inside its CSPoint, and modifyIndex moves
            // on.
            if (this.modifyIndex < ownedCSObjects.Count) {
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                cSSupportPoint = (ConSteelModel.Structural.SupportPoint)this.ownedCSObjects[modifyIndex++];
                cSSupportPoint.Name = _name;
                cSSupportPoint.StructuralObject = referenceObj;
                cSSupportPoint.Edge = referenceEdge;
                cSSupportPoint.CSPoint.Value = pointPosition;
                cSSupportPoint.Support = support;
                cSSupportPoint.CoordinateSystem = coordinateSystem;
                cSSupportPoint.EccType = _eccType;
                cSSupportPoint.EccY = _eccY;
                cSSupportPoint.EccZ = _eccZ;
                cSSupportPoint.DirectionType = directionType;
            }
            else {
                // The last argument is this component's InstanceGuid, the same value that the
                // reuse path compares OwnerGuid against.
                cSSupportPoint = new ConSteelModel.Structural.SupportPoint(
                    _name,
                    referenceObj,
                    referenceEdge,
                    pointPosition,
                    support,
                    coordinateSystem,
                    _eccType,
                    _eccY,
                    _eccZ,
                    directionType,
                    this.InstanceGuid);
            }

            return new SupportPointType(cSSupportPoint);
        }
    }
}
