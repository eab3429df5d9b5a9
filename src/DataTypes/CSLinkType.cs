using System;
using ConSteel.MathObjects;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using CSLink = ConSteel.ModelObjects.Structural.Link;
using CSPoint = ConSteel.ModelObjects.Structural.LinkPoint;
using CSLine = ConSteel.ModelObjects.Structural.LinkLine;
using System.Collections.Generic;
using TeldaVel.Util;
using System.Linq;

namespace TeldaVel.DataTypes
{


	/// <summary>
	/// Grasshopper goo around a ConSteel Link. Point links draw a release symbol, a square marker
	/// and the A–B line. Line links draw connector lines and a half-transparent face between the
	/// two link lines.
	/// </summary>
	public class CSLinkType : BaseCSLayeredType<CSLink>
	{

		//// To support serialization, it is mandatory to have a parameterless constructor for
		//// every Goo class. This constructor should initialize the Goo class to contain a null-value. 
		//// For all practical purposes, this is a null code path.
		public CSLinkType()
		{
			Value = null;
		}

		public CSLinkType(CSLink value)
		{
			Value = value;
		}

		// When we duplicate this object, we do not want to create a value-copy, but merely
		// fill the new Duplicate object's properties with a reference to this instance's Values
		public CSLinkType(CSLinkType source)
		{
			Value = source.Value;
		}

		//// When an object is duplicated, it will be cast to an IGH_Goo interface.
		//// Whenever Grasshopper deems it necessary to duplicate this object, 
		//// it will use this function, so it's of utmost importance to safeguard this function.
		public override IGH_Goo Duplicate()
		{
			return new CSLinkType(this);
		}

		protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
		{
		}

		protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
		{
			if(Value is CSPoint pointLink)
			{
				var intfLoc = default(ConSteel.MathObjects.Point3d);
				if (pointLink.TryGetInterfaceLocation(ref intfLoc))
				{
					var scaledToView = false;
					// The plane follows the link's local system, turned by RotationRad about its
					// own X axis. When InterfacePosition is above 0.5 it is turned a further half
					// turn about Y, so the graphic faces the other side.
					var customPlane = Adapter.PlaneToPlane(Value.LocalCoordSys.Value);
					customPlane.Rotate(Value.RotationRad, customPlane.XAxis);
					if (Value.InterfacePosition > 0.5)
						customPlane.Rotate(System.Math.PI, customPlane.YAxis);
					customPlane.Origin = Adapter.Point3dToPoint3d(intfLoc);
					CSReleaseType.DrawRelease(Value.Release, customPlane, false, args, scaledToView);
					DrawLinkGraphic(customPlane, args, false);
					args.Pipeline.DrawLine((new Line(Adapter.Point3dToPoint3d(pointLink.LinkA.Value), Adapter.Point3dToPoint3d(pointLink.LinkB.Value))), args.Color);

				}
			}
			else if (Value is CSLine lineLink)
			{
				var referenceLine = default(Line3d);
				if (lineLink.TryGetReferenceLine(ref referenceLine))
				{

					var lnA0 = Adapter.Point3dToPoint3d(lineLink.LinkA.StartCSPoint.Value);
					var lnA1 = Adapter.Point3dToPoint3d(lineLink.LinkA.EndCSPoint.Value);
					var lnB0 = Adapter.Point3dToPoint3d(lineLink.LinkB.StartCSPoint.Value);
					var lnB1 = Adapter.Point3dToPoint3d(lineLink.LinkB.EndCSPoint.Value);
					//to not overdraw the top and bottom faces, we need to draw lines in the middle of the surfaces
					if(lineLink.InterfacePosition == 0)
					{
						// Midpoint of line B. For example, B0 (0,0,0) and B1 (10,0,0) give a
						// center of (5,0,0).
						var center = ((lnB1 - lnB0) / 2.0) + lnB0;
						args.Pipeline.DrawLine(new Line(lnA0, center), args.Color);
						args.Pipeline.DrawLine(new Line(lnA1, center), args.Color);
					}
					else if( lineLink.InterfacePosition == 1)
					{
						var center = ((lnA1 - lnA0) / 2.0) + lnA0;
						args.Pipeline.DrawLine(new Line(lnB0, center), args.Color);
						args.Pipeline.DrawLine(new Line(lnB1, center), args.Color);
					}
					else
					{
						args.Pipeline.DrawLine(Adapter.LineToLine(referenceLine), args.Color);
					}


					var lineCurves = new List<Curve>();
					// Equal line vectors mean both lines run the same way, so start joins start
					// and end joins end. Any other difference pairs each start with the opposite
					// end, so the four segments still form one closed outline.
					if (lineLink.LinkB.LineVector - lineLink.LinkA.LineVector == ConSteel.MathObjects.Vector3d.globalO)
					{
						lineCurves.Add(new LineCurve(lnA0, lnB0));
						lineCurves.Add(new LineCurve(lnA1, lnB1));
					}
					else
					{
						lineCurves.Add(new LineCurve(lnA0, lnB1));
						lineCurves.Add(new LineCurve(lnA1, lnB0));
					}
					lineCurves.Add(new LineCurve(lnA0, lnA1));
					lineCurves.Add(new LineCurve(lnB0, lnB1));


					// Tolerance is 0.01. Nothing is shaded unless the outline yields exactly one
					// planar face; a null result or several faces draws no fill.
					var breps =	Brep.CreatePlanarBreps(lineCurves, 0.01);
					if(breps != null && breps.Count() == 1)
						args.Pipeline.DrawBrepShaded(breps[0], new Rhino.Display.DisplayMaterial( args.Color, 0.5));
				}
			}
		}

