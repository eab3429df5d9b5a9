/*
 * Builds a polygon model object from a closed, planar, non-self-intersecting Rhino curve and
 * optional hole curves. The outer curve is split into segments by Util.Geometry.CurveSegments, and
 * each segment becomes an Arc or Line edge; any other kind of segment stops the solution with an
 * error. Each hole passes the same checks, must lie wholly on the planar surface built from the
 * outer curve, and becomes a hole polygon. The result either updates the owned object at
 * modifyIndex or is a new Polygon, and is returned wrapped for output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using PolygonStrings = TeldaVel.Resources.Strings.Geometry.Polygon;

namespace TeldaVel.Components
{

	public class CSPolygonFromPolyLineComponent : BaseCSLayeredComponent<Polygon>
	{
		public CSPolygonFromPolyLineComponent()
			: base(PolygonStrings.PolygonFromPolylineComponent_Name, PolygonStrings.Polygon_Nick, PolygonStrings.PolygonFromPolylineComponent_Description, "Pangolin", "01 | Geometry")
		{
		}

		/// <summary>
		/// Adds the outer curve and the optional hole list after the inputs the base class already
		/// registered; nextIndex is the first free slot, so the local increment makes
		/// pManager[nextIndex] point at the hole parameter when it is marked optional.
		/// </summary>
		protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
		{
			pManager.AddCurveParameter("Polyline", "P", "Standard Rhino polyline curve", GH_ParamAccess.item);
			nextIndex++;
			pManager.AddCurveParameter("Hole", "H", "Standard Rhino polyline curve", GH_ParamAccess.list);
			pManager[nextIndex].Optional = true;
			nextIndex++;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			CSPolygonParam param = new CSPolygonParam();
			pManager.AddParameter(param, PolygonStrings.Polygon_Name, PolygonStrings.Polygon_Nick, PolygonStrings.Polygon_Description, GH_ParamAccess.item);
		}

		/// <summary>
		/// Reads inputs from nextInput onward in registration order. Every failed check adds a
		/// runtime message carrying DA.Iteration and returns null, so this iteration produces no
		/// output.
		/// </summary>
		protected override GH_Goo<Polygon> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
		{
			int index;

			// 1a. Retrieve contours as a curves
			Curve polyLine = null;
			List<Curve> holes = new List<Curve>();

			// A missing outer curve returns null without any message.
			if (!DA.GetData(nextInput++, ref polyLine))
				return null;

			// Holes are optional, so the result is ignored and the list stays empty when nothing
			// is connected.
			DA.GetDataList(nextInput++, holes);

			// 2. Check if the given polyline is closed, planar and not selfintersecting
			if (!polyLine.IsClosed)
			{
				index = DA.Iteration;
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be closed: {index}");
				return null;
			}
			if (!polyLine.IsPlanar())
			{
				index = DA.Iteration;
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be planar: {index}");
				return null;
			}
			// Any self-intersection event found at tolerance 0.0001 rejects the curve.
			CurveIntersections selfCurveIntersections = Rhino.Geometry.Intersect.Intersection.CurveSelf(polyLine, .0001);
			if (selfCurveIntersections.Count > 0)
			{
				index = DA.Iteration;
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must not self intersect: {index}");
				return null;
			}

			// 3. Make an unit surface out of the polylines
			var joinedStraightCurveSegments = new List<Curve>();

			// The contour must split into segments before edges can be built; if splitting fails,
			// the solution stops.
			if (!Util.Geometry.CurveSegments(joinedStraightCurveSegments, polyLine, true))
			{
				index = DA.Iteration;
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: could not subdivide contour curve: {index}");
				return null;
			}

			var edges = new List<IEdge>();
			foreach (var curve in joinedStraightCurveSegments)
			{
				GH_Curve ghCurve = new GH_Curve(curve);
				GH_Arc ghArc = new GH_Arc();
				GH_Line ghLine = new GH_Line();

				// A segment becomes an arc edge only if Rhino reports it as an arc and it converts
				// to GH_Arc by either cast direction. The edge is rebuilt from the radius, the
				// start and end angles, and the adapted plane.
				if (curve.IsArc() && (ghCurve.CastTo(ref ghArc) || ghArc.CastFrom(curve)))
				{
					var arc = new ConSteel.ModelObjects.Geometry.Arc(
						ghArc.Value.Radius,
						ghArc.Value.StartAngle,
						ghArc.Value.EndAngle,
						Util.Adapter.PlaneToPlane(ghArc.Value.Plane),
						false);

					edges.Add(arc);
				}
				else if (curve.IsLinear() && (ghCurve.CastTo(ref ghLine) || ghLine.CastFrom(curve)))
				{
					var line = new ConSteel.ModelObjects.Geometry.Line(
						Adapter.Point3dToPoint3d(ghLine.Value.From),
						Adapter.Point3dToPoint3d(ghLine.Value.To));

					edges.Add(line);
				}
				else
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be made of only lines and circle-arcs: {index}");
					return null;
				}
			}


			// Starts with only the outer curve. Each accepted hole is appended and the planar Brep
			// is rebuilt, so later holes are tested against a surface that already has the earlier
			// holes cut out.
			List<Curve> oCurves = new List<Curve> { polyLine };

			Brep[] srfs = Brep.CreatePlanarBreps(oCurves);

			List<Polygon> csHoles = new List<Polygon>();

			foreach (var holeCurve in holes)
			{
				// This check runs inside the hole loop, so srfs is only inspected when at least
				// one hole is given.
				if (srfs.Length != 1)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not construct a single surface from provided curves.");
					return null;
				}

				var brep = srfs[0];

				// A null hole is skipped with a message, while every other hole failure below
				// stops the whole solution.
				if (holeCurve == null)
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Warning: hole is null.{index}");
					continue;
				}

				var holeEdges = new List<IEdge>();
				if (!holeCurve.IsClosed)
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must be closed: {index}");
					return null;
				}
				if (!holeCurve.IsPlanar())
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must be planar: {index}");
					return null;
				}
				CurveIntersections holeSelfCurveIntersections = Rhino.Geometry.Intersect.Intersection.CurveSelf(holeCurve, .0001);
				if (holeSelfCurveIntersections.Count > 0)
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must not self intersect: {index}");
					return null;
				}

				// test if outer contour and hole are sufficiently coplanar
				if (Intersection.CurveBrep(holeCurve, brep, 0.0001d, out var clashPolyline, out var intersectionPoints))
				{
					// The hole is accepted only when the curve–Brep intersection returns exactly
					// one overlap curve whose length matches the hole's length within 0.0001. For
					// example, a hole of length 40 that overlaps the surface for only 30, or in
					// two pieces, is rejected.
					if (clashPolyline.Length == 1 && MathUtil.EqualsWithTolerance(holeCurve.GetLength(), clashPolyline[0].GetLength(), 0.0001d))
					{
						oCurves.Add(holeCurve);
						srfs = Brep.CreatePlanarBreps(oCurves);
					}
					else
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Hole does not completely overlap the polygon surface.");
						return null;
					}
				}
				else
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not determine if the provided hole is on the polygon surface.");
					return null;
				}

				// save the given hole
				var holeJoinedStraightCurveSegments = new List<Curve>();

				if (!Util.Geometry.CurveSegments(holeJoinedStraightCurveSegments, holeCurve, true))
				{
					index = DA.Iteration;
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not digest hole curves: {index}");
					return null;
				}

				foreach (var hjSC in holeJoinedStraightCurveSegments)
				{
					GH_Curve ghCurve = new GH_Curve(hjSC);
					GH_Arc ghArc = new GH_Arc();
					Rhino.Geometry.Arc geometryArc = Rhino.Geometry.Arc.Unset;
					GH_Line ghLine = new GH_Line();

					// For holes, a segment also counts as an arc when TryGetArc succeeds, even if
					// IsArc or the casts fail. A valid arc from TryGetArc then replaces
					// ghArc.Value. An arc that is still invalid, or a linear segment that will not
					// cast to a line, is skipped without a message.
					if ((hjSC.IsArc() && (ghCurve.CastTo(ref ghArc) || ghArc.CastFrom(hjSC))) || hjSC.TryGetArc(out geometryArc))
					{
						if (geometryArc.IsValid)
							ghArc.Value = geometryArc;
						if (ghArc.IsValid)
						{
							var arc = new ConSteel.ModelObjects.Geometry.Arc(
								ghArc.Value.Radius,
								ghArc.Value.StartAngle,
								ghArc.Value.EndAngle,
								Util.Adapter.PlaneToPlane(ghArc.Value.Plane),
								false);

							holeEdges.Add(arc);
						}
					}
					else if (hjSC.IsLinear())
					{
						if (ghCurve.CastTo(ref ghLine) || ghLine.CastFrom(hjSC))
						{
							var line = new ConSteel.ModelObjects.Geometry.Line(
								Adapter.Point3dToPoint3d(ghLine.Value.From),
								Adapter.Point3dToPoint3d(ghLine.Value.To));

							holeEdges.Add(line);
						}
					}
					else
					{
						index = DA.Iteration;
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole curve must be made of only lines and circle-arcs: {index}");
						return null;
					}
				}

				// Each hole becomes its own Polygon of hole type, tied to this component's
				// InstanceGuid.
				Polygon hole = new Polygon(holeEdges, InstanceGuid, POLYGON_type.POLYGON_type_hole);
				csHoles.Add(hole);
			}

			// 5. Set output
			Polygon polygon;

			// Update instance objects if any
			if (modifyIndex < ownedCSObjects.Count)
			{
				// Reuses the owned object at modifyIndex and replaces its edges and holes in
				// place. The index is then advanced, so the next iteration takes the next owned
				// object.
				polygon = (Polygon)ownedCSObjects[modifyIndex++];

				polygon.SetEdges(edges);
				polygon.SetHoles(csHoles);

			}
			else
				polygon = new Polygon(edges, csHoles, InstanceGuid);

			// Runs on both branches, so reused and new polygons alike end up owned by this
			// instance.
			polygon.SetOwnerGuid(InstanceGuid, true);

			return new CSPolygonType(polygon);
		}

		protected override Bitmap Icon => Properties.Resources.PolygonFromPolylineComponent;

		/// <summary>
		/// Grasshopper identifies the component type by this GUID in saved definitions, so it must
		/// stay fixed.
		/// </summary>
		public override Guid ComponentGuid => new Guid("e8b2ef3f-fa6d-4432-903a-bc8f0dc1f5e8");

	}
}
