/*
 * Wraps a ConSteel line load as a Grasshopper data item and draws it in Rhino viewports as a row
 * of arrows along the loaded edge. Parameters binds each load property, looked up by name through
 * reflection, to a Grasshopper input with its enum defaults. Drawing reads a lazily built display
 * proxy: GetArrowShafts trims the edge to the load's real start and end, places arrows in the
 * chosen axes with eccentricities applied, fills shaded bands between neighbouring arrows and adds
 * value labels. The proxy is rebuilt when the global load scaling factor changes or a new Value is
 * assigned.
 */
using ConSteel.Constants;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Microsoft.Win32;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Grasshopper goo for a LineLoad, whose preview geometry is cached in a LineLoadDisplayProxy
    /// and built on first use.
    /// </summary>
    public class LineLoadType : BaseCSLoadType<LineLoad>
    {
        /// <summary>
        /// Target curve length per arrow, in model units, before the count limits in GetArrowShafts
        /// apply. It is static, so it is shared by every instance, and changing it does not rebuild
        /// proxies that already exist.
        /// </summary>
        public static double ApproxArrowSpacing { get; set; } = 300;

        /// <summary>
        /// Builds a new list on each call. Each entry pairs a LineLoad property, found by its name
        /// string, with a single-item Grasshopper input. The enum inputs default to Local
        /// direction, SectionCenter eccentricity, End1 No and End2 Yes.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters() => new List<ConSteelPropertyParameter>
        {
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Name"),
                new Param_String()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Name_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Name_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("LoadCase"),
                new CSLoadCaseParam
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.LoadCase_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.LoadCase_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.LoadCase_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("StructuralObject"),
                new CSStructuralObjectParam
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.StructuralObject_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.StructuralObject_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.StructuralObject_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Edge"),
                new CSEdgeParam
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Edge_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Edge_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Edge_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("DirectionType"),
                new EnumParam<eLoadDirectionType>(eLoadDirectionType.Local)
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.DirectionType_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.DirectionType_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.DirectionType_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("LocalCoordinateSystem"),
                new Param_Plane()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.LocalCoordinateSys_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.LocalCoordinateSys_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.LocalCoordinateSys_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("X1"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.X1_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.X1_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.X1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("X2"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.X2_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.X2_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.X2_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Y1"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Y1_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Y1_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Y1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Y2"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Y2_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Y2_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Y2_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Z1"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Z1_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Z1_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Z1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Z2"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Z2_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Z2_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Z2_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Multiplier"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Multiplier_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Multiplier_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Multiplier_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("EccType"),
                new EnumParam<eEccType>(eEccType.SectionCenter)
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.EccType_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.EccType_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.EccType_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("EccY"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.EccY_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.EccY_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.EccY_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("EccZ"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.EccZ_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.EccZ_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.EccZ_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("End1"),
                new EnumParam<eEnd>(eEnd.No)
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.End1_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.End1_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.End1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Pos1"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Pos1_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Pos1_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Pos1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("End2"),
                new EnumParam<eEnd>(eEnd.Yes)
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.End2_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.End2_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.End2_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new ConSteelPropertyParameter(
                typeof(LineLoad).GetProperty("Pos2"),
                new Param_Number()
                {
                    Name = TeldaVel.Resources.Strings.Loads.LineLoad.Pos2_Name,
                    NickName = TeldaVel.Resources.Strings.Loads.LineLoad.Pos2_NickName,
                    Description = TeldaVel.Resources.Strings.Loads.LineLoad.Pos2_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        };

        /// <summary>
        /// Preview geometry for one load, built for a single value of the global scaling factor
        /// that is passed to the base constructor.
        /// </summary>
        public class LineLoadDisplayProxy : LoadDisplayProxy
        {
            public IReadOnlyList<Line> Shafts => shafts;

            /// <summary>
            /// Arrows should be added only through this method, because it grows BoundingBox to
            /// cover both endpoints of each one.
            /// </summary>
            public void AddShaft(Line shaft)
            {
                shafts.Add(shaft);
                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }

            readonly List<Line> shafts = new List<Line>();

            public readonly List<double> forces = new List<double>();

            public readonly List<Line> momentShafts = new List<Line>();

            public readonly List<Arc> arcs = new List<Arc>();

            public readonly List<double> bendingMoments = new List<double>();

            public readonly List<Brep> surfaces = new List<Brep>();

            /// <summary>
            /// Starts empty, so the first Union makes it the box of that point. Only shaft
            /// endpoints are added to it.
            /// </summary>
            public BoundingBox BoundingBox = BoundingBox.Empty;

            /// <summary>
            /// Label text paired with the 3D anchor point where it is drawn.
            /// </summary>
            public readonly List<Tuple<string, Point3d>> values = new List<Tuple<string, Point3d>>();

            public LineLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed) { }
        }

        LineLoadDisplayProxy _displayProxy;
        /// <summary>
        /// Lazy accessor that DrawViewportWiresDerived and Boundingbox go through.
        /// </summary>
        LineLoadDisplayProxy DisplayProxy
        {
            get
            {
                // Rebuilds when nothing is cached or when the global scaling factor differs from
                // the one the cached arrows were scaled with.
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
                // Drops the cached geometry before storing the new load, so the next draw or
                // bounding box request rebuilds it from the new data.
                _displayProxy = null;
                base.Value = value;
            }
        }

        public LineLoadType()
        {
            // Goes through the Value setter, so the cache starts cleared.
            Value = null;
        }

        public LineLoadType(LineLoad value)
        {
            Value = value;
        }

        public LineLoadType(LineLoadType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Passes this item's Value to the copy constructor. The copy starts without a proxy and
        /// builds its own on first use.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new LineLoadType(this);
        }

        /// <summary>
        /// Offers no casts beyond those handled by the base class.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        /// <summary>
        /// Draws all preview parts in the wire pass: arrows, half-transparent shaded bands and
        /// screen-space labels. The mesh pass draws nothing.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            foreach (var shaft in DisplayProxy.Shafts)
            {
                // Each shaft runs from its tail to the point on the member, so the arrowhead,
                // sized at 0.3 of the line length, sits on the member.
                args.Pipeline.DrawArrow(shaft, color, 0, 0.3);
            }

            foreach (var surface in DisplayProxy.surfaces)
            {
                args.Pipeline.DrawBrepShaded(surface, new DisplayMaterial(color, 0.5));
            }

            foreach (var value in DisplayProxy.values)
            {
                // Text is 16 pixels high and centred on the shaft tail stored with it.
                args.Pipeline.Draw2dText(value.Item1, color, value.Item2, true, 16);
            }
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        { }

        /// <summary>
        /// Rebuilds _displayProxy from the current Value: it resolves the loaded span of the edge,
        /// samples it into arrow positions, then builds arrows, bands and labels for the X, Y and Z
        /// components separately.
        /// </summary>
        public void GetArrowShafts()
        {
            // The proxy is created before any check. If a step below fails and returns early, an
            // empty but non-null proxy stays cached, and nothing is drawn until the scaling factor
            // changes or Value is reset.
            _displayProxy = new LineLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

            var shaftsX = new List<Line>();
            var shaftsY = new List<Line>();
            var shaftsZ = new List<Line>();

            // The edge must convert to a Rhino curve before points on it can be sampled.
            var edge = new CSEdgeType(Value.Edge);

            GH_Curve curveGoo = null;
            if (!edge.CastTo<GH_Curve>(ref curveGoo))
            {
                return;
            }

            ConSteel.MathObjects.Point3D conSteelStart = default;
            // The load's real start and end points in ConSteel coordinates. Either lookup failing
            // leaves the preview empty.
            if (!Value.TryGetRealStartPoint(ref conSteelStart))
            {
                return;
            }
            ConSteel.MathObjects.Point3D conSteelEnd = default;
            if (!Value.TryGetRealEndPoint(ref conSteelEnd))
            {
                return;
            }

            var curve = curveGoo.Value;

            double start;

            // Projects each real point back onto the edge curve to get its curve parameter, using
            // a 0.0001 distance limit.
            if (!curve.ClosestPoint(Util.Adapter.Point3dToPoint3d(conSteelStart), out start, 0.0001))
            {
                return;
            }
            double end;

            if (!curve.ClosestPoint(Util.Adapter.Point3dToPoint3d(conSteelEnd), out end, 0.0001))
            {
                return;
            }

            // Orders the two parameters and records whether the load runs against the curve
            // direction. With start 5 and end 2: reversed is true, temp is 5, start becomes 2, and
            // since 2 > 2 is false, end becomes temp, which is 5.
            var reversed = start > end;
            var temp = start;

            start = start < end ? start : end;
            end = end > start ? end : temp;

            // Keeps only the loaded span. Reverse runs only when the load ran backwards, so the
            // curve then points from load start to load end. In that case start and end are reset
            // to the reversed curve's domain.
            curve = curve.Trim(start, end);
            if (reversed && curve.Reverse())
            {
                start = curve.Domain.T0;
                end = curve.Domain.T1;
            }

            // Arrow count is the span length divided by ApproxArrowSpacing, with the fraction
            // dropped.
            var arrowCount = (int)(curve.GetLength() / ApproxArrowSpacing);

            // A linear span is limited to 5 arrows, and any count below 5 becomes 10. With spacing
            // 300: a linear 3000 span gives 10, which becomes 5; a 600 span gives 2, which becomes
            // 10; a curved 6000 span keeps 20.
            if (curve.IsLinear(0.0001) && arrowCount > 5)
            {
                arrowCount = 5;
            }
            else if (arrowCount < 5)
            {
                arrowCount = 10;
            }

            // Passing true includes the start parameter, so the first arrow sits at the load
            // start.
            var curveParams = curve
                .DivideByLength(curve.GetLength() / arrowCount, true)
                .ToList();

            // Division can stop short of the end, so the end parameter is added when missing. This
            // keeps an arrow at the load end.
            if (!ConSteel.MathObjects.MathUtil.EqualsWithTolerance(curveParams.Last(), curve.Domain.T1, 0.0001))
            {
                curveParams.Add(curve.Domain.T1);
            }

            // The parameter where each linearly varying component crosses zero. With start 0, end
            // 10, X1 -2 and X2 6 it gives 10 / 8 * 2 = 2.5. With equal end values the division by
            // zero yields a non-finite double, but the result is read only where the sign flips,
            // which needs different end values.
            var xMaxNormalizedParam = GetInterpolatedParam(start, end, 0, Value.X1, Value.X2);
            var yMaxNormalizedParam = GetInterpolatedParam(start, end, 0, Value.Y1, Value.Y2);
            var zMaxNormalizedParam = GetInterpolatedParam(start, end, 0, Value.Z1, Value.Z2);

            // Component values and shafts from the previous sample, used to build the band between
            // each pair of neighbouring arrows.
            double lastX = 0;
            double lastY = 0;
            double lastZ = 0;

            // Unset until the first pass of the loop overwrites it. It is only read when i > 0.
            Line lastShaftX = Line.Unset;
            Line lastShaftY = Line.Unset;
            Line lastShaftZ = Line.Unset;

            for (int i = 0; i < curveParams.Count; i++)
            {
                var t = curveParams[i];

                var groundPoint = curve.PointAt(t);

                var testPoint = groundPoint;
                // Default arrow frame: the load's local coordinate system axes, moved to the
                // sample point.
                var plane = new Plane(testPoint, Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X), Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));
                var beam = Value.StructuralObject as Beam;
                // For a beam, the rotated section plane at this point supplies the section axes
                // and the eccentricity directions. Other structural objects use the plain local
                // frame with no offset.
                if (beam != null && new BeamType(beam).GetRotatedSectionPlaneAtPoint(out Plane sectionPlane, groundPoint))
                {
                    if (Value.DirectionType == eLoadDirectionType.BeamSectionAxesSystem)
                    {
                        // Maps world X to the section Z axis and world Y to the section X axis.
                        // The third axis follows as their cross product.
                        plane = new Plane(plane.Origin, sectionPlane.ZAxis, sectionPlane.XAxis);
                    }

                    var section = new SectionType(beam.Section);
                    // The section offset for the chosen EccType is added to the load's own
                    // eccentricity and the beam's eccentricity. The sum then moves the frame along
                    // the section X and Y axes.
                    section.TranslationBySectionCorner(Value.EccType, out double sectionEccY, out double sectionEccZ);
                    var finalEccY = sectionEccY + Value.EccY + beam.Eccentricity_Y;
                    var finalEccZ = sectionEccZ + Value.EccZ + beam.Eccentricity_Z;

                    plane.Translate(sectionPlane.XAxis * finalEccY);
                    plane.Translate(sectionPlane.YAxis * finalEccZ);
                }

                // Maps arrows drawn about the world origin onto the load frame at this sample
                // point.
                var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);

                // Linear interpolation over the trimmed curve's domain, scaled by Multiplier. With
                // domain 0..10, X1 2, X2 4 and multiplier 1.5, t = 5 gives 3 + (6 - 3) / 10 * 5 =
                // 4.5.
                var valueX = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.X1 * Value.Multiplier, Value.X2 * Value.Multiplier);
                var valueY = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.Y1 * Value.Multiplier, Value.Y2 * Value.Multiplier);
                var valueZ = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, t, Value.Z1 * Value.Multiplier, Value.Z2 * Value.Multiplier);

                // Each shaft runs from minus value times scaling times 10 to the origin, so its
                // tip sits on the member and it points along the force's sign. A value of 2 at
                // scaling 1 gives the line from (-20,0,0) to (0,0,0).
                var lineX = new Line(new Point3d(-valueX * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);

                var lineY = new Line(new Point3d(0, -valueY * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);

                var lineZ = new Line(new Point3d(0, 0, -valueZ * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);
                lineX.Transform(transform);
                lineY.Transform(transform);
                lineZ.Transform(transform);

                // Each shaft is also kept per axis, so the labels can be anchored to the first,
                // middle or last arrow of each component.
                _displayProxy.AddShaft(lineX);
                _displayProxy.AddShaft(lineY);
                _displayProxy.AddShaft(lineZ);
                shaftsX.Add(lineX);
                shaftsY.Add(lineY);
                shaftsZ.Add(lineZ);

                // Bands join each sample to the one before it, so the first sample only stores its
                // shafts.
                if (i > 0)
                {
                    // When the component changes sign between two samples and neither value is
                    // near zero, the band is split at the zero crossing point on the curve into
                    // two triangles: one back to the previous shaft and one forward to the current
                    // shaft.
                    if (valueX * lastX < 0 && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(valueX, 0, 0.0001) && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(lastX, 0, 0.0001))
                    {
                        var splitPoint = curve.PointAt(xMaxNormalizedParam);
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(splitPoint, lastShaftX.To, lastShaftX.From).ToBrep());
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineX.From, lineX.To, splitPoint).ToBrep());
                    }
                    else if (lineX.Length != 0 || lastShaftX.Length != 0)
                    {
                        // Otherwise a four-corner band joins the two shafts. It is skipped only
                        // when both shafts have zero length.
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineX.From, lineX.To, lastShaftX.To, lastShaftX.From, 0.0001).ToBrep());
                    }

                    // Same split-or-band rule as for X, applied to the Y component.
                    if (valueY * lastY < 0 && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(valueY, 0, 0.0001) && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(lastY, 0, 0.0001))
                    {
                        var splitPoint = curve.PointAt(yMaxNormalizedParam);
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(splitPoint, lastShaftY.To, lastShaftY.From).ToBrep());
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineY.From, lineY.To, splitPoint).ToBrep());
                    }
                    else if (lineY.Length != 0 || lastShaftY.Length != 0)
                    {
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineY.From, lineY.To, lastShaftY.To, lastShaftY.From, 0.0001).ToBrep());
                    }

                    // Same split-or-band rule as for X, applied to the Z component.
                    if (valueZ * lastZ < 0 && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(valueZ, 0, 0.0001) && !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(lastZ, 0, 0.0001))
                    {
                        var splitPoint = curve.PointAt(zMaxNormalizedParam);
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(splitPoint, lastShaftZ.To, lastShaftZ.From).ToBrep());
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineZ.From, lineZ.To, splitPoint).ToBrep());
                    }
                    else if (lineZ.Length != 0 || lastShaftZ.Length != 0)
                    {
                        _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(lineZ.From, lineZ.To, lastShaftZ.To, lastShaftZ.From, 0.0001).ToBrep());
                    }
                }

                // Keeps this sample for the next sample's band.
                lastShaftX = lineX;
                lastShaftY = lineY;
                lastShaftZ = lineZ;

                lastX = valueX;
                lastY = valueY;
                lastZ = valueZ;
            }

            // The labels show the unmultiplied end values in kN. A uniform component gets one
            // label at the tail of the middle arrow. With 6 arrows that is index 3.
            if (Value.X1 == Value.X2)
            {
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.X1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsX[shaftsX.Count / 2].From));
            }
            else
            {
                // A varying component is labelled at the tails of the first and last arrows with
                // its start and end values.
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.X1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsX[0].From));
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.X2.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsX[shaftsX.Count - 1].From));
            }

            // Same labelling rule for Y.
            if (Value.Y1 == Value.Y2)
            {
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Y1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsY[shaftsY.Count / 2].From));
            }
            else
            {
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Y1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsY[0].From));
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Y2.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsY[shaftsY.Count - 1].From));
            }

            // Same labelling rule for Z.
            if (Value.Z1 == Value.Z2)
            {
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Z1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsZ[shaftsZ.Count / 2].From));
            }
            else
            {
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Z1.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsZ[0].From));
                _displayProxy.values.Add(new Tuple<string, Point3d>($"{Value.Z2.ToString(ConSteel.Constants.Values.NumericFormat)} kN", shaftsZ[shaftsZ.Count - 1].From));
            }
        }

        /// <summary>
        /// Linear interpolation of a value at targetParam. With parameters 0..10, values 2..4 and
        /// target 5, it returns 3.
        /// </summary>
        static double GetInterpolatedValue(double startParam, double endParam, double targetParam, double startValue, double endValue)
        {
            return startValue + (endValue - startValue) / (endParam - startParam) * (targetParam - startParam);
        }

        /// <summary>
        /// Inverse of GetInterpolatedValue: the parameter where the linear value reaches
        /// targetValue. Equal start and end values divide by zero.
        /// </summary>
        static double GetInterpolatedParam(double startParam, double endParam, double targetValue, double startValue, double endValue)
        {
            return (endParam - startParam) / (endValue - startValue) * (targetValue - startValue) + startParam;
        }

        public override string TypeName => Resources.Strings.Loads.LineLoad.LineLoadNick;

        public override string TypeDescription => Resources.Strings.Loads.LineLoad.LineLoadName;

        /// <summary>
        /// Reading this builds the proxy if needed, so the box covers every arrow endpoint at the
        /// current scaling factor.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

        /// <summary>
        /// Viewport clipping uses the arrow extents, so arrows reaching beyond the member are not
        /// clipped away.
        /// </summary>
        public override BoundingBox ClippingBox => Boundingbox;
    }
}
