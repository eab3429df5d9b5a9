/*
 * Wraps a ConSteel Link as layered Grasshopper goo and draws it in the Rhino viewport.
 * DrawViewportWiresDerived handles the two link kinds separately. A LinkPoint gets a release
 * symbol, a rectangle outline placed by DrawLinkGraphic from the LinkPointGraphic template, and a
 * line between its two points. A LinkLine gets connecting lines chosen by its interface position
 * and a translucent planar face spanning its two member lines. No meshes are drawn and no extra
 * casts are offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using TeldaVel.Util;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.DataTypes
{
    public class LinkType : BaseCSLayeredType<Link>, IGH_PreviewData
    {
        public LinkType() : base()
        {
            this.Value = null;
        }

        public LinkType(Link value) : base()
        {
            this.Value = value;
        }

        public LinkType(LinkType source) : base()
        {
            this.Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new LinkType(this);
        }

        /// <summary>
        /// Links contribute no shaded meshes; a LinkLine face is drawn in the wire pass instead.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {

        }

        /// <summary>
        /// Nothing is drawn when the interface location or reference line cannot be obtained, or
        /// when Value is neither a LinkPoint nor a LinkLine.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            if (Value is LinkPoint linkPoint)
            {

                if (linkPoint.TryGetInterfaceLocation(out ConSteel.MathObjects.Point3D point))
                {
                    Plane positionPlane = Adapter.PlaneToPlane(Value.LocalCoordSys.Value);
                    // Plane.Rotate turns about the plane's own origin: first by RotationRad about
                    // its X axis, then, for interface positions above 0.5, half a turn about its Y
                    // axis so the graphic faces the other way. The origin is set only afterwards,
                    // so neither rotation shifts the final position.
                    positionPlane.Rotate(Value.RotationRad, positionPlane.XAxis);

                    if (linkPoint.InterfacePosition > 0.5)
                    {
                        positionPlane.Rotate(Math.PI, positionPlane.YAxis);
                    }

                    positionPlane.Origin = Adapter.Point3dToPoint3d(point);

                    ReleaseType.DrawRelease(Value.Release, positionPlane, false, args, false);
                    // The false argument keeps the outline at a fixed model size instead of
                    // scaling it with camera distance.
                    DrawLinkGraphic(positionPlane, args, false);

                    args.Pipeline.DrawLine(new Line(
                        Adapter.Point3dToPoint3d(linkPoint.LinkA.Value), 
                        Adapter.Point3dToPoint3d(linkPoint.LinkB.Value)), args.Color);
                }
            }
            else if (Value is LinkLine linkLine)
            {
                // All four member end points are converted first because each branch below and the
                // face outline use them.
                if (linkLine.TryGetReferenceLine(out ConSteel.MathObjects.Line3D line))
                {
                    Point3d startA = Adapter.Point3dToPoint3d(linkLine.LinkA.StartNode.Value);
                    Point3d endA = Adapter.Point3dToPoint3d(linkLine.LinkA.EndNode.Value);
                    Point3d startB = Adapter.Point3dToPoint3d(linkLine.LinkB.StartNode.Value);
                    Point3d endB = Adapter.Point3dToPoint3d(linkLine.LinkB.EndNode.Value);

                    // Position 0 joins both ends of A to the midpoint of B; for B from (0,0,0) to
                    // (10,0,0) that is (10,0,0)/2 + (0,0,0) = (5,0,0).
                    if (linkLine.InterfacePosition == 0)
                    {
                        Point3d midPoint = (endB - startB) / 2 + startB;
                        args.Pipeline.DrawLine(new Line(startA, midPoint), args.Color);
                        args.Pipeline.DrawLine(new Line(endA, midPoint), args.Color);
                    }
                    else if(linkLine.InterfacePosition == 1)
                    {
                        // Position 1 mirrors the case above, joining both ends of B to the
                        // midpoint of A.
                        Point3d midPoint = (endA - startA) / 2 + startA;
                        args.Pipeline.DrawLine(new Line(startB, midPoint), args.Color);
                        args.Pipeline.DrawLine(new Line(endB, midPoint), args.Color);
                    }
                    else
                    {
                        // Any other position draws the reference line obtained from
                        // TryGetReferenceLine.
                        args.Pipeline.DrawLine(Adapter.LineToLine(line), args.Color);
                    }

                    List<Curve> faceCurves = new List<Curve>();
                    // When the two line vectors differ by exactly Vector3D.globalO, start joins
                    // start and end joins end. Otherwise A's start joins B's end and A's end joins
                    // B's start, so the four edges still close one loop.
                    if(linkLine.LinkB.LineVector - linkLine.LinkA.LineVector == ConSteel.MathObjects.Vector3D.globalO)
                    {
                        faceCurves.Add(new LineCurve(startA, startB));
                        faceCurves.Add(new LineCurve(endA, endB));
                    }
                    else
                    {
                        faceCurves.Add(new LineCurve(startA, endB));
                        faceCurves.Add(new LineCurve(endA, startB));
                    }
                    faceCurves.Add(new LineCurve(startA, endA));
                    faceCurves.Add(new LineCurve(startB, endB));
                    // With a 0.01 tolerance the face is drawn only when exactly one planar Brep
                    // results; a null result or several pieces draw nothing.
                    Brep[] faces = Brep.CreatePlanarBreps(faceCurves, 0.01);
                    if(faces != null && faces.Count() == 1)
                        args.Pipeline.DrawBrepShaded(faces[0], new Rhino.Display.DisplayMaterial(args.Color, 0.5));
                }
            }   
        }

        public override string TypeName => Resources.Strings.Param.LinkParam.LinkNick;

        public override string TypeDescription => Resources.Strings.Param.LinkParam.LinkName;

        public override BoundingBox Boundingbox => default(BoundingBox);

        private void DrawLinkGraphic(Plane crossSectionPlane, GH_PreviewWireArgs args, bool scaledToView = false)
        {
            double scale = 2;
            // Base scale is 2; with view scaling a camera 5000 units away gives 2 × 5000 / 10000 =
            // 1.
            scale *= scaledToView ? (crossSectionPlane.Origin - args.Viewport.CameraLocation).Length / 10000 : 1;

            Transform pln2pln = Transform.PlaneToPlane(Plane.WorldXY, crossSectionPlane);
            // Transforms compose right to left: the template is first mapped from world XY onto
            // the plane, then scaled about the plane's origin by scale times
            // GlobalMenuItemContainer.GlobalScalingFactor.
            Transform xform = Transform.Scale(crossSectionPlane.Origin, scale * GlobalMenuItemContainer.GlobalScalingFactor) * pln2pln;

            if (Value is LinkPoint linkPoint)
            {
                foreach (Curve arrowLineCurve in LinkPointGraphic)
                {
                    // Each curve is duplicated before transforming, leaving the template curves in
                    // world XY coordinates.
                    Curve copy = arrowLineCurve.DuplicateCurve();
                    copy.Transform(xform);
                    args.Pipeline.DrawCurve(copy, args.Color);
                }
            }
        }

        /// <summary>
        /// Offers no casts beyond whatever the base class handles.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        /// <summary>
        /// A closed 100 by 100 rectangle in the world XZ plane, x from 0 to 100 and z from -50 to
        /// 50; a new array is built on each read.
        /// </summary>
        public static Curve[] LinkPointGraphic
        {
            get
            {
                return new Curve[]
                {
                    new LineCurve(new Line(0,0,50, 100,0,50)),
                    new LineCurve(new Line(0,0,-50, 100,0,-50)),
                    new LineCurve(new Line(100,0,50, 100,0,-50)),
                    new LineCurve(new Line(0,0,50, 0,0,-50))
                };
            }
        }
    }
}
