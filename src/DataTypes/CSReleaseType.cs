using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry.Collections;
using CSRelease = ConSteel.ModelObjects.Structural.Release;
using Rhino.Geometry;
using System.Collections.Generic;
using TeldaVel.Util;
using System.Drawing;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.DataTypes
{

	/// <summary>
	/// Grasshopper wrapper around a ConSteel release. The static members draw a glyph for each
	/// degree of freedom that is not fixed.
	/// </summary>
	public class CSReleaseType : BaseCSType<CSRelease>
	{
		
		//// To support serialization, it is mandatory to have a parameterless constructor for
		//// every Goo class. This constructor should initialize the Goo class to contain a null-value. 
		//// For all practical purposes, this is a null code path.
		public CSReleaseType()
		{
			Value = null;
		}

		public CSReleaseType(CSRelease value)
		{
			Value = (CSRelease)value;
		}

		// When we duplicate this object, we do not want to create a value-copy, but merely
		// fill the new Duplicate object's properties with a reference to this instance's Values
		public CSReleaseType(CSReleaseType source)
		{
			Value = source.Value;
		}

		//// When an object is duplicated, it will be cast to an IGH_Goo interface.
		//// Whenever Grasshopper deems it necessary to duplicate this object, 
		//// it will use this function, so it's of utmost importance to safeguard this function.
		public override IGH_Goo Duplicate()
		{
			return new CSReleaseType(this);
		}

		//CastTo must be overridden to deal with any input Grasshopper wants you to convert 
		//to (in this case it is any subclass of the Goo type), 
		//and return the corresponding object.
		//CastTo is not called for the same type as this class (CSReleaseType). 
		//In this case Grasshopper will just call Duplicate on the object itself.

		protected override bool CastToDerived<Q>(ref Q target)
		{
			if (typeof(Q) == typeof(CSRelease))
			{
				// When Value is null, target becomes null and the cast still reports success.
				object ret = Value as CSRelease;
				target = (Q)ret;
				return true;
				 
			}
			else
			{
				return false;
			}
		}

		public override string TypeName
		{
			get { return "CSRelease"; }
		}

		public override string TypeDescription
		{
			get { return "ConSteel Release"; }
		}

		#region drawing methods

		public static void DrawRelease(CSRelease release, Plane crossSectionPlane, bool endPoint, GH_PreviewWireArgs args, bool scaledToView = false)
		{
			double scaleValue = 2;
			//Scale the graphics to not move the lables in model space
			scaleValue *= scaledToView ? ((crossSectionPlane.Origin - args.Viewport.CameraLocation).Length / 10000.0) : 1.0;

			if (endPoint)
			{
				// At the end point, the glyph is turned half a revolution about the plane's Y axis
				// so it faces the other way. Plane is a struct, so the caller's plane is
				// unchanged.
				crossSectionPlane.Rotate(Math.PI, crossSectionPlane.YAxis);
			}

			var t = Transform.PlaneToPlane(Plane.WorldXY, crossSectionPlane);
			// The rightmost transform is applied first. The glyph is placed into the plane, then
			// scaled about the plane origin, so placement is not shifted by the scaling.
			var trans = Transform.Scale(crossSectionPlane.Origin,scaleValue * GlobalMenuItemContainer.GlobalScalingFactor) * t;
			// Each glyph is drawn only when its component is not eFixed. The comparison is by
			// integer value.
			if ((int)(release.X_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesX)
				{
					// Transform changes the curve in place, so the copy is transformed instead of
					// the template.
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}

			}
			if ((int)(release.Y_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesY)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			if ((int)(release.Z_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesZ)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			if ((int)(release.XX_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesXX)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			if ((int)(release.YY_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesYY)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			if ((int)(release.ZZ_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesZZ)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			if ((int)(release.W_type) != (int)eRelReleaseTypes.eFixed)
			{
				foreach (var crv in ReleaseCurvesW)
				{
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, CSReleaseType.DisplayColor);
				}
			}
			}

			#region graphics
			/// <summary>
			/// Glyph templates are in a local frame at a size of 100. Every access builds new
			/// curves.
			/// </summary>
			public static Curve[] ReleaseCurvesX
			{ get{
					return new Curve[]{
						new LineCurve((new Line(0,0, 100, 100,0,100))),
						new LineCurve((new Line(0,0, -100, 100,0,-100))),
						
					};
				} }
			public static Curve[] ReleaseCurvesZ
			{ get{
					return new Curve[]{
						new LineCurve( (new Line(100,0, 100, 100,0,-100))),
			
					};
				} }

			public static Curve[] ReleaseCurvesY
			{
				get
				{
					// The Y glyph is the Z glyph turned a quarter revolution about world X.
					return RotateCurves(ReleaseCurvesZ);
				}
			}
			
			public static Curve[] ReleaseCurvesXX
			{
				get
				{
					// Three points give a full circle lying in the plane x = 100.
					return new Curve[] {
						new ArcCurve(
							new Circle(new Point3d(100,0, 100), new Point3d(100,100,0), new Point3d(100,0,-100))
							)
						};
				}
			}

			public static Curve[] ReleaseCurvesYY
			{
				get
				{
					// A half arc from z = 100 to z = -100 through (200,0,0).
					return new Curve[] {
						new ArcCurve(
							new Arc(new Point3d(100,0, 100),new Point3d(200,0,00), new Point3d(100,0,-100))
							)
						};
				}
			}

			public static Curve[] ReleaseCurvesZZ { get
				{
					return RotateCurves(ReleaseCurvesYY);
				} }

			public static Curve[] ReleaseCurvesW
			{
				get
				{
					return new Curve[] { new LineCurve(new Line(50,50, 50, 50,-50,-50)), new LineCurve(new Line(50, 50, -50, 50,- 50, 50)) };
				}
			}
			private static Curve[] RotateCurves(Curve[] curves)
			{
				var ret = new List<Curve>();
				foreach(var crv in curves)
				{
					var dupe = crv.DuplicateCurve();
					// A quarter turn about world X through the origin, e.g. (100,0,100) becomes
					// (100,-100,0).
					dupe.Rotate(System.Math.PI / 2.0, Rhino.Geometry.Vector3d.XAxis,Point3d.Origin );
					ret.Add(dupe);
				}
				return ret.ToArray();
			}

	#endregion graphics

		#endregion drawing methods

			/// <summary>
			/// Shared by every release drawn; the default is black.
			/// </summary>
			public static System.Drawing.Color DisplayColor { get; set; }= System.Drawing.Color.Black;
    }
}
