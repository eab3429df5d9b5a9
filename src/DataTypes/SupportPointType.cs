/*
 * Wraps a ConSteel support point as a Grasshopper value so it can flow through component wires, be
 * cast to point and support values, and be previewed in the Rhino viewport. A static list pairs
 * each reflected SupportPoint property with a Grasshopper parameter, so components can be built
 * from a single description. The wire preview places the support symbol on a plane that, for
 * points on a beam, is offset by section-corner and eccentricity values and may be turned by the
 * beam's rotation angle. The mesh preview and bounding box use the unshifted point.
 */
using ConSteel.Constants;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Reflection;


namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Holds the wrapped SupportPoint in Value from the base type; the preview methods read Value
    /// without a null check, so they expect a wrapper that holds a point.
    /// </summary>
    public class SupportPointType : BaseCSType<ConSteel.ModelObjects.Structural.SupportPoint>, IGH_PreviewData
    {
        #region variables

        /// <summary>
        /// Builds a new list on every call, with eight entries in a fixed order: name, structural
        /// object, point, support, local coordinate system, eccentricity type, Y and Z
        /// eccentricity. Each entry binds a SupportPoint property, looked up by reflection, to a
        /// single-item parameter whose labels come from the string resources.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Struct.SupportPoint.Name_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.Name_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.Name_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.StructuralObject)),
                new CSStructuralObjectParam
                {
                    Name = Resources.Strings.Struct.SupportPoint.StructuralObject_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.StructuralObject_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.StructuralObject_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.CSPoint)),
                new CSPointParam
                {
                    Name = Resources.Strings.Struct.SupportPoint.CSPoint_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.CSPoint_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.CSPoint_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.Support)),
                new CSSupportParam
                {
                    Name = Resources.Strings.Struct.SupportPoint.Support_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.Support_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.Support_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.LocalCoordinateSystem)),
                new Param_Plane
                {
                    Name = Resources.Strings.Struct.SupportPoint.LocalCoordinateSystem_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.LocalCoordinateSystem_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.LocalCoordinateSystem_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            // The enum parameter defaults to NoEcc, which is also the value that makes the wire
            // preview skip eccentricity.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.EccType)),
                new EnumParam<eEccType>(eEccType.NoEcc)
                {
                    Name = Resources.Strings.Struct.SupportPoint.EccType_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.EccType_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.EccType_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.EccY)),
                new Param_Number
                {
                    Name = Resources.Strings.Struct.SupportPoint.EccY_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.EccY_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.EccY_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPoint).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPoint.EccZ)),
                new Param_Number
                {
                    Name = Resources.Strings.Struct.SupportPoint.EccZ_Name,
                    NickName = Resources.Strings.Struct.SupportPoint.EccZ_NickName,
                    Description = Resources.Strings.Struct.SupportPoint.EccZ_Description,
                    Access = GH_ParamAccess.item
                }
            ));
            return parameters;
        }

        #endregion
        #region Constructors

        public SupportPointType()
        {
            Value = null;
        }

        public SupportPointType(ConSteel.ModelObjects.Structural.SupportPoint value)
        {
            Value = value;
        }

        /// <summary>
        /// Assigns the source's Value to the new wrapper rather than building a new SupportPoint.
        /// </summary>
        public SupportPointType(SupportPointType source)
        {
            Value = source.Value;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Goes through the copy constructor, so the duplicate holds the same Value as this
        /// wrapper.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new SupportPointType(this);
        }

        /// <summary>
        /// Supports three targets: the point wrapper, a plain Grasshopper point, and the support
        /// wrapper. Any other type returns false so that the base casting can continue. Only the
        /// support branch reads Value with a null-conditional; with a null Value it still succeeds
        /// and wraps a null support.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSPointType))
            {
                target = (Q)(object)new CSPointType(Value.CSPoint);
                return true;
            }
            if (typeof(Q) == typeof(GH_Point))
            {
                target = (Q)(object)new GH_Point(Util.Adapter.Point3dToPoint3d(Value.Point));
                return true;
            }
            if (typeof(Q) == typeof(SupportType))
            {
                target = (Q)(object)new SupportType(Value?.Support);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the support symbol and a line from the support point to where the symbol ends up.
        /// When no offset applies, the line has zero length.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            Point3d point = Util.Adapter.Point3dToPoint3d(Value.CSPoint.Value);
            // The plane's origin is the support point, and its X and Y axes come from the point's
            // local coordinate system.
            var plane = new Plane(
                    point,
                    Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X),
                    Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y)
                    );
            // Offsets and rotation apply only when the support sits on a beam; for any other
            // structural object the symbol is drawn on the plain local plane.
            if (Value.StructuralObject is ConSteel.ModelObjects.Structural.Beam beam)
            {
                var beamType = new BeamType(beam);
                // If no section plane can be found at the point, the plane stays unshifted, but
                // the Local1 rotation below still applies.
                if (beamType.GetRotatedSectionPlaneAtPoint(out Plane beamplane, point))
                {
                    double eccY = 0;
                    double eccZ = 0;
                    // Offsets stay zero for NoEcc, so the support's own EccY and EccZ and the beam
                    // eccentricities are ignored too. Otherwise the corner offset is summed with
                    // them. For example, a corner offset of 0.1, EccY of 0.05 and a beam
                    // Eccentricity_Y of 0 give eccY = 0.15.
                    if (Value.EccType != eEccType.NoEcc)
                    {
                        beamType.TranslationBySectionCorner(Value.EccType, point, out eccY, out eccZ);
                        eccY += Value.EccY + beam.Eccentricity_Y;
                        eccZ += Value.EccZ + beam.Eccentricity_Z;
                    }
                    // Moves the plane along the beam section's axes rather than along the
                    // support's local axes: eccY along the section X axis, eccZ along its Y axis.
                    plane.Translate(beamplane.XAxis * eccY);
                    plane.Translate(beamplane.YAxis * eccZ);
                }
                if (Value.DirectionType == eDirectionType.Local1)
                {
                    // Rotates the plane about its own X axis, through its already shifted origin,
                    // by the beam's rotation angle in radians.
                    plane.Transform(Transform.Rotation(beam.Direction_Rad, plane.XAxis, plane.Origin));
                }
            }
            SupportType.DrawSupportWires(Value.Support, plane, args, false);
            // Runs from the original point to the shifted origin, so it draws after the plane has
            // been moved.
            args.Pipeline.DrawLine(new Line(point, plane.Origin), SupportType.DisplayColor);
        }

        /// <summary>
        /// Places the meshes on the plane built from the raw point and local axes. The beam offsets
        /// and the Local1 rotation from the wire preview are not applied here.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            SupportType.DrawSupportMeshes(Value.Support, new Plane(
                            Util.Adapter.Point3dToPoint3d(Value.CSPoint.Value),
                            Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X),
                            Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y)
                            ),
                            args);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the nick string as the type name, while TypeDescription below returns the name
        /// string.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return Resources.Strings.Struct.SupportPoint.SupportPointNick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Struct.SupportPoint.SupportPointName;
            }
        }

        /// <summary>
        /// Returns a fixed unit box whose minimum corner is Value.Point, for example (2, 3, 0)
        /// gives a box up to (3, 4, 1). It does not grow to take in the support symbol or the
        /// eccentricity offsets.
        /// </summary>
        public BoundingBox Boundingbox
        {
            get
            {
                var p = Util.Adapter.Point3dToPoint3d(Value.Point);
                return new BoundingBox(p.X, p.Y, p.Z, p.X + 1, p.Y + 1, p.Z + 1);
            }
        }

        /// <summary>
        /// Uses the same unit box for clipping, so any drawing that reaches outside it is not
        /// included in the clipping box.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                return Boundingbox;
            }
        }
        #endregion
    }
}
