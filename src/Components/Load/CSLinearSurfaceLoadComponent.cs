/*
 * Builds a surface load whose intensity varies linearly across a load-bearing object. The inputs
 * are a load case, the bearing object, an optional outline polygon, direction settings, up to
 * three points with load values, and a multiplier. SolveInstanceDerived reads the inputs in the
 * order RegisterInputParams added them, then projects the points onto the bearing object's local
 * plane. It picks a planar, X-axis or Y-axis distribution from which points are set, and validates
 * the points, the outline geometry and the load values. It then updates a previously owned object
 * at modifyIndex or creates a new one, sets its owner GUID and, for UserCoordinateSystem, its
 * coordinate system.
 */
using System;
using System.Drawing;
using System.Linq;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.Constants;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using SurfaceLoadStrings = TeldaVel.Resources.Strings.Loads.SurfaceLoad;

namespace TeldaVel.Components.Load
{
	/// <summary>
	/// Each successful solve returns a LinearSurfaceLoad wrapped in SurfaceLoadType, which goes to
	/// the single output.
	/// </summary>
	public class CSLinearSurfaceLoadComponent : CSObjectCreatorComponent<SurfaceLoad>
	{
		#region Constructor

		public CSLinearSurfaceLoadComponent()
			: base(SurfaceLoadStrings.LinearSurfaceLoadComponent_Name,
				SurfaceLoadStrings.SurfaceLoadNick, SurfaceLoadStrings.LinearSurfaceLoadComponent_Desc,
				"Pangolin", "05 | Load")
		{
		}

		#endregion Constructor

		protected override Bitmap Icon => Properties.Resources.SurfaceLoadComponent;

