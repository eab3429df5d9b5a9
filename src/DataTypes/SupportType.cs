/*
 * Wraps a structural support object as a Grasshopper value and supplies both its editable property
 * list and its viewport glyphs. Parameters pairs each reflected property of the support with a
 * Grasshopper input parameter whose labels come from resource strings. For preview,
 * GetSupportWires picks template glyph curves for each of the seven components whose release type
 * is not rigid, places them on a plane and scales them, and DrawSupportWires draws the result in
 * the shared DisplayColor. The template glyphs are modelled around the world origin, with the X
 * and Y variants made by rotating the Z ones, and each property access builds fresh curves. The
 * static colour and scale settings apply to all supports at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ConSteel.Constants;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources.Strings.Struct;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using StructuralSupport = ConSteel.ModelObjects.Structural.Support;

namespace TeldaVel.DataTypes
{
    public class SupportType : BaseCSType<StructuralSupport>
    {
        /// <summary>
        /// Builds a new list on each call, one entry per support property: Name as text,
        /// SupportType as an enum picker defaulting to SUPPORT, and X, Y, Z, XX, YY, ZZ and W as
        /// numbers, all with single-item access. Properties are found by name through reflection,
        /// so renaming one on the support class makes GetProperty return null here instead of
        /// failing at compile time.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            var properties = new List<ConSteelPropertyParameter>();

            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("Name"), new Grasshopper.Kernel.Parameters.Param_String()
            {
                Name = Support.Name_Name,
                NickName = Support.Name_NickName,
                Description = Support.Name_Description,
                Access = GH_ParamAccess.item
            }));

            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("SupportType"), new EnumParam<ConSteel.Constants.eSupportType>(eSupportType.SUPPORT)
            {
                Name = Support.SupportType_Name,
                NickName = Support.SupportType_NickName,
                Description = Support.SupportType_Description,
                Access = GH_ParamAccess.item
            }));

            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("X"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.X_Name,
                NickName = Support.X_NickName,
                Description = Support.X_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("Y"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.Y_Name,
                NickName = Support.Y_NickName,
                Description = Support.Y_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("Z"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.Z_Name,
                NickName = Support.Z_NickName,
                Description = Support.Z_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("XX"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.XX_Name,
                NickName = Support.XX_NickName,
                Description = Support.XX_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("YY"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.YY_Name,
                NickName = Support.YY_NickName,
                Description = Support.YY_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("ZZ"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.ZZ_Name,
                NickName = Support.ZZ_NickName,
                Description = Support.ZZ_Description,
                Access = GH_ParamAccess.item
            }));
            properties.Add(new ConSteelPropertyParameter(typeof(StructuralSupport).GetProperty("W"), new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = Support.W_Name,
                NickName = Support.W_NickName,
                Description = Support.W_Description,
                Access = GH_ParamAccess.item
            }));
            return properties;
        }

        #region Constructors

        public SupportType() : base()
        {
            Value = null;
        }

        public SupportType(StructuralSupport value)
        {
            Value = value;
        }

        /// <summary>
        /// Takes the source's Value as it is, and Duplicate below relies on this to produce a new
        /// wrapper around the same Value.
        /// </summary>
        public SupportType(SupportType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new SupportType(this);
        }

        #endregion Constructors

        #region IGH_GOO Properties

        /// <summary>
        /// The type name and description shown by Grasshopper come from the support resource
        /// strings.
        /// </summary>
        public override string TypeName => Support.SupportNick;

        public override string TypeDescription => Support.SupportName;

        #endregion IGH_GOO Properties

        #region display properties

        /// <summary>
        /// Static, so changing it recolours every support preview drawn afterwards;
        /// DrawSupportWires is what reads it.
        /// </summary>
        public static Color DisplayColor { get; set; } = Color.Orange;

        /// <summary>
        /// Multiplies the glyph scale in both GetBoundingBox and GetSupportWires, so the preview
        /// box and the drawn wires grow together; 1 keeps the base factor of 2.
        /// </summary>
        public static double GlobalScalingFactor { get; set; } = 1;

        /// <summary>
        /// The getter calls CalculateInitialBBox on every access, which in turn rebuilds all
        /// template curves.
        /// </summary>
        private static BoundingBox InitialBBox => CalculateInitialBBox();

        /// <summary>
        /// Unions the boxes of all seven glyph sets, so the result covers any mix of releases a
        /// support can show. With the rotations below, it spans x from -40 (W glyph) to 200 (X
        /// glyph), y from -40 to 200, and z from -200 (Z glyph) to 40. Uses the fast, non-exact
        /// curve boxes.
        /// </summary>
        private static BoundingBox CalculateInitialBBox()
        {
            BoundingBox bbox = new BoundingBox();

            foreach (Curve curve in ReleaseCurvesX.Concat(ReleaseCurvesW).Concat(ReleaseCurvesXX).Concat(ReleaseCurvesY).Concat(ReleaseCurvesYY).Concat(ReleaseCurvesZ).Concat(ReleaseCurvesZZ))
            {
                bbox.Union(curve.GetBoundingBox(false));
            }

            return bbox;
        }

        /// <summary>
        /// Uses the same scale rule as GetSupportWires: 2 by default, or, when scaledToView, 2
        /// times the camera distance over 10000. For example, a camera 5000 units away gives 2 ×
        /// 5000 / 10000 = 1, which is then multiplied by GlobalScalingFactor. The origin-based
        /// template box is then scaled about point.
        /// </summary>
        public static BoundingBox GetBoundingBox(Point3d point, GH_PreviewArgs args, bool scaledToView = false)
        {
            double scaling = 2.0;

            if (scaledToView)
            {
                Vector3d cameraToPoint = point - args.Viewport.CameraLocation;
                scaling *= cameraToPoint.Length / 10000;
            }
            else
            {
                scaling = 2.0;
            }

            var transform = Transform.Scale(point, scaling * GlobalScalingFactor);

            BoundingBox bbox = InitialBBox;
            bbox.Transform(transform);

            return bbox;
        }

        /// <summary>
        /// Returns this support's glyph curves in world space; the list is empty when all seven
        /// release types are RELEASE_RIGID.
        /// </summary>
        public static List<Curve> GetSupportWires(StructuralSupport support, Plane basePlane, GH_PreviewWireArgs args, bool scaledToView = false)
        {
            var curves = new List<Curve>();

            double scaling = 2.0;

            if (scaledToView)
            {
                // Measures the distance to the plane origin, so supports further from the camera
                // get larger glyphs and keep a roughly steady size on screen.
                Vector3d cameraToPoint = basePlane.Origin - args.Viewport.CameraLocation;
                scaling *= cameraToPoint.Length / 10000;
            }

            // In RhinoCommon the right-hand factor of a Transform product is applied first. The
            // template is moved from WorldXY onto basePlane, then scaled about basePlane.Origin,
            // where the template origin landed. For example, template point (0,0,-200) with
            // scaling 2 and factor 1 ends 400 units along the plane's negative Z axis.
            var compTransform = Transform.PlaneToPlane(Plane.WorldXY, basePlane);
            var transform = Transform.Scale(basePlane.Origin, scaling * GlobalScalingFactor) * compTransform;

            // Components are checked in a fixed order (X, Y, Z, XX, YY, ZZ, W), which is the order
            // their curves appear in the result.
            if (support.X_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesX)
                {
                    // Transforms a duplicate so the template array item itself stays in its
                    // origin-based position.
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }

            if (support.Y_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesY)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }

            if (support.Z_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesZ)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }


            if (support.XX_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesXX)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }

            if (support.YY_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesYY)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }

            if (support.ZZ_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesZZ)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }

            if (support.W_type != ConSteel.Constants.eReleaseType.RELEASE_RIGID)
            {
                foreach (Curve releaseCurve in ReleaseCurvesW)
                {
                    Curve curve = releaseCurve.DuplicateCurve();

                    curve.Transform(transform);

                    curves.Add(curve);
                }
            }


            return curves;
        }

        public static void DrawSupportWires(StructuralSupport support, Plane basePlane, GH_PreviewWireArgs args, bool scaledToView = false)
        {
            var curves = GetSupportWires(support, basePlane, args, scaledToView);

            // Depth testing is turned off so the glyphs stay visible through the geometry at the
            // support. It is turned back on after the loop so that later preview drawing is
            // depth-tested again.
            args.Pipeline.EnableDepthTesting(false);

            foreach (Curve curve in curves)
            {
                // Each curve is drawn with a line thickness of 2.
                args.Pipeline.DrawCurve(curve, DisplayColor, 2);
            }

            args.Pipeline.EnableDepthTesting(true);
        }

        internal static void DrawSupportMeshes(StructuralSupport support, Plane plane, GH_PreviewMeshArgs args)
        {

        }


        /// <summary>
        /// Translation glyph along Z: a 200-unit shaft from the origin down the negative Z axis,
        /// plus four short lines that start on the shaft at z = -80 and splay 15 units outwards by
        /// z = -120. A new array of new curves is built on each read.
        /// </summary>
        public static Curve[] ReleaseCurvesZ => new Curve[] {
            new LineCurve(new Line(0, 0, 0, 0, 0, -200)),
            new LineCurve(new Line(0, 0, -80, 0, 15, -120)),
            new LineCurve(new Line(0, 0, -80, 0, -15, -120)),
            new LineCurve(new Line(0, 0, -80, 15, 0, -120)),
            new LineCurve(new Line(0, 0, -80, -15, 0, -120))
            };

        /// <summary>
        /// Rotation glyph about Z: the same 200-unit shaft ending in two crossed 40-unit lines and
        /// a circle of radius 20, all lying in the plane z = -200.
        /// </summary>
        public static Curve[] ReleaseCurvesZZ => new Curve[] {
            new LineCurve(new Line(0, 0, 0, 0, 0, -200)),
            new LineCurve(new Line(20, 0, -200, -20, 0, -200)),
            new LineCurve(new Line(0, 20, -200, 0, -20, -200)),
            new ArcCurve(new Circle(new Point3d(0,0,-200),20))
            };

        /// <summary>
        /// Rotating by -π/2 about world Y maps the shaft tip (0,0,-200) to (200,0,0), so the X
        /// glyph points along positive X.
        /// </summary>
        public static Curve[] ReleaseCurvesX => RotateCurves(ReleaseCurvesZ, Vector3d.YAxis, -Math.PI / 2);

        /// <summary>
        /// Rotating by π/2 about world X maps (0,0,-200) to (0,200,0), so the Y glyph points along
        /// positive Y.
        /// </summary>
        public static Curve[] ReleaseCurvesY => RotateCurves(ReleaseCurvesZ, Vector3d.XAxis, Math.PI / 2);

        /// <summary>
        /// Uses the same rotation as ReleaseCurvesX, so the XX rotation glyph lies along positive
        /// X.
        /// </summary>
        public static Curve[] ReleaseCurvesXX => RotateCurves(ReleaseCurvesZZ, Vector3d.YAxis, -Math.PI / 2);

        /// <summary>
        /// Uses the same rotation as ReleaseCurvesY, so the YY rotation glyph lies along positive
        /// Y.
        /// </summary>
        public static Curve[] ReleaseCurvesYY => RotateCurves(ReleaseCurvesZZ, Vector3d.XAxis, Math.PI / 2);

        /// <summary>
        /// Twelve lines: the four edges of a square with corners at (±40, ±40, 0), plus lines from
        /// each corner to (0,0,40) and (0,0,-40). Together they form a double pyramid centred on
        /// the origin, used as is with no rotation.
        /// </summary>
        public static Curve[] ReleaseCurvesW => new Curve[] {
            new LineCurve(new Line(40, 40, 0, 40, -40, 0)),
            new LineCurve(new Line(40, 40, 0, 0, 0, 40)),
            new LineCurve(new Line(40, 40, 0, 0, 0, -40)),

            new LineCurve(new Line(40, -40, 0, -40, -40, 0)),
            new LineCurve(new Line(40, -40, 0, 0, 0, 40)),
            new LineCurve(new Line(40, -40, 0, 0, 0, -40)),

            new LineCurve(new Line(-40, -40, 0, -40, 40, 0)),
            new LineCurve(new Line(-40, -40, 0, 0, 0, 40)),
            new LineCurve(new Line(-40, -40, 0, 0, 0, -40)),

            new LineCurve(new Line(-40, 40, 0, 40, 40, 0)),
            new LineCurve(new Line(-40, 40, 0, 0, 0, 40)),
            new LineCurve(new Line(-40, 40, 0, 0, 0, -40))
        };

        /// <summary>
        /// Rotates duplicates about the world origin, so the input array is left untouched and the
        /// output keeps the input order.
        /// </summary>
        private static Curve[] RotateCurves(Curve[] curves, Vector3d axis, double angleRad)
        {
            var rotated = new List<Curve>();

            foreach (var curve in curves)
            {
                var dup = curve.DuplicateCurve();

                dup.Rotate(angleRad, axis, Point3d.Origin);

                rotated.Add(dup);
            }

            return rotated.ToArray();
        }

        #endregion display properties

        /// <summary>
        /// Returns false for every requested target, so this override offers no conversion from a
        /// support wrapper to other types.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
    }
}
