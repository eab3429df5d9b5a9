/*
 * Wraps a line load for Grasshopper and draws it in the viewport as arrows, filled load-diagram
 * strips and value labels. GetArrowShafts builds the drawing geometry into a cached
 * LineLoadDisplayProxy. The DisplayProxy property rebuilds that cache when it is missing or when
 * the global load scaling factor has changed, and setting Value discards it. Drawing and the
 * bounding box both read the proxy, so whichever runs first triggers the build.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Supplementary;
using TeldaVel.ModelObjects;
using TeldaVel.Util;
using TeldaVel.Util.Rhino;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using TeldaVel.Util.Data;
using ConSteel.MathObjects;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Special;
using Rhino.Display;
using Rhino.UI;
using TeldaVel.Util.GH;
using Point3d = Rhino.Geometry.Point3d;
using Plane = Rhino.Geometry.Plane;

namespace TeldaVel.DataTypes
{
	public class CSLineLoadType : BaseCSLoadType<LineLoad>
	{
		

		/// <summary>
		/// Target distance between arrows along the curve. GetArrowShafts divides the curve length
		/// by this to get its sample count, then clamps the count.
		/// </summary>
		public static double ApproxArrowSpacing { get; set; } = 300;

		private LineLoadDisplayProxy _displayProxy;
		private LineLoadDisplayProxy DisplayProxy
		{
			get
			{
				// Rebuilds when there is no cache yet, or when LoadDisplayProxy.ScalingFactor
				// differs from the factor the cached arrows were sized with.
				if (_displayProxy == null || _displayProxy.GlobalScalingFactorUsed != LoadDisplayProxy.ScalingFactor)
				{
					GetArrowShafts();
				}
				return _displayProxy;
			}
		}

		public override LineLoad Value
		{
			get => base.Value;
			set
			{
				// Drops the cached geometry so the next draw or bounding-box read rebuilds it for
				// the new load.
				_displayProxy = null;
				base.Value = value;
			}
		}


		public CSLineLoadType()
		{
			Value = null;
		}

		public CSLineLoadType(LineLoad value)
		{
			Value = value;
		}

		public CSLineLoadType(CSLineLoadType source)
		{
			Value = source.Value;
		}

		public override IGH_Goo Duplicate()
		{
			return new CSLineLoadType(this);
		}

		public class LineLoadDisplayProxy : LoadDisplayProxy
		{
			public IReadOnlyList<Line> Shafts => shafts;
			private readonly List<Line> shafts = new List<Line>();
			/// <summary>
			/// Stores an arrow and grows the bounding box by both of its ends, so ClippingBox
			/// covers every arrow.
			/// </summary>
			public void AddShaft(Line shaft)
			{
				shafts.Add(shaft);
				BoundingBox.Union(shaft.From);
				BoundingBox.Union(shaft.To);
			}

			public readonly List<double> forces = new List<double>();
			public readonly List<Line> momentShafts = new List<Line>();
			public readonly List<Arc> arcs = new List<Arc>();
			public readonly List<double> bendingMoments = new List<double>();

			public readonly List<Brep> surfaces = new List<Brep>();
			public BoundingBox BoundingBox = BoundingBox.Empty;

			// string to display str-point to display text
			public readonly List<Tuple<string, Point3d>> values = new List<Tuple<string, Point3d>>();

			public LineLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed)
			{

			}
		}


		/// <summary>
		/// Adds no conversions beyond those of the base type.
		/// </summary>
		protected override bool CastToDerived<Q>(ref Q target)
		{
            return false;
		}

		/// <summary>
		/// Draws the arrows, half-transparent strips and 16-pixel labels, all in the preview
		/// colour.
		/// </summary>
		protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
		{
			int colorShift = 0;

			foreach (Line shaft in DisplayProxy.Shafts)
			{
				args.Pipeline.DrawArrow(shaft, color, 0, .3);
				colorShift++;
			}

			foreach (Brep surf in DisplayProxy.surfaces)
			{
				args.Pipeline.DrawBrepShaded(surf, new DisplayMaterial(color, .5));
			}

			foreach (Tuple<string, Point3d> displayEntry in DisplayProxy.values)
			{
				args.Pipeline.Draw2dText(displayEntry.Item1, color, displayEntry.Item2, true, 16);
			}
		}

		protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
		{
		}

		public void GetArrowShafts()
		{
			// Assigned first, so any early return below leaves an empty, non-null proxy. That
			// proxy is not rebuilt until Value or the scaling factor changes.
			_displayProxy = new LineLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

			List<Line> shaftsX = new List<Line>();
			List<Line> shaftsY = new List<Line>();
			List<Line> shaftsZ = new List<Line>();

			var edge = new CSEdgeType(Value.Edge);
			GH_Curve actualCurve = null;

			// Stops when the load's edge cannot become a Rhino curve. Below, it also stops when
			// the real start or end point is missing or cannot be projected onto the curve.
			if (!edge.CastTo(ref actualCurve)) return;

			ConSteel.MathObjects.Point3d pSt = default;
			if (!Value.TryGetRealStartPoint(ref pSt)) return;

			ConSteel.MathObjects.Point3d pEe = default;
			if (!Value.TryGetRealEndPoint(ref pEe)) return;

			Curve curve = actualCurve.Value;

			double pStt;



			if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(pSt), out pStt, 0.0001)) return;
			double pEnd;
			if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(pEe), out pEnd, 0.0001)) return;
			
			
			// Projection may put the start after the end. The parameters are ordered for Trim, and
			// the trimmed piece is reversed afterwards so it still runs from the load's start
			// point to its end point.
			bool reversed = pStt > pEnd;
			double newVal = (pStt < pEnd) ? pStt : pEnd;
			pEnd = (pEnd > pStt) ? pEnd : pStt;
			pStt = newVal;
			curve = curve.Trim(pStt, pEnd);
			if (reversed && curve.Reverse())
			{
				// After reversal, the interpolation below uses the reversed curve's own domain.
				pStt = curve.Domain.T0;
				pEnd = curve.Domain.T1;
			}

			

			// get the number of samples
			int curveParamCount = (int) (curve.GetLength() / ApproxArrowSpacing);
			// Straight curves get at most 5 spans, and fewer than 5 spacings becomes 10. For
			// example, a straight length of 6000 gives 20, capped to 5; a length of 1000 gives 3,
			// raised to 10; a curved 6000 keeps 20.
			if (curve.IsLinear(0.0001) && curveParamCount > 5) curveParamCount = 5;
			else if (curveParamCount < 5) curveParamCount = 10;

			// Divides the curve into equal-length parts including both ends. The end parameter is
			// appended when DivideByLength stops short of it, so the last arrow sits at the load's
			// end.
			List<double> curveParams = curve.DivideByLength(curve.GetLength() / curveParamCount, includeEnds: true).ToList();
			if (!curveParams.Last().EqualsWithTolerance(curve.Domain.T1, 0.0001)) curveParams.Add(curve.Domain.T1);

			// Parameter where each component's linear load passes through zero; for example, a
			// range of 0..10 with X1 = -2 and X2 = 6 gives 2.5. These are read only in the
			// sign-change branches below, which need end values of opposite sign.
			double pStart = GetInterpolatedParam(pStt, pEnd, 0, Value.X1, Value.X2);
			double pEnde = GetInterpolatedParam(pStt, pEnd, 0, Value.Y1, Value.Y2);
			double startZ = GetInterpolatedParam(pStt, pEnd, 0, Value.Z1, Value.Z2);

			// The previous sample's forces and shafts, used to join each sample to the one before
			// it.
			double lastU = 0;
			
			double lastW = 0;
			
			double lastU2 = 0;
			Line lastLineX = Line.Unset;
			Line lastLineY = Line.Unset;
			Line lastLineZ = Line.Unset;

			for (int i = 0; i < curveParams.Count; i++)
			{
				double t = curveParams[i];
				Point3d pNurbs = curve.PointAt(t);
				Point3d pXYZ = pNurbs;
				// Local plane of the load at this point, taken from its local coordinate system.
				Plane planeBase = new Plane(pXYZ, Adapter.Vector3dToVector3d(Value.LocalCoordSys.Value.X), Adapter.Vector3dToVector3d(Value.LocalCoordSys.Value.Y));
				// rotate if beam
				if (Value.StructuralObject is Beam beam
					&& new CSBeamType(beam).GetRotatedSectionPlaneAtPoint(out Plane rotatedPlane, pXYZ))
				{
					// For Z-direction loads on a beam, the plane follows the rotated section: its
					// X axis becomes the section's Z axis and its Y axis becomes the section's X
					// axis.
					if (Value.DirectionType == ConSteel.Constants.eLoadDirectionType.Z)
					{
						planeBase = new Plane(planeBase.Origin, rotatedPlane.ZAxis, rotatedPlane.XAxis);
					}
					CSSectionType section = new CSSectionType(beam.Section);
					// The offset is the section-corner translation for the load's eccentricity
					// type, plus the load's and the beam's own eccentricities. It is applied along
					// the section's X and Y axes.
					section.TranslationBySectionCorner(Value.EccType, out double eccY, out double eccZ);
					eccY += Value.EccY + beam.Eccentricity_Y;
					eccZ += Value.EccZ + beam.Eccentricity_Z;

					planeBase.Translate(rotatedPlane.XAxis * eccY);
					planeBase.Translate(rotatedPlane.YAxis * eccZ);
				}


				// Maps the world axes onto the load plane, so the shafts built below along world
				// X, Y and Z end up along the local axes.
				Transform forceTransform = Transform.PlaneToPlane(Plane.WorldXY, planeBase);

				// Linear interpolation of the scaled end values over the trimmed curve's domain.
				// For example, domain 0..10, t = 5, X1 = 2, X2 = 6 and multiplier 1 give 4.
				double forceU = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.X1 * Value.Multiplier, Value.X2 * Value.Multiplier);
				double forceV = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.Y1 * Value.Multiplier, Value.Y2 * Value.Multiplier);
				double forceW = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.Z1 * Value.Multiplier, Value.Z2 * Value.Multiplier);

				// Each arrow runs from a tail set back by force × scaling factor × 10 to its tip
				// at the sample point, so it points the way the force acts. A zero force gives a
				// zero-length shaft.
				Line shaftU = new Line(new Point3d(-forceU * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);
				Line shaftV = new Line(new Point3d(0, -forceV * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);
				Line shaftW = new Line(new Point3d(0, 0, -forceW * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);

				shaftU.Transform(forceTransform);
				shaftV.Transform(forceTransform);
				shaftW.Transform(forceTransform);

				_displayProxy.AddShaft(shaftU);
				_displayProxy.AddShaft(shaftV);
				_displayProxy.AddShaft(shaftW);

				shaftsX.Add(shaftU);
				shaftsY.Add(shaftV);
				shaftsZ.Add(shaftW);


				// A strip joins this sample's arrow to the previous one, tail to tail and tip to
				// tip. When the force changes sign and neither value is near zero, the strip is
				// split into two triangles meeting at the zero-crossing point. When both arrows
				// have zero length, nothing is added.
				if (i > 0)
				{
					if (forceU * lastU < 0 && !forceU.EqualsWithTolerance(0, 0.0001) && !lastU.EqualsWithTolerance(0, 0.0001))
					{

						Point3d pforce = curve.PointAt(pStart);
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(pforce, lastLineX.To, lastLineX.From).ToBrep());
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftU.From, shaftU.To, pforce).ToBrep());
					}
					else
					if (shaftU.Length != 0 || lastLineX.Length != 0)
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftU.From, shaftU.To, lastLineX.To, lastLineX.From, 0.0001).ToBrep());

					if (forceV * lastU2 < 0 && !forceV.EqualsWithTolerance(0, 0.0001) && !lastU2.EqualsWithTolerance(0, 0.0001))
					{

						Point3d pforce = curve.PointAt(pEnde);
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(pforce, lastLineY.To, lastLineY.From).ToBrep());
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftV.From, shaftV.To, pforce).ToBrep());
					}
					else
					if (shaftV.Length != 0 || lastLineY.Length != 0)
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftV.From, shaftV.To, lastLineY.To, lastLineY.From, 0.0001).ToBrep());

					if (forceW * lastW < 0 && !forceW.EqualsWithTolerance(0, 0.0001) && !lastW.EqualsWithTolerance(0, 0.0001))
					{
						Point3d pforce = curve.PointAt(startZ);
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(pforce, lastLineZ.To, lastLineZ.From).ToBrep());
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftW.From, shaftW.To, pforce).ToBrep());
					}
					else
					if (shaftW.Length != 0 || lastLineZ.Length != 0)
						_displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(shaftW.From, shaftW.To, lastLineZ.To, lastLineZ.From, 0.0001).ToBrep());

				}

				lastLineX = shaftU;
				lastLineY = shaftV;
				lastLineZ = shaftW;

				lastU = forceU;
				lastU2 = forceV;
				lastW = forceW;

			}

			//equal values are shown once at the center
			if (Value.X1 == Value.X2)
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.X1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsX[shaftsX.Count / 2].From));
			else
			{
				// Unequal end values get two labels, at the first and last arrow tails; the equal
				// case uses the middle sample, for example index 3 of 6. Labels show the
				// unmultiplied end values with " kN".
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.X1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsX[0].From));
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.X2.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsX[shaftsX.Count - 1].From));
			}

			if (Value.Y1 == Value.Y2)
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Y1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsY[shaftsY.Count / 2].From));
			else
			{
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Y1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsY[0].From));
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Y2.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsY[shaftsY.Count - 1].From));
			}

			if (Value.Z1 == Value.Z2)
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Z1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsZ[shaftsZ.Count / 2].From));
			else
			{
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Z1.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsZ[0].From));
				_displayProxy.values.Add(new Tuple<string, Point3d>(Value.Z2.ToString(ConSteel.Constants.Values.NumericFormat) + " kN", shaftsZ[shaftsZ.Count - 1].From));
			}
				
		}

		/// <summary>
		/// Straight-line interpolation of the value at targetParam between (startParam, startValue)
		/// and (endParam, endValue).
		/// </summary>
		static double GetInterpolatedValue(double startParam, double endParam, double targetParam, double startValue, double endValue)
		{
			return startValue + (endValue - startValue) / (endParam - startParam) * (targetParam - startParam);
		}

		/// <summary>
		/// Inverse of GetInterpolatedValue: returns the parameter at which the linear value equals
		/// targetValue.
		/// </summary>
		static double GetInterpolatedParam(double startParam, double endParam, double targetValue, double startValue, double endValue)
		{
			return (endParam - startParam) / (endValue - startValue) * (targetValue - startValue) + startParam;
		}

		public override string TypeName => "CSLineLoad";

		public override string TypeDescription => "ConSteel Line Load";

		/// <summary>
		/// Reading this builds the display geometry if it is not cached.
		/// </summary>
		public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

		public override BoundingBox ClippingBox => Boundingbox;
	}
}