		/// <summary>
		/// Grasshopper identifies saved component instances by this GUID, so changing it would stop
		/// existing definitions from loading this component.
		/// </summary>
		public override Guid ComponentGuid => new Guid("5e61fafe-b8e0-4fd6-97b2-89892492112a");

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// i holds the index of the parameter just added, so pManager[i].Optional and
			// AddEnumParam hit the right slot. The resulting order, from 0 to 13, is exactly the
			// order SolveInstanceDerived reads with j, so any insertion here must be mirrored
			// there.
			int i = 0;
			pManager.AddTextParameter("Name", "N", "Name of the created Surface load.",
				GH_ParamAccess.item, "");
			i++;
			pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC",
				"The Case which this load should belong to.",
				GH_ParamAccess.item);
			i++;
			pManager.AddParameter(new CSSurfaceLoadBearingParam(), "LoadBearingObject", "LO",
				"The object on which this load should act. Eg.: a structural plate, or load transfer surface.",
				GH_ParamAccess.item);
			i++;
			pManager.AddParameter(new CSPolygonParam(), "Polygon", "P",
				"The polygon on which this load should act. Note: If left empty the load will act on the bearing object's whole reference polygon. Only specify this if you wish to act on a smaller part of the bearing object's surface.",
				GH_ParamAccess.item);
			// With no polygon, polygonGh stays null and a null polygon is passed on, so the load
			// covers the bearing object's whole polygon.
			pManager[i].Optional = true;
			i++;
			AddEnumParam(pManager, i, "DirectionType", "DT",
				"Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).",
				GH_ParamAccess.item, eLoadDirectionType.GlobalCoordinateSystem);
			i++;
			pManager.AddPlaneParameter("CoordinateSystem", "CS",
				"The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that is's Z axis is paralell with the reference polygon's normal axis..",
				GH_ParamAccess.item);
			// The plane has no default, so an unconnected input leaves coordinateSystemRh at
			// Plane.Unset; the warning logic later tests for exactly that value.
			pManager[i].Optional = true;
			i++;
			AddEnumParam(pManager, i, "LoadAxis", "LA", "The axis on which the load acts.",
				GH_ParamAccess.item, eAxis.AXIS_Z);
			i++;
			pManager.AddPointParameter("Point1", "P1",
				"First point where the load is specified. Note: the point will be projected onto the plane.",
				GH_ParamAccess.item);
			i++;
			pManager.AddNumberParameter("Q1 [kN/m2]", "Q1",
				"Force in kN/m2 -s acting on P1 point.", GH_ParamAccess.item, 0);
			i++;
			// The Unset default lets GetData succeed when nothing is connected, and Unset then
			// serves as the "not given" marker that selects the distribution. Point3 works the
			// same way.
			pManager.AddPointParameter("Point2", "P2", "Second point where the load is specified. Note: the point will be projected onto the plane." + Environment.NewLine + "Note: if left unset, the first and third points will be used interpreting the load as linearly changing in the local Y direction. (with the points being projected to the local Y axis)",
				GH_ParamAccess.item, Rhino.Geometry.Point3d.Unset);
			i++;
			pManager.AddNumberParameter("Q2 [kN/m2]", "Q2",
				"Force in kN/m2 -s acting on P2 point.", GH_ParamAccess.item, 0);
			i++;
			pManager.AddPointParameter("Point3", "P3", "Third point where the load is specified. Note: the point will be projected onto the plane." + Environment.NewLine + "Note: if left unset, the first and second points will be used interpreting the load as linearly changing in the local X direction. (with the points being projected to the local X axis)",
				GH_ParamAccess.item, Rhino.Geometry.Point3d.Unset);
			i++;
			pManager.AddNumberParameter("Q3 [kN/m2]", "Q3",
				"Force in kN/m2 -s acting on P3 point.", GH_ParamAccess.item, 0);
			i++;
			pManager.AddNumberParameter("Multiplier", "Mul",
				"Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.",
				GH_ParamAccess.item, 1);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new CSSurfaceLoadParam(),
				"CSSurfaceLoad", "SL",
				"The created ConSteel Surface Load.", GH_ParamAccess.item);
		}

		protected override GH_Goo<SurfaceLoad> SolveInstanceDerived(IGH_DataAccess DA)
		{
			string name = "";
			LoadCaseType loadCaseGh = null;
			SurfaceLoadBearingType surfaceBearingGh = null;
			CSPolygonType polygonGh = null;
			eLoadDirectionType directionType = eLoadDirectionType.GlobalCoordinateSystem;
			Rhino.Geometry.Plane coordinateSystemRh = Rhino.Geometry.Plane.Unset;
			eAxis loadAxis = eAxis.AXIS_Z;
			double load1 = 0.0, load2 = 0.0, load3 = 0.0, multiplier = 0.0;
			Rhino.Geometry.Point3d
				rPOne = Rhino.Geometry.Point3d.Unset,
				rPTwo = Rhino.Geometry.Point3d.Unset,
				rPThree = Rhino.Geometry.Point3d.Unset;

			int j = 0;

			#region GHSolveInputRetrieval

			// Every required input that fails to read ends the solve with null. The optional
			// polygon and plane reads below ignore their results instead.
			if (!DA.GetData(j++, ref name)) return null;
            if (!DA.GetData(j++, ref loadCaseGh)) return null;
            if (!DA.GetData(j++, ref surfaceBearingGh)) return null;
			DA.GetData(j++, ref polygonGh);
			if (!GetEnumParam(j++, out directionType, DA, "DirectionType, DT")) return null;
			DA.GetData(j++, ref coordinateSystemRh);
			if (!GetEnumParam(j++, out loadAxis, DA, "Load Axis, LA")) return null;
			if (!DA.GetData(j++, ref rPOne)) return null;
			if (!DA.GetData(j++, ref load1)) return null;
			if (!DA.GetData(j++, ref rPTwo)) return null;
			if (!DA.GetData(j++, ref load2)) return null;
			if (!DA.GetData(j++, ref rPThree)) return null;
			if (!DA.GetData(j++, ref load3)) return null;
            if (!DA.GetData(j++, ref multiplier)) return null;
            #endregion GHSolveInputRetrieval

            // The bearing wrapper's value is cast to ISurfaceLoadBearing; its polygon's local
            // coordinate system becomes the reference plane for projection and for the axis
            // checks.
            ISurfaceLoadBearing livePSB = (ISurfaceLoadBearing)surfaceBearingGh.Value;

			Rhino.Geometry.Plane surfaceRh = Adapter.PlaneToPlane(livePSB.Polygon.LocalCoordinateSystem.Value);

			#region ProjectPointsOnCoplanarSurface

			// Only points that are set are projected, so Unset points keep their marker value for
			// the distribution tests below.
			rPOne = surfaceRh.ClosestPoint(rPOne);
			if (rPTwo != Rhino.Geometry.Point3d.Unset)
				rPTwo = surfaceRh.ClosestPoint(rPTwo);
			if (rPThree != Rhino.Geometry.Point3d.Unset)
				rPThree = surfaceRh.ClosestPoint(rPThree);

			#endregion ProjectPointsOnCoplanarSurface


			#region PointSetupAndReferenceAxisCheck
			// Distribution selection: all three points set gives Planar; no Point2 gives YAxis; no
			// Point3 gives XAxis. Example: P1 and P3 given with Q1=2 and Q3=5, and P2 unset.
			// Point2 then receives projected P3 and Load2 becomes 5, with YAxis and a null Point3.
			eLinearityDirection
				linearityDirection = eLinearityDirection.Planar;
			// P2 is converted even when rPTwo is Unset. In the YAxis branch it is overwritten with
			// the third point.
			ConSteel.MathObjects.Point3D
				P1 = Adapter.Point3dToPoint3d(rPOne),
				P2 = Adapter.Point3dToPoint3d(rPTwo);
			ConSteel.MathObjects.Point3D? P3 = null;

			if (rPTwo == Rhino.Geometry.Point3d.Unset)
			{
				linearityDirection = eLinearityDirection.YAxis;
				P2 = Adapter.Point3dToPoint3d(rPThree);
				load2 = load3;
				P3 = null;
			}
			else if (rPThree == Rhino.Geometry.Point3d.Unset)
			{
				linearityDirection = eLinearityDirection.XAxis;
				P3 = null;
			}
			else
				P3 = Adapter.Point3dToPoint3d(rPThree);

			// This runs after the branch above, which has already copied an Unset third point into
			// P2. Returning here ensures that value is never used, and that two Unset slots never
			// reach the equality test below.
			if (rPTwo == Rhino.Geometry.Point3d.Unset && rPThree == Rhino.Geometry.Point3d.Unset)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					"Error: you must provide at least the first point, and one of the second or third points!");
				return null;
			}

			// Collinearity can only be judged with three real points, so it is checked in the
			// Planar case alone, with a 0.0001 tolerance.
			if (P3 is ConSteel.MathObjects.Point3D realP3 && ConSteel.MathObjects.Point3D.IsCollinear(P1, P2, realP3, 0.0001))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					"Error: the 3 points must not be equal, or collinear." + Environment.NewLine +
					"If you only wish to specify 2 points, leave one of the parameters inspecified.");
				return null;
			}

			// The comparison uses the projected Rhino points. Because the both-unset case has
			// already returned, each pair here compares real points with each other, or a real
			// point with a single Unset slot.
			if (rPOne.EpsilonEquals(rPTwo, 0.0001) || rPOne.EpsilonEquals(rPThree, 0.0001) || rPTwo.EpsilonEquals(rPThree, 0.0001))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					"Error: the points must not be equal.");
				return null;
			}
			#endregion PointSetupAndReferenceAxisCheck

			#region ReferenceAxisCheck

			// A linear variation along local X needs P1 and P2 to differ in X. For example, local
			// (0,0) and (0,5) give a vector perpendicular to X, so no gradient along X can be
			// defined.
			if (linearityDirection == eLinearityDirection.XAxis)
            {
				Rhino.Geometry.Vector3d e = surfaceRh.XAxis;
				if (e.IsPerpendicularTo(rPOne - rPTwo))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: if using point 1 and point 2 (linearility along local X axis) point1-point2 vector must have nonzero length in local X axis!");
					return null;
				}
			}
			// The raw rPThree is used here because, in the YAxis case, P2 holds the converted
			// third point while rPTwo is still Unset.
			if (linearityDirection == eLinearityDirection.YAxis)
            {
				Rhino.Geometry.Vector3d e = surfaceRh.YAxis;
				if (e.IsPerpendicularTo(rPOne - rPThree))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: if using point 1 and point 3 (linearility along local Y axis) point1-point3 vector must have nonzero length in local Y axis!");
					return null;
				}
			}
			#endregion ReferenceAxisCheck

			#region OutlineSurfaceLoggic

			LoadCase ownerLoadCase = loadCaseGh.Value;

			// polygonOne is null when no outline was connected, and the whole validation block
			// below is then skipped.
			Polygon polygonOne = polygonGh?.Value;

			if (polygonOne != null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
					"Note: if this component takes too long to compute, consider pre dividing the load bearing object " + Environment.NewLine +
					"to be the correct shape for the surface load, instead of specifying an additional outline polygon, which needs heavy geometry checking to ensure surface load validity.");
				// The outline must be a single loop; bearing-object holes are handled by the
				// containment checks further down.
				if (polygonOne.Holes.Count > 0)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Surface force outline specifier polygons are not allowed to have holes in them." + Environment.NewLine +
						"If you wish to have a surface load with a hole in it, create the load bearing object with the holed polygon directly.. On iteration: " + DA.Iteration);
					return null;
				}
				// Both the bearing object and the outline are turned into Rhino surfaces, so
				// Rhino's planar curve relationship tests can check containment.
				if (!surfaceBearingGh.GetGHSurface(out Grasshopper.Kernel.Types.GH_Surface ghSurfaceOne))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Could not check SurfaceLoadBearingObject's geometry. On iteration: " + DA.Iteration);
					return null;
				}

				Grasshopper.Kernel.Types.GH_Surface ghSurfaceTwo = null;

				if(!polygonGh.CastTo(ref ghSurfaceTwo))
                {
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Could not check the provided polygon's geometry. On iteration: " + DA.Iteration);
					return null;
				}

				// Exactly one face is required, because the code below reads the single Face
				// property of each surface.
				if (ghSurfaceOne.Value.Faces.Count != 1)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: load bearing object's surface is disjoint. On iteration: " + DA.Iteration);
					return null;
				}
				if (ghSurfaceTwo.Value.Faces.Count != 1)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: specified polygon's surface is disjoint. On iteration: " + DA.Iteration);
					return null;
				}

				// Every loop except the outer one is an inner loop (a hole). The LINQ queries are
				// deferred, so To3dCurve runs again each time they are enumerated, including once
				// per bearing hole for the outline's loops.
				var LBSOuterLoop = ghSurfaceOne.Face.OuterLoop;
				var outerCurvesLBS = ghSurfaceOne.Face.Loops.Where(l => !ReferenceEquals(l, LBSOuterLoop)).Select(l => l.To3dCurve());
				var outerCurveLBS = LBSOuterLoop.To3dCurve();

                var innerPolyOuterLoop = ghSurfaceTwo.Face.OuterLoop;
				var outerCurvesLBP = ghSurfaceTwo.Face.Loops.Where(l => !ReferenceEquals(l, innerPolyOuterLoop)).Select(l => l.To3dCurve());
				var outerCurveLBP = innerPolyOuterLoop.To3dCurve();

				// Both faces must be planar, because their planes are needed for the coplanarity
				// test and as the reference plane for the containment tests.
				if (!ghSurfaceOne.Face.TryGetPlane(out Rhino.Geometry.Plane surfacePlaneLBBearing))
                {
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: load bearing object's surface is not planar. On iteration: " + DA.Iteration);
					return null;
				}
				if (!ghSurfaceTwo.Face.TryGetPlane(out Rhino.Geometry.Plane surfacePlaneLBPolygon))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: specified polygon's surface is not planar. On iteration: " + DA.Iteration);
					return null;
				}

				// IsParallelTo returns 0 only for non-parallel normals, so opposite normals are
				// accepted. The outline plane's origin must also lie within 0.0001 of the bearing
				// plane.
				if (surfacePlaneLBBearing.ZAxis.IsParallelTo(surfacePlaneLBPolygon.ZAxis, 0.0001) == 0 || Math.Abs(surfacePlaneLBBearing.DistanceTo(surfacePlaneLBPolygon.Origin)) > 0.0001)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: specified polygon and load bearing surface are not coplanar. On iteration: " + DA.Iteration);
					return null;
				}
				// In PlanarClosedCurveRelationship(A, B), BInsideA means the second curve lies
				// inside the first, here the outline inside the bearing object's outer boundary.
				if (Rhino.Geometry.Curve.PlanarClosedCurveRelationship(outerCurveLBS, outerCurveLBP, surfacePlaneLBBearing, 0.0001) != Rhino.Geometry.RegionContainment.BInsideA)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						"Error: specified polygon is not completely inside the original loadbearing surface. On iteration: " + DA.Iteration);
					return null;
				}

				// Each bearing hole is tested against the outline. A hole crossing the outline, or
				// an outline inside a hole, is rejected. A hole entirely outside the outline is
				// ignored.
				foreach (var hole in outerCurvesLBS)
				{
					var containment = Rhino.Geometry.Curve.PlanarClosedCurveRelationship(hole, outerCurveLBP, surfacePlaneLBBearing, 0.0001);
					if (containment == Rhino.Geometry.RegionContainment.MutualIntersection)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
							"Error: specified polygon is not completely inside the original loadbearing surface. (overlaps a hole) On iteration: " + DA.Iteration);
						return null;
					}
					if (containment == Rhino.Geometry.RegionContainment.BInsideA)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
							"Error: specified polygon is not completely inside the original loadbearing surface. (is inside a hole) On iteration: " + DA.Iteration);
						return null;
					}
					// A bearing hole that lies inside the outline is accepted only if some inner
					// loop of the outline surface contains it and no inner loop crosses it. With
					// no inner loops, anyOverlap stays false and the error is raised.
					if (containment == Rhino.Geometry.RegionContainment.AInsideB)
					{
						bool anyOverlap = false;
						foreach (var pHole in outerCurvesLBP)
						{
							var overlap = Rhino.Geometry.Curve.PlanarClosedCurveRelationship(hole, pHole, surfacePlaneLBBearing, 0.0001);
							if (overlap == Rhino.Geometry.RegionContainment.MutualIntersection)
							{
								AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
									"Error: specified polygon's hole is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
								return null;
							}
							if (overlap == Rhino.Geometry.RegionContainment.AInsideB)
								anyOverlap = true;
						}
						if (!anyOverlap)
						{
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
								"Error: specified polygon is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
							return null;
						}
					}
				}

				polygonOne.SetLayer(livePSB.Polygon, true);
			}

			#endregion OutlineSurfaceLoadLogic

			#region UserCoordinateSystemNoticedLogic

			// These branches only warn, and the solve continues. A plane given with Local, Global
			// or GlobalProjection is ignored. UserCoordinateSystem without a plane falls back to
			// WorldXY.
			if (directionType == eLoadDirectionType.LocalCoordinateSystem && coordinateSystemRh != Rhino.Geometry.Plane.Unset)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
					"Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
			}
			else if (directionType == eLoadDirectionType.GlobalCoordinateSystem && coordinateSystemRh != Rhino.Geometry.Plane.Unset)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
					"Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
			}
			else if (directionType == eLoadDirectionType.GlobalProjection && coordinateSystemRh != Rhino.Geometry.Plane.Unset)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
					"Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
			}
			else if (directionType == eLoadDirectionType.UserCoordinateSystem && coordinateSystemRh == Rhino.Geometry.Plane.Unset)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
					"Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
				coordinateSystemRh = Rhino.Geometry.Plane.WorldXY;
			}
			#endregion UserCoordinateSystemLogic



			#region LoadZeroCheck
			// In the YAxis case load2 already holds Q3, so this test sees the values that will be
			// stored.
			if (load1 == 0.0 && load2 == 0.0 && load3 == 0.0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					"No load provided! On iteration: " + DA.Iteration);
				return null;
			}
			#endregion LoadZeroCheck
			#region MultiplierZeroCheck
			// Only an exactly zero multiplier is rejected; negative factors pass through
			// unchanged.
			if (multiplier == 0.0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					"Multiplier is 0, zeroing out all the provided forces! On iteration: " + DA.Iteration);
				return null;
			}
			#endregion MultiplierZeroCheck

			LinearSurfaceLoad liveObject = null;

			#region RecomputeCheck
			// If an object is already stored at modifyIndex, it is updated in place rather than
			// replaced, and modifyIndex advances only on this path. An owner GUID different from
			// this instance's throws instead of returning null.
			if (modifyIndex < ownedCSObjects.Count)
            {
				if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// The cast assumes that objects stored at this index were created as
				// LinearSurfaceLoad by this component.
				liveObject = (LinearSurfaceLoad)ownedCSObjects[modifyIndex++];
                #region RerunPropertySetup
                liveObject.Name = name;
			liveObject.LoadCase = ownerLoadCase;
			liveObject.LoadBearingObject = livePSB;
			(liveObject as SurfaceLoad).Polygon = polygonOne;
			(liveObject as SurfaceLoad).DirectionType = directionType;
			liveObject.LoadDirection = loadAxis;
			liveObject.Distribution = linearityDirection;
			// The load values are narrowed from double to float when stored.
			liveObject.Load1 = (float)load1;
			liveObject.Load2 = (float)load2;
			liveObject.Load3 = (float)load3;
			liveObject.Point1 = P1;
			liveObject.Point2 = P2;
			liveObject.Point3 = P3;
			(liveObject as SurfaceLoad).Multiplier = multiplier;
			#endregion RerunPropertySetup
			}
			else
			#endregion
            liveObject = new LinearSurfaceLoad(livePSB, ownerLoadCase, P1, P2, P3, (float)load1, (float)load2, (float)load3, loadAxis, linearityDirection, directionType, multiplier, polygonOne, name);

			// The owner GUID is set on both the reused and the new object, so the ownership check
			// above holds on the next solve.
			liveObject.SetOwnerGuid(InstanceGuid, true);

			// The user coordinate system is applied after construction, through its own setter.
			// The Unset-to-WorldXY fallback repeats the one in the warning block.
			if(directionType == eLoadDirectionType.UserCoordinateSystem)
            {
				coordinateSystemRh = coordinateSystemRh == Rhino.Geometry.Plane.Unset ? Rhino.Geometry.Plane.WorldXY : coordinateSystemRh;
				liveObject.SetUserCoordinateSystem(Adapter.PlaneToPlane(coordinateSystemRh));
            }

            // The same object is wrapped and returned whether it was reused or newly created.
            return new SurfaceLoadType(liveObject);
		}
	}
}
