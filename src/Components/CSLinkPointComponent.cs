/*
 * Builds or updates a ConSteel LinkPoint between two points, each checked to lie on its reference
 * edge, for each Grasshopper solve iteration. RegisterInputParamsDerived records where the angle
 * input sits. BeforeSolveInstanceDerived reads whether that input is in degrees, and
 * SolveInstanceLayeredDerived uses the flag to bring the rotation into radians. The solve step
 * clamps the interface ratio, claims unowned points, and reuses the object at modifyIndex or
 * creates a new LinkPoint. It can also add an extra rotation that turns the link's local Z toward
 * a requested direction.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using Rhino.Geometry;
using System;
using System.Drawing;
using ConSteel.MathObjects;
using Vector3d = ConSteel.MathObjects.Vector3d;
using Point3d = ConSteel.MathObjects.Point3d;
using TeldaVel.Util;

namespace TeldaVel.Components
{
    public class CSLinkPointComponent : BaseCSLayeredComponent<Link>
    {
        /// <summary>
        /// Set in BeforeSolveInstanceDerived and read in SolveInstanceLayeredDerived, so it holds
        /// the angle input's degree setting as it was at the start of each solve.
        /// </summary>
        bool useDegrees;
        /// <summary>
        /// Input index of the Rotation parameter, filled during registration;
        /// BeforeSolveInstanceDerived depends on it having been set before it runs.
        /// </summary>
        private int AngleParamIndex;

        public CSLinkPointComponent()
            : base("New Link 2 Points", "CSLinkP", "Creates a link between 2 points in ConSteel model", SubCategoryNames.Pangolin, ComponentCategoryNames.Structural)
        {
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("3dda8729-3661-4cb5-9eb6-553dfbb783b9"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.LinkBetweenPointsComponent;
            }
        }

        protected override void RegisterInputParamsDerived(GH_Component.GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextIndex++;
            pManager.AddParameter(new CSPointParam(), "LinkA", "A", "Start point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSPointParam(), "LinkB", "B", "End point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSEdgeParam(), "ARefEdge", "AE", "The edge containing the LinkA point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSEdgeParam(), "BRefEdge", "BE", "The edge containing the LinkB point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.", GH_ParamAccess.item, 0d);
            nextIndex++;
            pManager.AddAngleParameter("Rotation", "RO", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0d);
            // At this point nextIndex is the index the angle parameter just received, which is why
            // it is captured before the increment.
            AngleParamIndex = nextIndex;
            nextIndex++;
            // Vector3d.Unset is the default and serves as the marker for no direction given, which
            // the solve step tests before computing any extra rotation.
            pManager.AddVectorParameter("Link Z direction", "LD", "the Z axis of the link. If left at unset, the link's local coordinate system is calculated as a line's would be (eg if the link is in XY plane, it's X axis will point along it's line, and Z axis along the world Z axis).", GH_ParamAccess.item, Rhino.Geometry.Vector3d.Unset);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLinkParam(), "CSLinkP", "L", "The created ConSteel link between two points.", GH_ParamAccess.item);
        }

        protected override void BeforeSolveInstanceDerived()
        {
            // Grasshopper angle inputs are number parameters whose UseDegrees flag the user
            // toggles, so the cast reads that toggle.
            useDegrees = (Params.Input[AngleParamIndex] as Param_Number).UseDegrees;
        }

        /// <summary>
        /// Inputs are read in registration order with nextInput post-incremented, and an input with
        /// no data ends this iteration with null and no message.
        /// </summary>
        protected override GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            string name = null;
            CSPointType pointA_param = null, pointB_param = null;
            CSEdgeType edgeA_param = null, edgeB_param = null;
            CSReleaseType release_param = null;
            double interF = 0, angle = 0;
            Rhino.Geometry.Vector3d zDir = Rhino.Geometry.Vector3d.Unset;

            if (!DA.GetData<string>(nextInput++, ref name))
            {
                return null;
            }
            if (!DA.GetData<CSPointType>(nextInput++, ref pointA_param))
            {
                return null;
            }
            if (!DA.GetData<CSPointType>(nextInput++, ref pointB_param))
            {
                return null;
            }
            if (!DA.GetData<CSEdgeType>(nextInput++, ref edgeA_param))
            {
                return null;
            }
            if (!DA.GetData<CSEdgeType>(nextInput++, ref edgeB_param))
            {
                return null;
            }
            if (!DA.GetData<CSReleaseType>(nextInput++, ref release_param))
            {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref interF))
            {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref angle))
            {
                return null;
            }
            if (!DA.GetData<Rhino.Geometry.Vector3d>(nextInput++, ref zDir))
            {
                return null;
            }

            if (interF < 0)
            {
                interF = 0;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }
            else if (interF > 1)
            {
                interF = 1;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }
            // The angle is kept in radians from here on; with degrees on, an input of 90 becomes
            // about 1.5708.
            if (useDegrees)
            {
                angle = Rhino.RhinoMath.ToRadians(angle);
            }

            var edgeA = edgeA_param == null ? null : edgeA_param.Value;
            var edgeB = edgeB_param == null ? null : edgeB_param.Value;

            var pointA = pointA_param == null ? null : pointA_param.Value;
            var pointB = pointB_param == null ? null : pointB_param.Value;
            // Each point must lie on its reference edge within FLOATING_POINT_TOLERANCE. The
            // iteration number in the warning locates the failing item in a data tree.
            if (pointA == null || edgeA == null || !edgeA.IsPointOnEdge(pointA.Value, FLOATING_POINT_TOLERANCE))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provided point LinkA is not on provided edge LinkARef (or either of them is invalid) on iteration: " + DA.Iteration);
                return null;
            }
            if (pointB == null || edgeB == null || !edgeB.IsPointOnEdge(pointB.Value, FLOATING_POINT_TOLERANCE))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provided point LinkB is not on provided edge LinkBRef (or either of them is invalid) on iteration: " + DA.Iteration);
                return null;
            }

            var PointA_owner = pointA.OwnerGuid;
            var PointB_owner = pointB.OwnerGuid;

            // Points with no owner are claimed with false as the second argument, and points owned
            // elsewhere are left alone.
            if (PointA_owner == System.Guid.Empty)
            {
                pointA.SetOwnerGuid(InstanceGuid, false);
            }
            if (PointB_owner == System.Guid.Empty)
            {
                pointB.SetOwnerGuid(InstanceGuid, false);
            }

            LinkPoint cs_obj;
            // Reuses the object created at this slot in an earlier solve, advancing modifyIndex,
            // and throws if the slot's owner GUID belongs to another instance.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                cs_obj = (LinkPoint)ownedCSObjects[modifyIndex++];
                cs_obj.Name = name;
                cs_obj.LinkA = pointA;
                cs_obj.LinkB = pointB;
                cs_obj.LinkARefEdge = edgeA;
                cs_obj.LinkBRefEdge = edgeB;
                // The reuse path assigns radians directly to RotationRad, while the constructor
                // below is given the angle after RadToDeg.
                cs_obj.RotationRad = angle;
                cs_obj.InterfacePosition = interF;
                cs_obj.Release = release_param == null ? null : release_param.Value; // should already exist on layer
            }
            else
            {
                cs_obj = new LinkPoint(pointA, pointB, edgeA, edgeB, release_param == null ? null : release_param.Value, interF, angle.RadToDeg(), name);
            }

            double rot = 0;
            // When a Z direction is given, rot becomes the signed angle about the link's local X
            // axis from its current Z to the requested one. That angle is then added to the
            // Rotation input.
            if(zDir != Rhino.Geometry.Vector3d.Unset)
            {
                var zCs = Adapter.Vector3dToVector3d(zDir);
                var xCs = cs_obj.LocalCoordSys.Value.X;
                var wzCs = cs_obj.LocalCoordSys.Value.Z;
                // Removing the component of zCs along the unit X axis leaves zOrto perpendicular
                // to X, so the angle measured next is a rotation about X only.
                var zOrto = zCs - zCs.DotProduct(xCs.UnitVector) * xCs.UnitVector;
                // Clamping the dot product to -1..1 keeps rounding overshoot such as 1.0000000002
                // from making Math.Acos return NaN.
                rot = Math.Acos(Math.Max(-1.0, Math.Min(1.0, wzCs.UnitVector.DotProduct(zOrto.UnitVector))));
                // Acos only yields 0..π, so the sign comes from the cross product. With X (1,0,0),
                // current Z (0,0,1) and requested (0,1,0), the dot product is 0, giving π/2;
                // (0,0,1)×(0,1,0) is (-1,0,0), not X, so rot becomes -π/2.
                if (!wzCs.CrossProduct(zOrto).UnitVector.EqualsWithTolerance(xCs))
                {
                    rot = -rot;
                }
            }
            

            // With no Z direction rot stays 0, leaving only the Rotation input's angle.
            cs_obj.RotationRad += rot;

            // The owner is stamped on both paths so the GUID check succeeds when this slot is
            // reused on the next solve.
            cs_obj.SetOwnerGuid(InstanceGuid, true);

            return new CSLinkType(cs_obj);
        }


    }
}