		public override string TypeName
		{
			get { return "CSLink"; }
		}

		public override string TypeDescription
		{
			get { return "ConSteel Link"; }
		}


		public override BoundingBox Boundingbox
		{
			get { return new BoundingBox(); }
		}

		private void DrawLinkGraphic(Plane crossSectionPlane, GH_PreviewWireArgs args, bool scaledToView = false)
		{
			var scaleValue = 2.0;
			// Base size is 2. When scaled to view it grows with camera distance: 5000 units away
			// gives 2 × 0.5 = 1, which is then multiplied by the global scaling factor.
			scaleValue *= scaledToView ? ((crossSectionPlane.Origin - args.Viewport.CameraLocation).Length / 10000.0) : 1.0;
			var t = Transform.PlaneToPlane(Plane.WorldXY, crossSectionPlane);
			// The right-hand transform applies first. The graphic is mapped from WorldXY onto the
			// plane, then scaled about the plane origin.
			var trans = Transform.Scale(crossSectionPlane.Origin, scaleValue * GlobalMenuItemContainer.GlobalScalingFactor) * t;
			// Only point links get the marker; line links draw nothing here.
			if (Value is CSPoint)
			{
				foreach (var crv in LinkPointGraphic)
				{
					// Transform changes a curve in place, so each template curve is duplicated
					// before it is moved.
					var curve = crv.DuplicateCurve();
					curve.Transform(trans);
					args.Pipeline.DrawCurve(curve, args.Color);
				}
			}
		}

		//CastTo must be overridden to deal with any input Grasshopper wants you to convert 
		//to (in this case it is any subclass of the Goo type), 
		//and return the corresponding object.
		//CastTo is not called for the same type as this class (CSLinkType). 
		//In this case Grasshopper will just call Duplicate on the object itself.
		protected override bool CastToDerived<Q>(ref Q target)
		{
			return false;
		}

		/// <summary>
		/// A 100 × 100 square in the local XZ plane, spanning x 0..100 and z −50..50. A new array
		/// is built on every access.
		/// </summary>
		public static Curve[] LinkPointGraphic => new Curve[]{
						new LineCurve((new Line(0,0, 50, 100,0,50))),
						new LineCurve((new Line(0,0, -50, 100,0,-50))),
						new LineCurve((new Line(100,0, 50, 100,0,-50))),
						new LineCurve((new Line(0,0, 50, 0,0,-50))),
			};

	}
}
