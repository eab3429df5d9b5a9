/*
 * Wraps a ConSteel Beam as a Grasshopper value. It lists the beam's editable properties as
 * parameter descriptors, converts the beam to related goo types (edge, line, arc, curve, section,
 * layer, structural object) and draws its viewport preview. The preview solid is built lazily.
 * MeshCache calls CalculateMeshes, which picks sample parameters along the edge, each with
 * optional deformation transforms. BuildBeamMesh then places the section outline at every sample
 * through AddContour and GetSectionTransformAtPoint, joins neighbouring samples with walls, caps
 * both ends and appends haunch meshes. Assigning Value drops the cached meshes so the next access
 * rebuilds them. The bounding box, section-transform and corner-eccentricity helpers all position
 * the section the same way, from EccType plus Eccentricity_Y/Z.
 */
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConSteel;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using static TeldaVel.Resources.Strings.Struct.Beam;
using Arc = ConSteel.ModelObjects.Geometry.Arc;
using Line = ConSteel.ModelObjects.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using Transform = Rhino.Geometry.Transform;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Goo wrapper for one Beam; the preview members below assume Value and Value.Edge are set,
    /// while the bounding box and mesh builders check for null first.
    /// </summary>
    public class BeamType : BaseCSLayeredType<Beam>, IStructuralObjectType, IGH_PreviewData
    {
        #region field

        /// <summary>
        /// Preview meshes in world coordinates, with the beam body first and any haunch meshes
        /// after it. Null means not built yet. CalculateMeshes also returns null when there is no
        /// edge, so in that case the cache stays null and is rebuilt on every access.
        /// </summary>
        private List<Mesh> _meshCache;

        #endregion

        /// <summary>
        /// Builds a new list on each call, pairing a Beam property looked up by name via reflection
        /// with the Grasshopper parameter that edits it. The list order (14 entries, Layer first,
        /// Eccentricity_Z last) is the order callers receive. A property name that no longer exists
        /// makes GetProperty return null for that entry.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            var parameters = new List<ConSteelPropertyParameter>();

            parameters.Add(new ConSteelPropertyParameter(
                propertyInfo: typeof(Beam).GetProperty("Layer"),
                param: new CSLayerParam
                {
                    Name = BeamParam_Layer_Name,
                    NickName = BeamParam_Layer_NickName,
                    Description = BeamParam_Layer_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                propertyInfo: typeof(Beam).GetProperty("Edge"),
                param: new CSEdgeParam
                {
                    Name = Edge_Name,
                    NickName = Edge_NickName,
                    Description = Edge_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                propertyInfo: typeof(Beam).GetProperty("Section"),
                param: new CSSectionParam
                {
                    Name = Section_Name,
                    NickName = Section_NickName,
                    Description = Section_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                propertyInfo: typeof(Beam).GetProperty("ReleaseStart"),
                param: new CSReleaseParam
                {
                    Name = ReleaseStart_Name,
                    NickName = ReleaseStart_NickName,
                    Description = ReleaseStart_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                propertyInfo: typeof(Beam).GetProperty("ReleaseEnd"),
                param: new CSReleaseParam
                {
                    Name = ReleaseEnd_Name,
                    NickName = ReleaseEnd_NickName,
                    Description = ReleaseEnd_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("Name"),
                    param: new Param_String()
                    {
                        Name = Name_Name,
                        NickName = Name_NickName,
                        Description = Name_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("Direction_Rad"),
                    param: new Param_Number()
                    {
                        Name = Direction_Rad_Name,
                        NickName = Direction_Rad_NickName,
                        Description = Direction_Rad_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("BowImperfectionY"),
                    param: new Param_Number()
                    {
                        Name = BowImperfectionY_Name,
                        NickName = BowImperfectionY_NickName,
                        Description = BowImperfectionY_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("BowImperfectionZ"),
                    param: new Param_Number()
                    {
                        Name = BowImperfectionZ_Name,
                        NickName = BowImperfectionZ_NickName,
                        Description = BowImperfectionZ_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("FiniteElementCount"),
                    param: new Param_Number()
                    {
                        Name = FiniteElementCount_Name,
                        NickName = FiniteElementCount_NickName,
                        Description = FiniteElementCount_Description,
                        Access = GH_ParamAccess.item
                    }));

            // The enum parameter is created with ELEM2 as its initial value.
            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("FiniteElementType"),
                    param: new EnumParam<eFE_Type_7dofElem>(eFE_Type_7dofElem.ELEM2)
                    {
                        Name = FiniteElementType_Name,
                        NickName = FiniteElementType_NickName,
                        Description = FiniteElementType_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("StructuralGroup"),
                    param: new StructuralGroupParam()
                    {
                        Name = StructuralGroup_Name,
                        NickName = StructuralGroup_NickName,
                        Description = StructuralGroup_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("Eccentricity_Y"),
                    param: new Param_Number()
                    {
                        Name = Eccentricity_Y_Name,
                        NickName = Eccentricity_Y_NickName,
                        Description = Eccentricity_Y_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    propertyInfo: typeof(Beam).GetProperty("Eccentricity_Z"),
                    param: new Param_Number()
                    {
                        Name = Eccentricity_Z_Name,
                        NickName = Eccentricity_Z_NickName,
                        Description = Eccentricity_Z_Description,
                        Access = GH_ParamAccess.item
                    }));

            return parameters;
        }

        /// <summary>
        /// Every assignment, including those in the constructors, goes through this setter, so a
        /// new beam never shows the previous beam's meshes.
        /// </summary>
        public override Beam Value
        {
            get => base.Value;
            set
            {
                base.Value = value;
                _meshCache = null;
            }
        }

        #region IStructuralObjectType

        /// <summary>
        /// Exposes the same Beam through the non-generic structural-object interface.
        /// </summary>
        IStructuralObject IStructuralObjectType.Value => Value;

        #endregion IStructuralObjectType

        #region IGH_PreviewData
        /// <summary>
        /// Lazily builds the undeformed preview by calling CalculateMeshes with no displacement and
        /// a scale of 1.
        /// </summary>
        public List<Mesh> MeshCache
        {
            get
            {
                if (_meshCache == null)
                {
                    _meshCache = CalculateMeshes();
                }
                return _meshCache;
            }
        }
        #endregion IGH_PreviewData

        #region Constructors

        /// <summary>
        /// Constructors assign through the Value setter, so each new wrapper starts with an empty
        /// mesh cache.
        /// </summary>
        public BeamType()
        {
            Value = null;
        }

        public BeamType(Beam cSBeam)
        {
            Value = cSBeam;
        }

        /// <summary>
        /// Takes the source's Value through the setter; the source's mesh cache is not carried over
        /// and is rebuilt on demand.
        /// </summary>
        public BeamType(BeamType source)
        {
            Value = source.Value;
        }

        #endregion Constructors

        #region IGH_Goo members

        /// <summary>
        /// Duplicate relies on the copy constructor, so the duplicate wraps the same Value that
        /// this instance holds.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new BeamType(this);
        }

        public override string TypeName => Beam_Nick;

        public override string TypeDescription => Beam_Name;

        /// <summary>
        /// Recomputed on every access; unlike the meshes, the box is not cached.
        /// </summary>
        public override BoundingBox Boundingbox => CalculateBoundingBox();


        /// <summary>
        /// Asks the edge for its cross-section plane at the given point and rebuilds it as a Rhino
        /// plane at that point, using the ConSteel plane's Y and Z axes as the new X and Y axes.
        /// Returns false with Plane.Unset when the edge cannot give a plane there.
        /// GetSectionTransformAtPoint depends on this result.
        /// </summary>
        public bool GetRotatedSectionPlaneAtPoint(out Plane plane, Point3d point)
        {
            ConSteel.MathObjects.Plane calcPlane = default;
            if (Value.Edge.GetCrossSectionPlaneAtPoint(ref calcPlane, point.Point3dToPoint3d()))
            {
                plane = new Plane(point, calcPlane.Y.Vector3dToVector3d(), calcPlane.Z.Vector3dToVector3d());
                // The plane's normal is the cross product of the two axes given above, and the
                // section is turned about that normal by the beam's Direction_Rad.
                plane.Rotate(Value.Direction_Rad, plane.ZAxis);
            }
            else
            {
                plane = Plane.Unset;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null when the beam's layer is not a Layer instance.
        /// </summary>
        public Layer Layer => Value.Layer as Layer;

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion

        /// <summary>
        /// Tries the target types in a fixed order and returns false for any type not listed. The
        /// line casts succeed only for a Line edge and the arc cast only for an Arc edge; GH_Curve
        /// accepts any edge that CSEdgeType can convert.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            var type = typeof(Q);

            if (type == typeof(BeamType))
            {
                target = (Q)(object)this;
                return true;
            }
            if (type == typeof(CSEdgeType))
            {
                target = (Q)(object)new CSEdgeType(Value.Edge);
                return true;
            }
            // For an Arc edge this test fails, and because CSLineType matches no later branch the
            // cast returns false.
            if (type == typeof(CSLineType) && Value.Edge is Line)
            {
                target = (Q)(object)new CSLineType(Value.Edge as Line);
                return true;
            }
            if (type == typeof(CSStructuralObjectType))
            {
                target = (Q)(object)new CSStructuralObjectType(Value);
                return true;
            }
            if (type == typeof(SectionType))
            {
                target = (Q)(object)new SectionType(Value.Section);
                return true;
            }
            if (type == typeof(CSLayerType))
            {
                var convertedTarget = new CSLayerType(Value.Layer as Layer);
                target = (Q)(object)convertedTarget;
                return convertedTarget != null;
            }
            if (type == typeof(GH_Line) && Value.Edge is Line)
            {
                // Builds the Rhino line straight from the start and end node coordinates.
                var convertedTarget = new GH_Line(
                    new Rhino.Geometry.Line(
                        Value.Edge.StartNode.Value.X,
                        Value.Edge.StartNode.Value.Y,
                        Value.Edge.StartNode.Value.Z,
                        Value.Edge.EndNode.Value.X,
                        Value.Edge.EndNode.Value.Y,
                        Value.Edge.EndNode.Value.Z));
                target = (Q)(object)convertedTarget;
                return true;
            }
            // If the CSArcType conversion fails, control falls through; the GH_Curve test cannot
            // match this target type, so the method returns false.
            if (type == typeof(GH_Arc) && Value.Edge is Arc)
            {
                var cachedArc = new CSArcType(Value.Edge as Arc);
                GH_Arc convertedTarget = null;
                if (cachedArc.CastTo(ref convertedTarget))
                {
                    target = (Q)(object)convertedTarget;
                    return true;
                }
            }
            if (type == typeof(GH_Curve))
            {
                // The conversion is delegated to CSEdgeType, which accepts every edge kind.
                var cachedArc = new CSEdgeType(Value.Edge);
                GH_Curve convertedTarget = new GH_Curve();
                if (cachedArc.CastTo(ref convertedTarget))
                {
                    target = (Q)(object)convertedTarget;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reading MeshCache may trigger the first mesh build, so the first shaded draw of a beam
        /// can take longest.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
            if (MeshCache != null)
            {
                for (int i = 0; i < MeshCache.Count; i++)
                {
                    args.Pipeline.DrawMeshShaded(MeshCache[i], args.Material);
                }
            }
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            // The start and end section planes are turned about their X axes by Direction_Rad so
            // the release symbols line up with the rotated section.
            Plane planeS = Value.Edge.StartCrossSectionPlane.PlaneToPlane();
            planeS.Rotate(Value.Direction_Rad, planeS.XAxis);
            Plane planeE = Value.Edge.EndCrossSectionPlane.PlaneToPlane();
            planeE.Rotate(Value.Direction_Rad, planeE.XAxis);

            // Start and end releases differ only in the third argument, which is false at the
            // start and true at the end.
            ReleaseType.DrawRelease(Value.ReleaseStart, planeS, false, args, false);
            ReleaseType.DrawRelease(Value.ReleaseEnd, planeE, true, args, false);

            // The edge's own wire preview is drawn by a CSEdgeType wrapper around the same edge.
            CSEdgeType edgeTypeType = new CSEdgeType(Value.Edge);
            edgeTypeType.DrawViewportWires(args);

            // Wireframe rendering
            if (!GlobalMenuItemContainer.WireFrameRefLines && MeshCache != null)
            {
                for (int i = 0; i < MeshCache.Count; i++)
                {
                    args.Pipeline.DrawMeshWires(MeshCache[i], args.Color);
                }
            }
        }

        #region Helpers

        /// <summary>
        /// Merges the edge curve's box with the section's box placed at the start cross-section
        /// plane. Returns BoundingBox.Empty when there is no beam, no edge, or the edge cannot be
        /// converted to a curve. Throws NotImplementedException for an EccType not handled below.
        /// </summary>
        private BoundingBox CalculateBoundingBox()
        {
            if (Value?.Edge == null)
            {
                return BoundingBox.Empty;
            }

            var cachedArc = new CSEdgeType(Value.Edge);
            GH_Curve convertedTarget = null;
            if (cachedArc.CastTo(ref convertedTarget))
            {
                // A non-accurate box is faster to get but may be larger than the curve.
                var curveBoundingBox = convertedTarget.Value.GetBoundingBox(accurate: false);

                var section = new SectionType(Value.Section);

                Plane transformPlane = Plane.WorldXY;
                var sectionmassProperties = GeometryCache.GetAreaMassProperty(Value.Section);
                var boundingbox = GeometryCache.GetBoundingBox(Value.Section);

                // Picks the point in section coordinates that must land on the beam axis. For
                // example, with a section box X in [-50, 50] and Y in [-100, 100],
                // BOTTOM_CENTER_CORNER gives (0, -100). CENTER_OF_GRAVITY uses the area centroid
                // instead of the box.
                switch (Value.EccType)
                {
                    case eEccType.CENTER_OF_GRAVITY:
                        transformPlane.Translate(new Vector3d(sectionmassProperties.Centroid.X, sectionmassProperties.Centroid.Y, 0.0));
                        break;
                    case eEccType.BOTTOM_START_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Min.Y, 0.0));
                        break;
                    case eEccType.BOTTOM_CENTER_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Min.Y, 0.0));
                        break;
                    case eEccType.BOTTOM_END_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Min.Y, 0.0));
                        break;
                    case eEccType.MIDDLE_START_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Center.Y, 0.0));
                        break;
                    case eEccType.MIDDLE_CENTER_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Center.Y, 0.0));
                        break;
                    case eEccType.MIDDLE_END_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Center.Y, 0.0));
                        break;
                    case eEccType.TOP_START_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Max.Y, 0.0));
                        break;
                    case eEccType.TOP_CENTER_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Max.Y, 0.0));
                        break;
                    case eEccType.TOP_END_CORNER:
                        transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Max.Y, 0.0));
                        break;
                    default:
                        throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType.ToString());
                }

                // Eccentricities shift the anchor the other way. With the anchor (0, -100),
                // Eccentricity_Y = 10 and Eccentricity_Z = 5 give the origin (-10, -105), and that
                // origin is what gets mapped onto the axis.
                transformPlane.Translate(new Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0.0));

                var startPlane = Value.StartCrossSectionPlane.PlaneToPlane();
                // Maps the shifted world XY plane onto the start plane, carrying the section box
                // from section coordinates to world coordinates at the start of the beam.
                var transform = Transform.PlaneToPlane(transformPlane, startPlane);
                boundingbox.Transform(transform);
                var min = boundingbox.Min;
                var max = boundingbox.Max;

                // Grows the curve box component by component so that it also holds the transformed
                // section box.
                curveBoundingBox.Min = new Point3d(
                    Math.Min(curveBoundingBox.Min.X, min.X)
                    , Math.Min(curveBoundingBox.Min.Y, min.Y)
                    , Math.Min(curveBoundingBox.Min.Z, min.Z));
                curveBoundingBox.Max = new Point3d(
                    Math.Max(curveBoundingBox.Max.X, max.X)
                    , Math.Max(curveBoundingBox.Max.Y, max.Y)
                    , Math.Max(curveBoundingBox.Max.Z, max.Z));

                return curveBoundingBox;
            }
            return BoundingBox.Empty;
        }

        /// <summary>
        /// Returns the preview meshes with the beam body first, or null when there is no edge or
        /// the edge cannot become a curve. Without a displacement, a Line gets samples at 0 and 1,
        /// and an Arc gets extra samples about every 15 degrees. With a displacement, each
        /// BeamResult station gets its own sample, with rotation and translation scaled by
        /// displacementScale. Callers other than MeshCache use this to draw deformed shapes.
        /// </summary>
        public List<Mesh> CalculateMeshes(DisplacementResult displacement = null, double displacementScale = 1.0)
        {
            List<Mesh> meshes = null;
            if (Value?.Edge == null)
            {
                return meshes;
            }

            var cachedArc = new CSEdgeType(Value.Edge);
            GH_Curve convertedTarget = null;
            if (cachedArc.CastTo(ref convertedTarget))
            {
                var taperedMember = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.PARENT).FirstOrDefault();
                var curve = convertedTarget.Value;
                var section = new SectionType(Value.Section);
                var outline = section.GetOutlineWithHoles();
                #region contourParameters
                // Each entry pairs a normalized edge parameter with two transforms: Key holds the
                // rotation and Value the translation. Both are identity when no displacement is
                // given.
                List<KeyValuePair<float, KeyValuePair<Transform, Transform>>> contourParameters = new List<KeyValuePair<float, KeyValuePair<Transform, Transform>>>();
                if (displacement == null)
                {
                    KeyValuePair<Transform, Transform> transforms =
                        new KeyValuePair<Transform, Transform>(
                        Transform.Identity,
                        Transform.Identity);

                    contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(0.0f, transforms));
                    // An edge that is neither a Line nor an Arc gets only the sample at 0.
                    // BuildBeamMesh then has a single contour and adds no walls or caps.
                    if (!((Value.Edge is Line)))
                    {
                        Arc arc = Value.Edge as Arc;
                        if (!(arc is null))
                        {
                            double numberOfMeshing = 15;
                            // For a 90° arc maxIndex is 6, and the loop runs for i = 0 to 5,
                            // adding 0, 1/6 … 5/6 before 1 is added below. For a 10° arc maxIndex
                            // is about 0.67, so only i = 0 runs.
                            float maxIndex = (float)(arc.AngleDeg / numberOfMeshing);
                            for (int i = 0; i < maxIndex - 0.5; i++)
                            {
                                contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(i / maxIndex, transforms));
                            }
                            contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(1f, transforms));
                        }
                    }
                    else
                    {
                        contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(1.0f, transforms));
                    }
                }
                else
                {
                    // SingleOrDefault throws when there is more than one matching back-reference.
                    // When there is none, Parameters is null and no samples are added, so
                    // BuildBeamMesh gets an empty list.
                    var loadCombResult = displacement
                        .GetBackRefHoldersWhere<LoadCombinationResult>(default(eReferenceType))
                        .SingleOrDefault();
                    var beamResult = loadCombResult?
                        .GetBackRefHoldersWhere<BeamResult>(default(eReferenceType))
                        .SingleOrDefault();

                    IReadOnlyList<double> Parameters = beamResult?.Parameters;
                    if (Parameters != null)
                        for (int i = 0; i < Parameters.Count; i++)
                        {
                            // Station i reads index i of every displacement array, so those arrays
                            // must have at least as many entries as Parameters. The scaled angles
                            // are converted from degrees and passed to RotationZYX in the order
                            // Rx, Rz, Ry. The scaled X, Y and Z values form the translation.
                            contourParameters.Add(new KeyValuePair<float, KeyValuePair<Transform, Transform>>(
                                (float)Parameters[i],
                                new KeyValuePair<Transform, Transform>(
                                    Transform.RotationZYX(
                                        (MathUtil.DegToRad(displacement.Rx[i] * displacementScale)),
                                        (MathUtil.DegToRad(displacement.Rz[i] * displacementScale)),
                                        (MathUtil.DegToRad(displacement.Ry[i] * displacementScale))),
                                    Transform.Translation(
                                        (displacement.X[i] * displacementScale),
                                        (displacement.Y[i] * displacementScale),
                                        (displacement.Z[i] * displacementScale)))));
                        }
                }
                #endregion
                meshes = BuildBeamMesh(Value, contourParameters);

                return meshes;
            }

            return meshes;
        }

        /// <summary>
        /// Builds the transform that places section-coordinate geometry at a point on the edge. The
        /// anchor and eccentricity step is the same as in CalculateBoundingBox, and the target is
        /// the rotated plane from GetRotatedSectionPlaneAtPoint. Returns identity and false when no
        /// plane exists at the point, and throws NotImplementedException for an unhandled EccType.
        /// </summary>
        public bool GetSectionTransformAtPoint(Point3d point, out Transform transform)
        {
            var transformPlane = Plane.WorldXY;
            var sectionmassProperties = GeometryCache.GetAreaMassProperty(Value.Section);
            var boundingbox = GeometryCache.GetBoundingBox(Value.Section);

            switch (Value.EccType)
            {
                case eEccType.CENTER_OF_GRAVITY:
                    transformPlane.Translate(new Vector3d(sectionmassProperties.Centroid.X, sectionmassProperties.Centroid.Y, 0.0));
                    break;
                case eEccType.BOTTOM_START_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Min.Y, 0.0));
                    break;
                case eEccType.BOTTOM_CENTER_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Min.Y, 0.0));
                    break;
                case eEccType.BOTTOM_END_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Min.Y, 0.0));
                    break;
                case eEccType.MIDDLE_START_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Center.Y, 0.0));
                    break;
                case eEccType.MIDDLE_CENTER_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Center.Y, 0.0));
                    break;
                case eEccType.MIDDLE_END_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Center.Y, 0.0));
                    break;
                case eEccType.TOP_START_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Min.X, boundingbox.Max.Y, 0.0));
                    break;
                case eEccType.TOP_CENTER_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Center.X, boundingbox.Max.Y, 0.0));
                    break;
                case eEccType.TOP_END_CORNER:
                    transformPlane.Translate(new Vector3d(boundingbox.Max.X, boundingbox.Max.Y, 0.0));
                    break;
                default:
                    throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + Value.EccType.ToString());
            }
            transformPlane.Translate(new Vector3d(-Value.Eccentricity_Y, -Value.Eccentricity_Z, 0.0));

            if (GetRotatedSectionPlaneAtPoint(out Plane plane1, point))
            {
                transform = Transform.PlaneToPlane(transformPlane, plane1);
                return true;
            }
            else
            {
                transform = Transform.Identity;
                return false;
            }
        }

        /// <summary>
        /// Mesh vertex indices for one closed outline of a section at one sample, together with the
        /// index lists of that outline's holes.
        /// </summary>
        private readonly struct OutlineWithHoles
        {
            public OutlineWithHoles(
                List<int> outlineIndices,
                List<List<int>> holeIndices)
            {
                OutlineIndices = outlineIndices;
                HoleIndices = holeIndices;
            }

            public IList<int> OutlineIndices { get; }

            public IEnumerable<IList<int>> HoleIndices { get; }

            /// <summary>
            /// Outline indices followed by all hole indices, so that AddContour can transform every
            /// vertex of a sample in one pass.
            /// </summary>
            public IEnumerable<int> AllIndices =>
                OutlineIndices.Concat(HoleIndices.SelectMany(indices => indices));
        }

        /// <summary>
        /// Adds the vertices of one sample's section to the mesh and records their indices in
        /// contours. Nothing is recorded when the edge cannot be evaluated at the parameter. If no
        /// section transform is found, the vertices stay in section coordinates but the contour is
        /// still recorded.
        /// </summary>
        private void AddContour(
            Beam beam,
            Mesh mesh,
            List<List<OutlineWithHoles>> contours,
            float parameter,
            Transform deformationTranslation,
            Transform deformationRotation)
        {
            
            var edge = beam.Edge;
            Point3D edgePoint = default;
            if (edge.EvaluateEdgeAtParameter(ref edgePoint, parameter))
            {
                var taperedMember = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.PARENT).FirstOrDefault();
                Section section;
                // A tapered parent's section at this parameter takes priority, and the beam's own
                // section is the fallback when there is no parent or no cached modified section.
                if (taperedMember is null || !GeometryCache.TryGetModifiedSectionCached(taperedMember, out section, parameter))
                {
                    section = beam.Section;
                }


                // add the points and trust the result is a single list
                List<OutlineWithHoles> contour = section.GetOutlines().Select(
                    p => new OutlineWithHoles(
                        outlineIndices: AddContour(p.Edges, mesh),
                        holeIndices: p.Holes.Select(h => AddContour(h.Edges, mesh)).ToList())).ToList();
                // Vertices are added first in section coordinates and moved to the beam
                // afterwards, so the index lists stay valid during the move.
                if (GetSectionTransformAtPoint(edgePoint.Point3dToPoint3d(), out var transformToPlane))
                {
                    // Rhino multiplies right to left, so deformationTranslation acts first in
                    // section coordinates, then the placement, then deformationRotation in world
                    // coordinates. CalculateMeshes passes its rotation as deformationTranslation
                    // and its translation as deformationRotation.
                    transformToPlane = deformationRotation * transformToPlane * deformationTranslation;

                    foreach (var outlineAndMembers in contour)
                    {
                        foreach (var i in outlineAndMembers.AllIndices)
                        {
                            // Vertices are overwritten in place through their indices, converting
                            // to double precision and back.
                            mesh.Vertices[i] = (Point3f)(transformToPlane * (Point3d)mesh.Vertices[i]);
                        }
                    }
                }
                // Contours are appended in sample order, which BuildBeamMesh relies on when it
                // pairs neighbours.
                contours.Add(contour);
            }
        }

        /// <summary>
        /// Collects the vertices of every sample into one mesh and joins each sample to the next
        /// with walls. It caps the first and last samples, cleans up normals and appends haunch
        /// meshes as separate entries. Outlines and holes are paired by position, so every sample
        /// must produce them in the same order.
        /// </summary>
        private List<Mesh> BuildBeamMesh(
            Beam beam,
            IReadOnlyList<KeyValuePair<float, KeyValuePair<Transform, Transform>>> contourParameters)
        {
            var beamEdge = beam.Edge;

            var taperedMember = Value.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.PARENT).FirstOrDefault();


            var mesh = new Mesh();


            // This is a jagged list of indices, where outer is corresponds to the contour
            // and the inner dimension (if more than one) is for lists of holes in the cross section for any contour
            var contours = new List<List<OutlineWithHoles>>();


            // Each parameter's Value.Key and Value.Value go to AddContour's deformationTranslation
            // and deformationRotation arguments, in that order.
            foreach (var parameter in contourParameters)
            {
                AddContour(beam, mesh, contours, parameter.Key, parameter.Value.Key, parameter.Value.Value);
            }



            // postprocess mesh: connect vertices with faces
            for (int contourIndex = 0; contourIndex < contours.Count - 1; contourIndex++)
            {
                var sectionStart = contours[contourIndex];
                var sectionEnd = contours[contourIndex + 1];

                // Zip stops at the shorter list, so an outline or hole with no counterpart in the
                // next sample gets no walls.
                foreach (var (startOutlineWithHoles, endOutlineWithHoles) in sectionStart.Zip(
                    sectionEnd,
                    (start, end) => (start, end)))
                {
                    MeshBuilder.AddWalls(startOutlineWithHoles.OutlineIndices, endOutlineWithHoles.OutlineIndices, mesh);

                    foreach (var (startHoleindices, endHoleIndices) in startOutlineWithHoles.HoleIndices.Zip(
                        endOutlineWithHoles.HoleIndices,
                        (start, end) => (start, end)))
                    {
                        MeshBuilder.AddWalls(startHoleindices, endHoleIndices, mesh);
                    }
                }
            }
            // With one contour or none there is nothing to close, and the mesh is left without
            // caps.
            if (contours.Count > 1)
            {
                // add caps
                AddCap(0);
                AddCap(contours.Count - 1);

                void AddCap(int index)
                {
                    foreach (var contour in contours[index])
                    {
                        // The polyline is closed by repeating its first point. Each hole curve is
                        // closed the same way by appending its first vertex.
                        var outline = new Polyline(contour.OutlineIndices.Select(
                            vertIndex => (Point3d)mesh.Vertices[vertIndex]));
                        outline.Add(outline[0]);
                        var holes = contour.HoleIndices.Select(
                            holeIndices => new PolylineCurve(
                                holeIndices.Select(vertIndex => (Point3d)mesh.Vertices[vertIndex]).Concat(
                                    mesh.Vertices[holeIndices.First()].Yield().Select(vert3f => (Point3d)vert3f))));

                        // Patches the outline with its holes cut out and appends the result to the
                        // same mesh, using a tolerance of 0.0001.
                        mesh.Append(Mesh.CreatePatch(outline, 0.0001, null, holes, null, null, false, 0));

                    }
                }
            }

            // Drops unused vertices, computes face normals, makes face orientation consistent and
            // then recomputes vertex normals.
            mesh.Compact();
            mesh.FaceNormals.ComputeFaceNormals();
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();
            // With an angle tolerance of 0.0001 radians, nearly every crease is split, so walls
            // and caps shade as flat facets.
            mesh.Unweld(0.0001, true);



            var meshes = new List<Mesh>();
            meshes.Add(mesh);
            CreateHaunchMeshes(meshes);

            return meshes;
        }

        /// <summary>
        /// Adds one world-placed mesh per haunch side, but only for a Line edge where a section
        /// transform exists at the start node. TOP and BOTTOM placements each add one mesh and
        /// TOP_AND_BOTTOM adds two. Each copy is moved from the start plane by the section box's
        /// top or bottom Y, by StartSum along the axis, and by the box centre X.
        /// </summary>
        private void CreateHaunchMeshes(IList<Mesh> meshes)
        {
            if (Value.Edge is Line line && GetSectionTransformAtPoint(line.StartNode.Value.Point3dToPoint3d(), out var transform))
            {
                var haunches = Value.GetBackRefHoldersWhere<HaunchedMember>(eReferenceType.PARENT);
                var startPlane = Value.StartCrossSectionPlane.PlaneToPlane();
                var sectionBB = GeometryCache.GetBoundingBox(Value.Section);

                foreach (var haunch in haunches)
                {
                    var haunchmesh = HaunchedMemberType.CalculateMesh(haunch);
                    // Offset for top haunch
                    if (haunch.Placement == HaunchPlacement.TOP || haunch.Placement == HaunchPlacement.TOP_AND_BOTTOM)
                    {
                        // The section transform is applied first and this start-plane offset after
                        // it. For a reversed haunch the XY mirror is applied before both.
                        var t = (Transform.Translation((startPlane.YAxis * 1.0 * sectionBB.Max.Y)
                                                       + (startPlane.ZAxis * (double)haunch.StartSum)
                                                       + (startPlane.XAxis * sectionBB.Center.X))
                        * transform);

                        if (haunch.Reverse)
                            t = t * Transform.Mirror(Plane.WorldXY);

                        var duped = haunchmesh.DuplicateMesh();
                        duped.Transform(t);
                        meshes.Add(duped);
                    }

                    // Offset for bottom haunch
                    if (haunch.Placement == HaunchPlacement.BOTTOM || haunch.Placement == HaunchPlacement.TOP_AND_BOTTOM)
                    {
                        // The ZX mirror acts first, flipping the haunch mesh in its own Y
                        // direction so that it hangs below the section.
                        var t = (Transform.Translation((startPlane.YAxis * 1.0 * -sectionBB.Max.Y)
                                                                           + (startPlane.ZAxis * (double)haunch.StartSum)
                                                                           + (startPlane.XAxis * sectionBB.Center.X))
                        * transform
                        * Transform.Mirror(Plane.WorldZX));
                        if (haunch.Reverse)
                            t = t * Transform.Mirror(Plane.WorldXY);

                        var duped = haunchmesh.DuplicateMesh();
                        duped.Transform(t);
                        meshes.Add(duped);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a chain of section edges into mesh vertices and returns their indices. It adds the
        /// first edge's start node, then each line's end node, and for each arc 10 points at
        /// parameters 0.1 to 1.0. Edges of any other kind add nothing, and an empty chain gives an
        /// empty list.
        /// </summary>
        private List<int> AddContour(IEnumerable<IEdge> contour, Mesh toBeExtended)
        {
            var firstNode = contour.FirstOrDefault()?.StartNode?.Value;
            List<int> indices = new List<int>();
            if (firstNode.HasValue)
            {
                indices.Add(toBeExtended.Vertices.Add(firstNode.Value.Point3dToPoint3d()));
            }
            foreach (var edge in contour)
            {
                switch (edge)
                {
                    case Line line:
                        indices.Add(toBeExtended.Vertices.Add(line.EndNode.Value.Point3dToPoint3d()));
                        break;
                    case Arc arc:
                        var arcPoint = new Point3D();
                        var arcInterval = .1;
                        // Repeated adding of 0.1 reaches about 0.9999999999999999 on the tenth
                        // step, and the 1.0001 limit keeps that step in the loop.
                        for (double i = arcInterval; i <= 1.0001; i += arcInterval)
                        {
                            arc.EvaluateEdgeAtParameter(ref arcPoint, i);
                            indices.Add(toBeExtended.Vertices.Add(arcPoint.Point3dToPoint3d()));
                        }
                        break;
                }
            }
            return indices;
        }

        /// <summary>
        /// Adds the curve's start point and then 10 points at parameters 0.1 to 1.0. The parameters
        /// go to PointAt unchanged, so they are read in the curve's own domain.
        /// </summary>
        private List<int> AddContour(Curve contour, Mesh toBeExtended)
        {
            var point = contour.PointAtStart;
            List<int> indices = new List<int>();
            indices.Add(toBeExtended.Vertices.Add(point));
            var arcInterval = .1;
            for (double i = arcInterval; i <= 1.0001; i += arcInterval)
            {
                point = contour.PointAt(i);
                indices.Add(toBeExtended.Vertices.Add(point));
            }

            return indices;
        }

        /// <summary>
        /// Gets the section's own offsets for a corner type. For top or bottom corners, eccY is
        /// then adjusted by the height of a haunch overlapping the point on the matching side.
        /// Middle corners and CENTER_OF_GRAVITY return the section values unchanged, and so does
        /// any case with no matching haunch or haunch end points.
        /// </summary>
        public void TranslationBySectionCorner(eEccType eEccType, Point3d point, out double eccX, out double eccY)
        {
            SectionType section = new SectionType(Value.Section);
            section.TranslationBySectionCorner(eEccType, out eccX, out eccY);

            HaunchedMember hunchedMember = null;
            switch (eEccType)
            {
                case eEccType.BOTTOM_START_CORNER:
                case eEccType.BOTTOM_CENTER_CORNER:
                case eEccType.BOTTOM_END_CORNER:
                case eEccType.TOP_START_CORNER:
                case eEccType.TOP_CENTER_CORNER:
                case eEccType.TOP_END_CORNER:
                    // A TOP_AND_BOTTOM haunch always matches. Otherwise a bottom corner needs a
                    // BOTTOM haunch and a top corner a TOP haunch, and the first match is used.
                    hunchedMember = Value.GetHaunchesOverlappingPoint(point.Point3dToPoint3d()).Where(h => h.Placement == HaunchPlacement.TOP_AND_BOTTOM || h.Placement == ((eEccType == eEccType.BOTTOM_START_CORNER || eEccType == eEccType.BOTTOM_CENTER_CORNER || eEccType == eEccType.BOTTOM_END_CORNER) ? HaunchPlacement.BOTTOM : HaunchPlacement.TOP)).FirstOrDefault();
                    if (hunchedMember != null)
                    {
                        var caString = CSEdgeType.CreateCSEdgeType(Value.Edge);
                        GH_Curve convertedTarget = null;
                        if (caString.CastTo(ref convertedTarget))
                        {
                            // Projects the point onto the beam curve so the distance is measured
                            // along the axis point, not from the raw input.
                            convertedTarget.Value.ClosestPoint(point, out var beamParameter);
                            var arcPoint = convertedTarget.Value.PointAt(beamParameter);

                            Point3D start = default;
                            Point3D end = default;
                            if (hunchedMember.TryGetStartPoint(ref start) && hunchedMember.TryGetEndPoint(ref end))
                            {
                                var distStart = (arcPoint - start.Point3dToPoint3d()).Length;
                                var distEnd = (arcPoint - end.Point3dToPoint3d()).Length;
                                // The haunch height is interpolated linearly from the start. For
                                // example, HeightStart 300, HeightEnd 100, L 2000 and a distance
                                // of 500 give 300 - 500 × 200 / 2000 = 250.
                                var widthArc = hunchedMember.HeightStart - distStart * (hunchedMember.HeightStart - hunchedMember.HeightEnd) / hunchedMember.L;
                                switch (eEccType)
                                {
                                    case eEccType.BOTTOM_START_CORNER:
                                    case eEccType.BOTTOM_CENTER_CORNER:
                                    case eEccType.BOTTOM_END_CORNER:
                                        eccY -= widthArc;
                                        break;
                                    default:
                                        eccY += widthArc;
                                        break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion Helpers
    }
}
