/*
 * Wraps a ConSteel Beam as a Grasshopper value that previews itself as solid geometry. Setting
 * Value clears two caches that fill lazily. Reading either cache runs CalculateBreps once. That
 * method sweeps every section outline along the beam's edge curve and cuts hole sweeps out of it.
 * For straight edges it also places haunch meshes. All of this is positioned by the same
 * anchor-to-start-plane transform that CalculateBoundingBox builds. The draw overrides read those
 * caches, casts hand out edge, section, layer or curve wrappers, and TranslationBySectionCorner
 * turns an anchor choice into offsets that include haunch height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Sections;
using TeldaVel.Util;

using RhPoint3d = Rhino.Geometry.Point3d;
using ConSteel.ModelObjects;
using Rhino.Geometry;

namespace TeldaVel.DataTypes
{

    public class CSBeamType : BaseCSLayeredType<Beam>, IStructuralObjectType, IGH_PreviewData
    {
        /// <summary>
        /// Filled and cleared together with _meshCache; both null means the preview geometry has
        /// not been built for the current Value.
        /// </summary>
        private GH_Brep[] _brepCache = null;
        private Mesh[] _meshCache = null;
        public override Beam Value
        {
            get => base.Value;
            set
            {
                // Clearing both caches keeps the preview from showing the previous beam; the next
                // read of BrepCache or MeshCache rebuilds them.
                base.Value = value;
                _brepCache = null;
                _meshCache = null;
            }
        }
        public GH_Brep[] BrepCache
        {
            get
            {
                // Geometry is built only while both caches are null. If CalculateBreps itself
                // leaves them null (no edge, or an edge that will not cast to a curve), this
                // branch runs again on every read.
                if (_brepCache == null && _meshCache == null)
                {
                    CalculateBreps(out GH_Brep[] b, out Mesh[] c);
                    _brepCache = b;
                    _meshCache = c;
                }
                return _brepCache;
            }
        }
        public Mesh[] MeshCache
        {
            get
            {
                if (_meshCache == null && _brepCache == null)
                {
                    CalculateBreps(out GH_Brep[] b, out Mesh[] c);
                    _brepCache = b;
                    _meshCache = c;
                }
                return _meshCache;
            }
        }

        ConSteel.ModelObjects.Structural.IStructuralObject IStructuralObjectType.Value => Value;

        public CSBeamType()
        {
            this.Value = null;
        }

        public CSBeamType(Beam cSBeam)
        {
            this.Value = cSBeam;
        }


        /// <summary>
        /// Assigns the same Beam reference, so the copy shares the model object but starts with
        /// empty caches of its own.
        /// </summary>
        public CSBeamType(CSBeamType source)
        {
            this.Value = source.Value;

        }

        public override IGH_Goo Duplicate()
        {
            return new CSBeamType(this);
        }

        public override string TypeName => "CSBeam";


        public override string TypeDescription => "ConSteel Beam";



        public override BoundingBox Boundingbox => CalculateBoundingBox();



        /// <summary>
        /// Unions the box of the edge curve with the section's box moved onto the start
        /// cross-section plane. Returns Empty when there is no edge or the edge cannot become a
        /// curve. BoundingBox.Transform yields the axis-aligned box of the moved corners, so the
        /// result can be larger than the section's true footprint.
        /// </summary>
        private BoundingBox CalculateBoundingBox()
        {
            if (Value?.Edge == null)
                return BoundingBox.Empty;

            CSEdgeType c = new CSEdgeType(Value.Edge);
            GH_Curve curve = null;
            if (c.CastTo(ref curve))
            {
                BoundingBox bb = curve.Value.GetBoundingBox(false);
                CSSectionType s = new CSSectionType(Value.Section);

                Plane p = Plane.WorldXY;
                var props = GeometryCache.GetAreaMassProperty(Value.Section);
                var sbb = GeometryCache.GetBoundingBox(Value.Section);

                // p keeps the world axes and only its origin moves, to the anchor named by
                // EccType: the section centroid, or a min, center or max pick of the section box
                // in X and then in Y. An unlisted EccType throws, so Boundingbox can throw.
                switch (Value.EccType)
                {
                    case Constants.eEccType.CENTROID: p.Translate(new Vector3d(props.Centroid.X, props.Centroid.Y, 0)); break;
                    case Constants.eEccType.MIN_MIN: p.Translate(new Vector3d(sbb.Min.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.CENTER_MIN: p.Translate(new Vector3d(sbb.Center.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.MAX_MIN: p.Translate(new Vector3d(sbb.Max.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.MIN_CENTER: p.Translate(new Vector3d(sbb.Min.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.CENTER_CENTER: p.Translate(new Vector3d(sbb.Center.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.MAX_CENTER: p.Translate(new Vector3d(sbb.Max.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.MIN_MAX: p.Translate(new Vector3d(sbb.Min.X, sbb.Max.Y, 0)); break;
                    case Constants.eEccType.CENTER_MAX: p.Translate(new Vector3d(sbb.Center.X, sbb.Max.Y, 0)); break;
                    case Constants.eEccType.MAX_MAX: p.Translate(new Vector3d(sbb.Max.X, sbb.Max.Y, 0)); break;
                    default: throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType);
                }
                // Example: for CENTER_MIN on a box from (-50,-100) to (50,100) the origin is
                // (0,-100). An Eccentricity_Y of 10 moves it to (-10,-100), and the plane-to-plane
                // map below puts that section point on the edge's start point.
                p.Translate(new Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0));
                Plane s2 = this.StartCrossSectionPlane;
                // Section X maps to the start plane's X axis, section Y to its Y axis, and section
                // Z to its normal.
                Transform t = Transform.PlaneToPlane(p, s2);
                sbb.Transform(t);

                Point3d min2 = sbb.Min;
                Point3d max2 = sbb.Max;
                // Componentwise min and max of the curve box and the moved section box.
                return new BoundingBox(Math.Min(bb.Min.X, min2.X), Math.Min(bb.Min.Y, min2.Y), Math.Min(bb.Min.Z, min2.Z), Math.Max(bb.Max.X, max2.X), Math.Max(bb.Max.Y, max2.Y), Math.Max(bb.Max.Z, max2.Z));

            }
            else
            {
                return BoundingBox.Empty;
            }
        }

        /// <summary>
        /// Builds the preview solids. Each outline is moved onto the start plane by the anchor
        /// transform and swept along the edge. Each hole is swept the same way and subtracted. For
        /// straight edges, haunch meshes are placed with the same transform. Both outputs stay null
        /// when there is no edge or no curve; otherwise both are non-null arrays, possibly empty.
        /// </summary>
        private void CalculateBreps(out GH_Brep[] brepsOut, out Mesh[] meshesOut)
        {
            brepsOut = null;
            meshesOut = null;
            if (Value?.Edge == null)
                return;

            CSEdgeType c = new CSEdgeType(Value.Edge);
            GH_Curve curveWrapper = null;
            if (c.CastTo(ref curveWrapper))
            {
                Rhino.Geometry.Curve rhCurve = curveWrapper.Value;
                CSSectionType s = new CSSectionType(Value.Section);
                // One entry per section item: the outline curve as key and its hole curves as
                // value.
                var outlineWithHoles = s.GetOutlineWithHoles();

                // Same anchor plane as in CalculateBoundingBox. The two switches have to match, or
                // the preview and its box disagree.
                Plane p = Plane.WorldXY;
                var props = GeometryCache.GetAreaMassProperty(Value.Section);
                var sbb = GeometryCache.GetBoundingBox(Value.Section);

                switch (Value.EccType)
                {
                    case Constants.eEccType.CENTROID: p.Translate(new Vector3d(props.Centroid.X, props.Centroid.Y, 0)); break;
                    case Constants.eEccType.MIN_MIN: p.Translate(new Vector3d(sbb.Min.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.CENTER_MIN: p.Translate(new Vector3d(sbb.Center.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.MAX_MIN: p.Translate(new Vector3d(sbb.Max.X, sbb.Min.Y, 0)); break;
                    case Constants.eEccType.MIN_CENTER: p.Translate(new Vector3d(sbb.Min.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.CENTER_CENTER: p.Translate(new Vector3d(sbb.Center.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.MAX_CENTER: p.Translate(new Vector3d(sbb.Max.X, sbb.Center.Y, 0)); break;
                    case Constants.eEccType.MIN_MAX: p.Translate(new Vector3d(sbb.Min.X, sbb.Max.Y, 0)); break;
                    case Constants.eEccType.CENTER_MAX: p.Translate(new Vector3d(sbb.Center.X, sbb.Max.Y, 0)); break;
                    case Constants.eEccType.MAX_MAX: p.Translate(new Vector3d(sbb.Max.X, sbb.Max.Y, 0)); break;
                    default: throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType);
                }
                p.Translate(new Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0));
                Plane s2 = this.StartCrossSectionPlane;
                Transform t = Transform.PlaneToPlane(p, s2);


                List<Brep> beamBreps = new List<Brep>();
                List<Mesh> haunchMeshes = new List<Mesh>();

                // The active Rhino document's absolute tolerance is used for sweeping, face
                // splitting, capping and the boolean difference.
                double tol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                foreach (var outlineWithHole in outlineWithHoles)
                {

                    outlineWithHole.Key.Transform(t);
                    // One-rail sweep of the moved outline along the edge curve. The sweep can
                    // return several pieces.
                    Rhino.Geometry.Brep[] breps = Brep.CreateFromSweep(rhCurve, outlineWithHole.Key.Value, false, tol);
                    for (int i = 0; i < breps.Length; i++)
                    {
                        // Each piece has kinked faces split and its open planar ends capped into a
                        // closed solid. A piece whose normals point inward is flipped.
                        // CapPlanarHoles returns a new Brep, so the array slot is replaced.
                        breps[i].Faces.SplitKinkyFaces(tol);
                        breps[i] = breps[i].CapPlanarHoles(tol);
                        if (Rhino.Geometry.BrepSolidOrientation.Inward == breps[i].SolidOrientation)
                        {
                            breps[i].Flip();
                        }
                    }

                    foreach (var hole in outlineWithHole.Value)
                    {
                        // Each hole is moved and swept exactly like its outline, so the two solids
                        // overlap where the hole runs.
                        hole.Transform(t);
                        var holeBreps = (Brep.CreateFromSweep(rhCurve, hole.Value, false, tol));
                        for (int i = 0; i < holeBreps.Length; i++)
                        {
                            holeBreps[i].Faces.SplitKinkyFaces(tol);
                            holeBreps[i] = holeBreps[i].CapPlanarHoles(tol);
                            if (Rhino.Geometry.BrepSolidOrientation.Inward == holeBreps[i].SolidOrientation)
                            {
                                holeBreps[i].Flip();
                            }
                        }

                        // Subtracts the hole solids from the current pieces. When the boolean
                        // returns null, the pieces stay uncut and the loop goes on to the next
                        // hole.
                        var combined = Rhino.Geometry.Brep.CreateBooleanDifference(breps, holeBreps, tol);
                        if (combined != null)
                        {
                            breps = combined;

                        }
                        else
                        {
                            continue;
                        }
                    }
                    beamBreps.AddRange(breps);




                }

                // Haunches are added only for straight edges. They are the HaunchedMember objects
                // that reference this beam indirectly; ToList never returns null, so the pattern
                // match holds whenever the query returns.
                if (Value.Edge is CSLine && (Value.GetBackRefHoldersWhere<HaunchedMember>(ConSteel.ModelObjects.eReferenceType.INDIRECT).ToList() is List<HaunchedMember> haunches))
                {

                    foreach (HaunchedMember member in haunches)
                    {
                        // One profile mesh per haunch, copied once or twice below depending on
                        // Placement.
                        var profileMesh = HaunchedMemberType.CalculateMesh(member);

                        if (member.Placement == HaunchPlacement.BOTTOM_FLANGE || member.Placement == HaunchPlacement.BOTH)
                        {
                            // In RhinoCommon, A * B applies B first. The mesh is placed by t and
                            // then shifted along p's axes, which are still the world axes: Y by
                            // the section box's max Y, Z by StartSum, and X by the box's center X.
                            // With Reverse set, a mirror in world XY is appended on the right and
                            // acts before the rest.
                            var transformTop = Rhino.Geometry.Transform.Translation((p.YAxis * 1 * sbb.Max.Y) + (p.ZAxis * member.StartSum) + (p.XAxis * sbb.Center.X)) * t;
                            if (member.Reverse) transformTop *= Transform.Mirror(Plane.WorldXY);
                            // Duplicating keeps the shared profile mesh unchanged, so BOTH can
                            // place it twice.
                            Mesh meshTop = profileMesh.DuplicateMesh();
                            meshTop.Transform(transformTop);
                            haunchMeshes.Add(meshTop);
                        }
                        if (member.Placement == HaunchPlacement.TOP_FLANGE || member.Placement == HaunchPlacement.BOTH)
                        {
                            // Here the Y shift is multiplied by zero, so only the Z (StartSum) and
                            // X (box center) shifts remain. A mirror in world ZX, which flips Y,
                            // acts first, before t; with Reverse, the XY mirror acts even earlier.
                            var transformBottom = Rhino.Geometry.Transform.Translation((p.YAxis * 0 * -sbb.Max.Y) + (p.ZAxis * member.StartSum) + (p.XAxis * sbb.Center.X)) * t * Transform.Mirror(Plane.WorldZX);
                            if (member.Reverse) transformBottom *= Transform.Mirror(Plane.WorldXY);
                            Mesh meshBottom = profileMesh.DuplicateMesh();
                            meshBottom.Transform(transformBottom);
                            haunchMeshes.Add(meshBottom);
                        }

                    }
                }


                var breps2 = new GH_Brep[beamBreps.Count];

                // A second pass over all pieces, including those from booleans: split kinked faces
                // again, flip inward-facing solids, then wrap each piece for Grasshopper.
                for (int i = 0; i < beamBreps.Count; i++)
                {
                    beamBreps[i].Faces.SplitKinkyFaces(tol);
                    if (Rhino.Geometry.BrepSolidOrientation.Inward == beamBreps[i].SolidOrientation)
                    {
                        beamBreps[i].Flip();
                    }



                    breps2[i] = new GH_Brep(beamBreps[i]);
                }



                brepsOut = breps2;
                meshesOut = haunchMeshes.ToArray();
            }
        }

        /// <summary>
        /// Origin at the edge's start point. X runs along the edge's start cross-section Y and Y
        /// along its Z, then both turn by Direction_Rad about the plane normal. Needs a Value with
        /// an Edge.
        /// </summary>
        public Plane StartCrossSectionPlane
        {
            get
            {
                Plane p = new Plane(
                    Util.Adapter.Point3dToPoint3d(Value.Edge.StartCSPoint.Value),
                    Util.Adapter.Vector3dToVector3d(Value.Edge.StartCrossSectionPlane.Y),
                    Util.Adapter.Vector3dToVector3d(Value.Edge.StartCrossSectionPlane.Z));
                p.Rotate(Value.Direction_Rad, p.ZAxis);
                return p;
            }
        }



        /// <summary>
        /// Asks the edge for its cross-section plane at point and builds the rotated plane with the
        /// given point as origin. Returns false with Plane.Unset when the edge reports no plane
        /// there.
        /// </summary>
        public bool GetRotatedSectionPlaneAtPoint(out Plane plane, Point3d point)
        {
            ConSteel.MathObjects.Plane p = new ConSteel.MathObjects.Plane();

            if (Value.Edge.GetCrossSectionPlaneAtPoint(ref p, Util.Adapter.Point3dToPoint3d(point)))
            {
                plane = new Plane(point, Util.Adapter.Vector3dToVector3d(p.Y), Util.Adapter.Vector3dToVector3d(p.Z));
                plane.Rotate(Value.Direction_Rad, plane.ZAxis);
                return true;
            }
            else
            {
                plane = Plane.Unset;
                return false;
            }



        }



        /// <summary>
        /// Same construction as StartCrossSectionPlane, taken at the edge's end point.
        /// </summary>
        public Plane EndCrossSectionPlane
        {
            get
            {
                Plane p = new Plane(
                    Util.Adapter.Point3dToPoint3d(Value.Edge.EndCSPoint.Value),
                    Util.Adapter.Vector3dToVector3d(Value.Edge.EndCrossSectionPlane.Y),
                    Util.Adapter.Vector3dToVector3d(Value.Edge.EndCrossSectionPlane.Z));
                p.Rotate(Value.Direction_Rad, p.ZAxis);
                return p;
            }
        }





        /// <summary>
        /// The as-cast yields null when the beam's layer is not a ConSteel Layer.
        /// </summary>
        public ConSteel.ModelObjects.Layer Layer => Value.Layer as ConSteel.ModelObjects.Layer;

        public override string ToString()
        {
            return ((object)Value).ToString();
        }

        /// <summary>
        /// Tries each supported target type in turn and returns false for any other. GH_Line and
        /// GH_Arc are offered only when the edge is a line or an arc respectively.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSBeamType))
            {
                // Hands back this instance itself, not a copy.
                target = (Q)(object)this;
                return true;
            }
            if (typeof(Q) == typeof(CSEdgeType))
            {

                target = (Q)(object)new CSEdgeType(Value.Edge);
                return true;
            }

            if (typeof(Q) == typeof(CSStructuralObjectType))
            {
                target = (Q)(object)new CSStructuralObjectType(Value);
                return true;
            }
            if (typeof(Q) == typeof(CSSectionType))
            {
                target = (Q)(object)new CSSectionType(Value.Section);
                return true;
            }

            if (typeof(Q) == typeof(CSLayerType))
            {
                object value = new CSLayerType(Value.Layer as ConSteel.ModelObjects.Layer);
                target = (Q)value;
                if (value != null)
                    return true;
            }

            if (typeof(Q) == typeof(GH_Line) && Value.Edge is ConSteel.ModelObjects.Geometry.CSLine)
            {
                // Built straight from the edge's start and end point coordinates.
                object value = new GH_Line(new Line(
                    Value.Edge.StartCSPoint.Value.X, Value.Edge.StartCSPoint.Value.Y, Value.Edge.StartCSPoint.Value.Z,
                    Value.Edge.EndCSPoint.Value.X, Value.Edge.EndCSPoint.Value.Y, Value.Edge.EndCSPoint.Value.Z));
                target = (Q)value;
                return true;
            }
            if (typeof(Q) == typeof(GH_Arc) && Value.Edge is CSArc)
            {
                var ar = new CSArcType(Value.Edge as CSArc);

                GH_Arc gh_Arc = null;
                if (ar.CastTo(ref gh_Arc))
                {
                    target = (Q)(object)gh_Arc;
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Curve))
            {

                // Works for any edge kind that CSEdgeType can turn into a curve.
                CSEdgeType e = new CSEdgeType(Value.Edge);
                GH_Curve c = new GH_Curve();

                if (e.CastTo(ref c))
                {
                    target = (Q)(object)c;
                    return true;
                }

            }

            return false;


        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
            // Reading BrepCache here can trigger the lazy geometry build. Each brep is drawn
            // shaded plus wires in the material's diffuse color; haunch meshes are drawn shaded
            // only.
            if (BrepCache != null)
            {
                foreach (GH_Brep brep in BrepCache)
                {
                    brep.DrawViewportMeshes(args);
                    args.Pipeline.DrawBrepWires(brep.Value, args.Material.Diffuse);
                }
            }
            if (MeshCache != null)
            {
                foreach (Mesh mesh in MeshCache)
                {
                    args.Pipeline.DrawMeshShaded(mesh, args.Material);
                }
            }

        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            Plane planeStart = Util.Adapter.PlaneToPlane(Value.Edge.StartCrossSectionPlane);
            // Here the rotation by Direction_Rad is about each plane's X axis, applied to the edge
            // planes as converted by Adapter.PlaneToPlane.
            planeStart.Rotate(Value.Direction_Rad, planeStart.XAxis);

            Plane planeEnd = Util.Adapter.PlaneToPlane(Value.Edge.EndCrossSectionPlane);
            planeEnd.Rotate(Value.Direction_Rad, planeEnd.XAxis);

            // The last argument is false for the start release and true for the end release.
            CSReleaseType.DrawRelease(Value.ReleaseStart, planeStart, false, args);
            CSReleaseType.DrawRelease(Value.ReleaseEnd, planeEnd, true, args);


            CSEdgeType edgeType = new CSEdgeType(Value.Edge);
            edgeType.DrawViewportWires(args);





            // When the WireFrameRefLines setting is on, only releases and the edge line are drawn,
            // without solid outlines.
            if (!Util.GlobalMenuItemContainer.WireFrameRefLines)
            {
                if (BrepCache != null)
                {
                    foreach (GH_Brep brep in BrepCache)
                    {
                        args.Pipeline.DrawBrepWires(brep.Value, args.Color);
                    }
                }
                if (MeshCache != null)
                {
                    foreach (Mesh mesh in MeshCache)
                    {
                        args.Pipeline.DrawMeshWires(mesh, args.Color);
                    }
                }
            }

        }


        /// <summary>
        /// Returns the section's anchor offset from its centroid (see CSSectionType) and, for
        /// anchors on the min or max Y edge, corrects eccY by the height of a haunch at point. eccX
        /// is never changed by a haunch; centroid and center-row anchors return the section values
        /// unchanged.
        /// </summary>
        public void TranslationBySectionCorner(Constants.eEccType eEccType, RhPoint3d point, out double eccX, out double eccY)
        {


            CSSectionType s = new CSSectionType(Value.Section);
            s.TranslationBySectionCorner(eEccType, out eccX, out eccY);



            HaunchedMember member = null;

            switch (eEccType)
            {
                case Constants.eEccType.MIN_MIN:
                case Constants.eEccType.CENTER_MIN:
                case Constants.eEccType.MAX_MIN:
                    // Min-Y anchors look at the first overlapping haunch placed on TOP_FLANGE or
                    // BOTH.
                    member = Value.GetHaunchesOverlappingPoint(Util.Adapter.Point3dToPoint3d(point))
                        .Where(h => h.Placement == HaunchPlacement.TOP_FLANGE || h.Placement == HaunchPlacement.BOTH)
                        .FirstOrDefault() as HaunchedMember;
                    if (null != member)
                    {
                        GH_Curve c = null;

                        if (CSEdgeType.CreateCSEdgeType(Value.Edge).CastTo(ref c))
                        {
                            // The haunch position is measured from point projected onto the edge
                            // curve, not from point itself.
                            c.Value.ClosestPoint(point, out double paramT);
                            RhPoint3d pointOnCurve = c.Value.PointAt(paramT);
                            ConSteel.MathObjects.Point3d p1 = default(ConSteel.MathObjects.Point3d);
                            ConSteel.MathObjects.Point3d p2 = default(ConSteel.MathObjects.Point3d);
                            if (member.TryGetStartPoint(ref p1) && member.TryGetEndPoint(ref p2))
                            {
                                var startDist = (pointOnCurve - Adapter.Point3dToPoint3d(p1)).Length;
                                var endDist = (pointOnCurve - Adapter.Point3dToPoint3d(p2)).Length;
                                // Height varies linearly from HeightStart at the haunch start to
                                // HeightEnd after length L. Example: HeightStart 300, HeightEnd 0,
                                // L 1000, startDist 250 gives 300 - 250*300/1000 = 225, added to
                                // eccY.
                                var dHight = member.HeightStart - (startDist * (member.HeightStart - member.HeightEnd) / member.L);
                                eccY = eccY + dHight;
                            }

                        }



                    }
                    break;

                case Constants.eEccType.MIN_MAX:
                case Constants.eEccType.CENTER_MAX:
                case Constants.eEccType.MAX_MAX:
                    // Max-Y anchors look at the first overlapping haunch placed on BOTTOM_FLANGE
                    // or BOTH.
                    member = Value.GetHaunchesOverlappingPoint(Util.Adapter.Point3dToPoint3d(point))
                        .Where(h => h.Placement == HaunchPlacement.BOTTOM_FLANGE || h.Placement == HaunchPlacement.BOTH)
                        .FirstOrDefault() as HaunchedMember;
                    if (null != member)
                    {
                        GH_Curve c = null;
                        if (CSEdgeType.CreateCSEdgeType(Value.Edge).CastTo(ref c))
                        {
                            c.Value.ClosestPoint(point, out double paramT);
                            RhPoint3d pointOnCurve = c.Value.PointAt(paramT);
                            ConSteel.MathObjects.Point3d p1 = default(ConSteel.MathObjects.Point3d);
                            ConSteel.MathObjects.Point3d p2 = default(ConSteel.MathObjects.Point3d);
                            if (member.TryGetStartPoint(ref p1) && member.TryGetEndPoint(ref p2))
                            {
                                var startDist = (pointOnCurve - Adapter.Point3dToPoint3d(p1)).Length;
                                var endDist = (pointOnCurve - Adapter.Point3dToPoint3d(p2)).Length;
                                var dHight = member.HeightStart - (startDist * (member.HeightStart - member.HeightEnd) / member.L);
                                // Same interpolated height, subtracted here, so the offset moves
                                // the other way from the min-Y case.
                                eccY = eccY - dHight;
                            }

                        }



                    }
                    break;

            }


        }


    }
}
