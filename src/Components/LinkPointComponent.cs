/*
 * Builds a ConSteel link between two nodes, each lying on its own reference edge, as a Grasshopper
 * component in the structural tab. Input registration records the index of the rotation angle
 * parameter so that, before each solve, that parameter's degree-or-radian setting can be cached in
 * useDegrees. Each solve reads the nine inputs in registration order and validates and normalizes
 * them. It then either updates the next object this instance already owns, tracked by modifyIndex
 * over ownedCSObjects, or constructs a new LinkPoint. An optional Z direction becomes an extra
 * rotation about the link's X axis, and then the object is stamped with this instance's GUID and
 * wrapped for output.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components
{
	/// <summary>
	/// Layered component whose per-iteration result is a Link; its own inputs are read starting at
	/// the index the base class passes in.
	/// </summary>
	public class LinkPointComponent : BaseCSLayeredComponent<Link>
	{
		public LinkPointComponent() : base(TeldaVel.Resources.Strings.Struct.LinkPoint.LinkPointComponent_Name, TeldaVel.Resources.Strings.Struct.LinkPoint.LinkPointNick, TeldaVel.Resources.Strings.Struct.LinkPoint.LinkPointComponent_Desc, "Pangolin", "04 | Structural") { }

		public override Guid ComponentGuid
		{
			get { return new Guid("3dda8729-3661-4cb5-9eb6-553dfbb783b9"); }
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.LinkBetweenPointsComponent; }
		}

		/// <summary>
		/// nextIndex is the slot of the first parameter added here and is a by-value copy, so
		/// incrementing it only serves to compute AngleParamIndex, which must match the real
		/// position of the Rotation parameter.
		/// </summary>
		protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
		{
			pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
			nextIndex++;
			pManager.AddParameter(new Parameters.CSPointParam(), "LinkA", "A", "Start point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddParameter(new Parameters.CSPointParam(), "LinkB", "B", "End point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddParameter(new Parameters.CSEdgeParam(), "ARefEdge", "AE", "The edge containing the LinkA point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddParameter(new Parameters.CSEdgeParam(), "BRefEdge", "BE", "The edge containing the LinkB point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddParameter(new Parameters.CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.", GH_ParamAccess.item, 0);
			nextIndex++;
			pManager.AddAngleParameter("Rotation", "RO", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
			// Because the index comes from the running count, it still points at Rotation if
			// parameters above it are added or removed in step with the increments.
			AngleParamIndex = nextIndex;
			nextIndex++;
			// Vector3d.Unset as the default is the sentinel that the solve compares against to
			// skip the Z-direction adjustment.
			pManager.AddVectorParameter("Link Z direction", "LD", "the Z axis of the link. If left at unset, the link's local coordinate system is calculated as a line's would be (eg if the link is in XY plane, it's X axis will point along it's line, and Z axis along the world Z axis).", GH_ParamAccess.item, Vector3d.Unset);
			nextIndex++;
		}

		/// <summary>
		/// Cached once per solve from the Rotation parameter's UseDegrees flag; when true the input
		/// angle is converted to radians before use.
		/// </summary>
		private bool useDegrees;
		private int AngleParamIndex;

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Parameters.CSLinkParam(), TeldaVel.Resources.Strings.Struct.LinkPoint.LinkPointNick, "L", "The created ConSteel link between two points.", GH_ParamAccess.item);
		}

		protected override void BeforeSolveInstanceDerived()
		{
			// The cast assumes the parameter at AngleParamIndex is a Param_Number, which is what
			// AddAngleParameter registers.
			useDegrees = (Params.Input[AngleParamIndex] as Param_Number).UseDegrees;
		}

		protected override Grasshopper.Kernel.Types.GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
		{
			string name = null;
			CSPointType pointARef = null, pointBRef = null;
			CSEdgeType edgeARef = null, edgeBRef = null;
			ReleaseType releaseRef = null;
			double interfaceLoc = 0;
			double rotation = 0;
			Vector3d localCoordZ = Vector3d.Unset;
			// Inputs are read in the order they were registered; if any GetData call fails the
			// iteration yields null and nothing is created or modified.
			if (!DA.GetData(nextInput++, ref name)) return null;
			if (!DA.GetData(nextInput++, ref pointARef)) return null;
			if (!DA.GetData(nextInput++, ref pointBRef)) return null;
			if (!DA.GetData(nextInput++, ref edgeARef)) return null;
			if (!DA.GetData(nextInput++, ref edgeBRef)) return null;
			if (!DA.GetData(nextInput++, ref releaseRef)) return null;
			if (!DA.GetData(nextInput++, ref interfaceLoc)) return null;
			if (!DA.GetData(nextInput++, ref rotation)) return null;
			if (!DA.GetData(nextInput++, ref localCoordZ)) return null;

			// Out-of-range positions are clamped with a warning, not rejected: 1.3 becomes 1 and
			// -0.2 becomes 0.
			if (interfaceLoc < 0) { interfaceLoc = 0; AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Interface Positon is capped between 0 and 1."); }
			else if (interfaceLoc > 1) { interfaceLoc = 1; AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Interface Positon is capped between 0 and 1."); }

			// From here on rotation is in radians, whatever the input's unit setting.
			if (useDegrees) rotation = Rhino.RhinoMath.ToRadians(rotation);

			ConSteel.ModelObjects.Geometry.IEdge edgeA = edgeARef?.Value;
			ConSteel.ModelObjects.Geometry.IEdge edgeB = edgeBRef?.Value;
			Node pointA = pointARef?.Value, pointB = pointBRef?.Value;

			//checking constraint: interface point must be on the reference edges
			if (pointA == null || edgeA == null || !edgeA.IsPointOnEdge(pointA.Value, 0.01)) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided point LinkA is not on provided edge LinkARef (or either of them is invalid) on iteration: " + DA.Iteration); return null; }
			// Each point is tested against its own edge with a tolerance of 0.01; failure on
			// either side ends the iteration with an error that includes the iteration index.
			if (pointB == null || edgeB == null || !edgeB.IsPointOnEdge(pointB.Value, 0.01)) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided point LinkB is not on provided edge LinkBRef (or either of them is invalid) on iteration: " + DA.Iteration); return null; }
			
			//ownership set, since this is a new node added by the user
			if (pointA.OwnerGuid == Guid.Empty)
			{
				// Only nodes without an owner are claimed by this instance; nodes that already
				// have an owner keep it.
				pointA.SetOwnerGuid(InstanceGuid, false);
			}
			if (pointB.OwnerGuid == Guid.Empty)
			{
				pointB.SetOwnerGuid(InstanceGuid, false);
			}

			LinkPoint part;
			// Objects created in earlier solves are matched to iterations by position: while
			// modifyIndex is below their count, the existing LinkPoint is reused in place and
			// modifyIndex advances.
			if (modifyIndex < ownedCSObjects.Count)
			{
				//exists -> modify
				if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// The cast assumes the owned object at this position is a LinkPoint; the owner
				// check above throws first if another instance owns it.
				part = (LinkPoint)ownedCSObjects[modifyIndex++];
				part.Name = name;
				part.LinkA = pointA;
				part.LinkB = pointB;
				part.LinkARefEdge = edgeA;
				part.LinkBRefEdge = edgeB;
				// The modify path stores radians directly, while the constructor below receives
				// the angle converted to degrees via MathUtil.RadToDeg.
				part.RotationRad = rotation;
				part.InterfacePosition = interfaceLoc;
				part.Release = releaseRef?.Value;
			}
			else
			{
				//not exists -> create
				part = new LinkPoint(pointA, pointB, edgeA, edgeB, releaseRef?.Value, interfaceLoc, MathUtil.RadToDeg(rotation), name);
			}
			double adjustRot = 0;
			// Unset means no requested Z axis; adjustRot then stays 0 and the addition below
			// leaves RotationRad unchanged.
			bool adjustRotation = localCoordZ != Vector3d.Unset;
			if (adjustRotation)
			{
				Vector3D cszI = Util.Adapter.Vector3dToVector3d(localCoordZ);
				Vector3D part_cszX = part.LocalCoordSys.Value.X;
				Vector3D part_cszZ = part.LocalCoordSys.Value.Z;

				//calculate vector3d orth to part.csXOrth
				Vector3D czIOrth = cszI - cszI.DotProduct(part_cszX.UnitVector) * part_cszX.UnitVector;

				// The requested Z is projected onto the plane perpendicular to the link's X axis,
				// and the angle from the current Z to that projection is the correction. A NaN
				// cosine gives no correction, and clamping to [-1, 1] keeps Acos defined under
				// rounding.
				double cosRot = part_cszZ.UnitVector.DotProduct(czIOrth.UnitVector);
				adjustRot = double.IsNaN(cosRot) ? 0 : Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosRot)));

				// Acos only returns 0 to π, so the sign comes from whether Z × projection points
				// along X. Example: X = (1,0,0), Z = (0,0,1), requested (0,1,0) gives cos 0 and
				// angle π/2; Z × Y = (-1,0,0) is not X, so the correction is -π/2.
				if (!MathUtil.EqualsWithTolerance(part_cszZ.CrossProduct(czIOrth).UnitVector, part_cszX, 0.0001))
					adjustRot = -adjustRot;
			}
			// The correction is added on top of the rotation already set from the input, on both
			// the modify and the create path.
			part.RotationRad += adjustRot;

			// The link itself is stamped with this instance's GUID, with the flag set to true,
			// before being wrapped in LinkType for output.
			part.SetOwnerGuid(InstanceGuid, true);
			return new LinkType(part);
		}
	}
}
