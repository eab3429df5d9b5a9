/*
 * Builds a uniform surface load from Grasshopper inputs, optionally limited to an outline polygon
 * on a load bearing object. RegisterInputParams fixes ten inputs in an order that
 * SolveInstanceDerived reads back by position with a running index. When an outline is given, its
 * geometry is checked against the bearing object's surface before use: one face each, planar,
 * coplanar, inside the outer boundary and consistent with its holes. Direction type and coordinate
 * system are then reconciled and zero loads rejected. Finally an owned load from earlier solves is
 * updated in place, or a new one is made, and it is wrapped as the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ConSteel.Constants;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace TeldaVel.Components.Load
{
	public class CSSurfaceLoadComponent : CSObjectCreatorComponent<SurfaceLoad>
	{
		public CSSurfaceLoadComponent() : base(
			Resources.Strings.Loads.SurfaceLoad.SurfaceLoadComponent_Name,
			Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick,
			Resources.Strings.Loads.SurfaceLoad.SurfaceLoadComponent_Desc, "Pangolin", "05 | Load")
		{
		}

		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.SurfaceLoadComponent; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("908605ec-f6a6-401c-ad04-4add7b83bf40"); }
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// The counter follows the index of the parameter just added, so that Optional and
			// AddEnumParam act on the right slot; the order here must match the positional reads
			// in SolveInstanceDerived.
			var i = 0;
			pManager.AddTextParameter("Name", "N", "Name of the created Surface load.", GH_ParamAccess.item, "");
			i++;
			pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
			i++;
			pManager.AddParameter(new CSSurfaceLoadBearingParam(), "LoadBearingObject", "LO", "The object on which this load should act. Eg.: a structural plate, or load transfer surface.", GH_ParamAccess.item);
			i++;
			pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "The polygon on which this load should act. Note: If left empty the load will act on the bearing object's whole reference polygon. Only specify this if you wish to act on a smaller part of the bearing object's surface.", GH_ParamAccess.item);
			pManager[i].Optional = true;
			i++;
			AddEnumParam( pManager, i, "DirectionType", "DT", "Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).", GH_ParamAccess.item, eLoadDirectionType.Global);
			i++;
			pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that is's Z axis is paralell with the reference polygon's normal axis..", GH_ParamAccess.item);
			pManager[i].Optional = true;
			i++;
			pManager.AddNumberParameter("X [kN/m2]", "X", "Force in kN/m2 -s acting along the x axis.", GH_ParamAccess.item, 0.0);
			i++;
			pManager.AddNumberParameter("Y [kN/m2]", "Y", "Force in kN/m2 -s acting along the y axis.", GH_ParamAccess.item, 0.0);
			i++;
			pManager.AddNumberParameter("Z [kN/m2]", "Z", "Force in kN/m2 -s acting along the z axis.", GH_ParamAccess.item, 0.0);
			i++;
			pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1.0);
			i++;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new CSSurfaceLoadParam(), "CSSurfaceLoad", "SL", "The created ConSteel Surface Load.", GH_ParamAccess.item);
		}

		protected override GH_Goo<SurfaceLoad> SolveInstanceDerived(IGH_DataAccess DA)
		{
			string name = "";
			LoadCaseType loadCase = null;
			SurfaceLoadBearingType loadBearingObject = null;
			CSPolygonType outline = null;
			eLoadDirectionType loadDirectionType = eLoadDirectionType.Global;
			Plane coordinateSystem = Plane.Unset;
			double x, z, y, multiplier = x = z = y = 0.0;

			int i = 0;
			// Required inputs stop the solve with null when missing. The outline and plane reads
			// ignore their result, so an absent outline stays null and an absent plane stays
			// Plane.Unset, which the later checks rely on.
			if(!DA.GetData(i++, ref name)) { return null; }
			if(!DA.GetData(i++, ref loadCase)) { return null; }
			if(!DA.GetData(i++, ref loadBearingObject)) { return null; }
			DA.GetData(i++, ref outline);
			if(!GetEnumParam(i++, out loadDirectionType, DA, "DirectionType, DT")) { return null; }
			DA.GetData(i++, ref coordinateSystem);
			if(!DA.GetData(i++, ref x)) { return null; }
			if(!DA.GetData(i++, ref y)) { return null; }
			if(!DA.GetData(i++, ref z)) { return null; }
			if(!DA.GetData(i++, ref multiplier)) { return null; }

			LoadCase ConSteelLoadCase = loadCase.Value;
			ISurfaceLoadBearing ConSteelLoadBearingObject = loadBearingObject.Value;
			// A null outline is passed on unchanged to the load, so the load then covers the
			// bearing object's whole polygon.
			Polygon ConSteelOutline = outline != null ? outline.Value : null;

			if( ConSteelOutline != null)
			{
				// Check if provided outline fits in the LBO's polygon
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Note: if this component takes too long to compute, consider pre dividing the load bearing object " + Environment.NewLine + "to be the correct shape for the surface load, instead of specifying an additional outline polygon, which needs heavy geometry checking to ensure surface load validity.");

				if(ConSteelOutline.Holes.Count > 0) 
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface force outline specifier polygons are not allowed to have holes in them." + Environment.NewLine + "If you wish to have a surface load with a hole in it, create the load bearing object with the holed polygon directly.. On iteration: " + DA.Iteration);
					return null;
				}
				// Both shapes are turned into GH_Surface so that Rhino's Brep loops and planes can
				// be compared; either failed conversion ends the solve.
				GH_Surface LBS;
				if(!loadBearingObject.GetGHSurface(out LBS)) 
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not check SurfaceLoadBearingObject's geometry. On iteration: " + DA.Iteration);
					return null;
				}
				GH_Surface innerPoly = null;
				if(!outline.CastTo(ref innerPoly))
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not check the provided polygon's geometry. On iteration: " + DA.Iteration);
					return null;
				}
				// A single face is required because the steps below read only LBS.Face and
				// innerPoly.Face.
				if(LBS.Value.Faces.Count != 1)
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: load bearing object's surface is disjoint. On iteration: " + DA.Iteration);
					return null;
				}
				if(innerPoly.Value.Faces.Count != 1)
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's surface is disjoint. On iteration: " + DA.Iteration);
					return null;
				}
				BrepLoop LBSOuterLoop = LBS.Face.OuterLoop;
				// Every loop other than the outer one is treated as a hole and turned into a 3D
				// curve; the sequence is lazy and is rebuilt each time it is enumerated.
				IEnumerable<Curve> LBSHoles = LBS.Face.Loops.Where((BrepLoop l) => l != LBSOuterLoop).Select((BrepLoop l) => l.To3dCurve());
				Curve LBSOuterCurve = LBSOuterLoop.To3dCurve();
				BrepLoop innerPolyOuterLoop = innerPoly.Face.OuterLoop;
				IEnumerable<Curve> innerPolyHoles = innerPoly.Face.Loops.Where((BrepLoop l) => l != innerPolyOuterLoop).Select((BrepLoop l) => l.To3dCurve());
				Curve innerPolyOuterCurve = innerPolyOuterLoop.To3dCurve();

				Plane LBSPlane;
				if(!LBS.Face.TryGetPlane(out LBSPlane))
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: load bearing object's surface is not planar. On iteration: " + DA.Iteration);
					return null;
				}
				Plane innerPolyPlane;
				if(!innerPoly.Face.TryGetPlane(out innerPolyPlane))
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's surface is not planar. On iteration: " + DA.Iteration);
					return null;
				}

				// VectorAngle lies between 0 and π, and % π maps exactly π to 0. Normals that are
				// parallel or opposite (angle 0 or π) both pass, while 0.5 rad fails. The origin
				// of the outline's plane must also lie within 0.0001 of the bearing plane.
				var angle = Math.Abs(Vector3d.VectorAngle(LBSPlane.ZAxis, innerPolyPlane.ZAxis)) % Math.PI;
				if(angle > 0.0001 && angle < (Math.PI - 0.0001) || Math.Abs(LBSPlane.DistanceTo(innerPolyPlane.Origin)) > 0.0001)
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon and load bearing surface are not coplanar. On iteration: " + DA.Iteration);
					return null;
				}

				// With the arguments in this order, BInsideA means the outline's outer curve lies
				// inside the bearing surface's outer curve, within a tolerance of 0.0001.
				if(Curve.PlanarClosedCurveRelationship(LBSOuterCurve, innerPolyOuterCurve, LBSPlane, 0.0001 ) != RegionContainment.BInsideA)
				{
					this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. On iteration: " + DA.Iteration);
					return null;
				}
				// Each bearing surface hole is classified against the outline. Crossing it, or
				// lying inside it, is rejected. A hole that is fully disjoint is accepted as it
				// is.
				foreach(var hole in LBSHoles)
				{
					var rel = Curve.PlanarClosedCurveRelationship(hole, innerPolyOuterCurve, LBSPlane, 0.0001 );
					if(rel == RegionContainment.MutualIntersection)
					{
						this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. (overlaps a hole) On iteration: " + DA.Iteration);
						return null;
					}
					if(rel == RegionContainment.BInsideA)
					{
						this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. (is inside a hole) On iteration: " + DA.Iteration);
						return null;
					}
					// A bearing surface hole that lies inside the outline is accepted only when it
					// also sits inside one of the outline's own holes. Crossing any such hole is
					// rejected at once.
					if(rel == RegionContainment.AInsideB)
					{
						bool isInsideHole = false;
						foreach(var innerHole in innerPolyHoles)
						{
							var innerRel = Curve.PlanarClosedCurveRelationship(hole, innerHole, LBSPlane, 0.0001 );
							if(innerRel == RegionContainment.MutualIntersection)
							{
								this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's hole is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
								return null;
							}
							if(innerRel == RegionContainment.AInsideB)
							{
								isInsideHole = true;
							}
						}
						if(!isInsideHole)
						{
							this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
							return null;
						}
					}
				}
				// SetLayer is reached only after every geometry check has passed, and it is given
				// the bearing object's polygon.
				ConSteelOutline.SetLayer(ConSteelLoadBearingObject.Polygon, true);
			}

			// The plane counts only for the User direction type. A plane supplied with Local,
			// Global or Projection just raises a warning. User with no plane falls back to
			// WorldXY.
			if(loadDirectionType == eLoadDirectionType.Local && coordinateSystem != Plane.Unset)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
			}
			else if(loadDirectionType == eLoadDirectionType.Global && coordinateSystem != Plane.Unset)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
			}
			else if(loadDirectionType == eLoadDirectionType.Projection && coordinateSystem != Plane.Unset)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
			}
			else if(loadDirectionType == eLoadDirectionType.User && coordinateSystem == Plane.Unset)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
				coordinateSystem = Plane.WorldXY;
			}

			// Zero forces and a zero multiplier are rejected before any owned object is touched,
			// so a reused load keeps its earlier values in that case.
			if(x == 0 && y == 0 && z == 0)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided! On iteration: " + DA.Iteration);
				return null;
			}

			if(multiplier == 0)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces! On iteration: " + DA.Iteration);
				return null;
			}

			UniformSurfaceLoad newLoad = null;
			// While modifyIndex is still below the count of owned objects, the load from the
			// matching earlier slot is reused and overwritten field by field; otherwise a new load
			// is built. A slot owned by another instance throws instead of being silently taken
			// over.
			if(modifyIndex < ownedCSObjects.Count)
			{
				if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid){ throw new Exception("Component instance-object owner object GUID mismatch!"); }
				// The post-increment moves on to the next owned slot for the next iteration of the
				// same solve.
				newLoad = (UniformSurfaceLoad) ownedCSObjects[modifyIndex++];
				newLoad.Name = name;
				newLoad.LoadCase = ConSteelLoadCase;
				newLoad.LoadBearingObject = ConSteelLoadBearingObject;
				newLoad.Polygon = ConSteelOutline;
				newLoad.DirectionType = loadDirectionType;
				newLoad.X = x;
				newLoad.Y = y;
				newLoad.Z = z;
				newLoad.Multiplier = multiplier;
			}
			else
			{
				newLoad = new UniformSurfaceLoad(ConSteelLoadBearingObject, ConSteelLoadCase, x, y, z, loadDirectionType, multiplier, ConSteelOutline, name);
			}
			// The owner GUID is set on both reused and new loads, so each later reuse passes the
			// mismatch check above.
			newLoad.SetOwnerGuid(InstanceGuid, true);

			// The user plane is set after creation on both paths; the Unset guard repeats the
			// WorldXY fallback chosen earlier. Adapter.PlaneToPlane converts the Rhino plane for
			// the load.
			if(loadDirectionType == eLoadDirectionType.User)
			{
				coordinateSystem = coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem;
				newLoad.SetUserCoordinateSystem(Adapter.PlaneToPlane(coordinateSystem));
			}

			return new SurfaceLoadType(newLoad);
		}
	}
}
