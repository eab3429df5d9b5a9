/*
 * Wraps a ConSteel NodeLoad as Grasshopper goo and previews it in the Rhino viewport as force
 * arrows and moment arcs. Parameters pairs each editable NodeLoad property, found by reflection,
 * with a Grasshopper parameter that carries its localized name and description. The preview shapes
 * live in a NodeLoadDisplayProxy. The DisplayProxy property builds it lazily through
 * GetArrowShafts, and the Value setter discards it, so a new value is always redrawn from scratch.
 * GetArrowShafts builds every shape around the world origin in world axes, then maps it onto a
 * plane at the load point. The drawing methods and ClippingBox only read the proxy's lists and
 * bounding box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources.Strings;
using Strings = TeldaVel.Resources.Strings;
using TeldaVel.Util;
using Rhino.Geometry;
using ConSteel.Constants;

namespace TeldaVel.DataTypes
{
    public class NodeLoadType : BaseCSLoadType<NodeLoad>
    {
        #region static

        /// <summary>
        /// Acquires the properties of the goo as parameters.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            // Each call builds a fresh list of new parameter objects, fifteen in all, in the order
            // Name, LoadCase, StructuralObject, Point, LocalCoordinateSystem, X, Y, Z, Mx, My, Mz,
            // Multiplier, EccType, EccY, EccZ. Because each property name comes from nameof,
            // removing or renaming a NodeLoad property breaks the build rather than the reflection
            // lookup.
            List<ConSteelPropertyParameter> duplicatedParameters = new List<ConSteelPropertyParameter>();
            // prop is reused for every entry, so each Add must come after its own GetProperty;
            // otherwise a parameter would be paired with the previous property.
            var prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Name));
            var param = new Param_String()
            {
                Name = Strings.Loads.NodeLoad.Name_Name,
                NickName = Strings.Loads.NodeLoad.Name_NickName,
                Description = Strings.Loads.NodeLoad.Name_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.LoadCase));
            var param2 = new CSLoadCaseParam()
            {
                Name = Strings.Loads.NodeLoad.LoadCase_Name,
                NickName = Strings.Loads.NodeLoad.LoadCase_NickName,
                Description = Strings.Loads.NodeLoad.LoadCase_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param2));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.StructuralObject));
            var param3 = new CSStructuralObjectParam()
            {
                Name = Strings.Loads.NodeLoad.StructuralObject_Name,
                NickName = Strings.Loads.NodeLoad.StructuralObject_NickName,
                Description = Strings.Loads.NodeLoad.StructuralObject_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param3));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Point));
            var param4 = new CSPointParam()
            {
                Name = Strings.Loads.NodeLoad.Point_Name,
                NickName = Strings.Loads.NodeLoad.Point_NickName,
                Description = Strings.Loads.NodeLoad.Point_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param4));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.LocalCoordinateSystem));
            var param5 = new Param_Plane()
            {
                Name = Strings.Loads.NodeLoad.LocalCoordinateSystem_Name,
                NickName = Strings.Loads.NodeLoad.LocalCoordinateSystem_NickName,
                Description = Strings.Loads.NodeLoad.LocalCoordinateSystem_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param5));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.X));
            var param6 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.X_Name,
                NickName = Strings.Loads.NodeLoad.X_NickName,
                Description = Strings.Loads.NodeLoad.X_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param6));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Y));
            var param7 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.Y_Name,
                NickName = Strings.Loads.NodeLoad.Y_NickName,
                Description = Strings.Loads.NodeLoad.Y_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param7));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Z));
            var param8 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.Z_Name,
                NickName = Strings.Loads.NodeLoad.Z_NickName,
                Description = Strings.Loads.NodeLoad.Z_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param8));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Mx));
            var param9 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.Mx_Name,
                NickName = Strings.Loads.NodeLoad.Mx_NickName,
                Description = Strings.Loads.NodeLoad.Mx_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param9));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.My));
            var param10 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.My_Name,
                NickName = Strings.Loads.NodeLoad.My_NickName,
                Description = Strings.Loads.NodeLoad.My_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param10));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Mz));
            var param11 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.Mz_Name,
                NickName = Strings.Loads.NodeLoad.Mz_NickName,
                Description = Strings.Loads.NodeLoad.Mz_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param11));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.Multiplier));
            var param12 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.Multiplier_Name,
                NickName = Strings.Loads.NodeLoad.Multiplier_NickName,
                Description = Strings.Loads.NodeLoad.Multiplier_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param12));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccType));
            var param13 = new EnumParam<eEccType>(eEccType.Center)
            {
                Name = Strings.Loads.NodeLoad.EccType_Name,
                NickName = Strings.Loads.NodeLoad.EccType_NickName,
                Description = Strings.Loads.NodeLoad.EccType_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param13));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccY));
            var param14 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.EccY_Name,
                NickName = Strings.Loads.NodeLoad.EccY_NickName,
                Description = Strings.Loads.NodeLoad.EccY_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param14));
            prop = typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccZ));
            var param15 = new Param_Number()
            {
                Name = Strings.Loads.NodeLoad.EccZ_Name,
                NickName = Strings.Loads.NodeLoad.EccZ_NickName,
                Description = Strings.Loads.NodeLoad.EccZ_Description,
                Access = GH_ParamAccess.item
            };

            duplicatedParameters.Add(new ConSteelPropertyParameter(prop, param15));
            return duplicatedParameters;
        }

        #endregion

        /// <summary>
        /// Built on first read, so a goo that is never previewed or clipped never computes
        /// geometry. GetArrowShafts assigns the backing field itself.
        /// </summary>
        private NodeLoadDisplayProxy DisplayProxy
        {
            get
            {
                if (_displayProxy == null)
                {
                    GetArrowShafts();
                }

                return _displayProxy;
            }
        }
        /// <summary>
        /// Null means not built yet or stale. Only GetArrowShafts puts a proxy here.
        /// </summary>
        private NodeLoadDisplayProxy _displayProxy;

        public override NodeLoad Value
        {
            get => base.Value;
            set
            {
                // Clearing before storing the new value makes the next DisplayProxy read rebuild
                // from the new load instead of drawing the old shapes.
                _displayProxy = null;
                base.Value = value;
            }
        }

        public NodeLoadType()
        {
            // Goes through the overridden setter, which also leaves the proxy null.
            Value = null;
        }

        public NodeLoadType(NodeLoad value)
        {
            Value = value;
        }
        public NodeLoadType(NodeLoadType source)
        {
            Value = source.Value;
        }


        public override IGH_Goo Duplicate()
        {
            // The copy starts without a proxy and builds its own on first preview.
            return new NodeLoadType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Only a CSPointType target is handled here, by wrapping the load's Point; any other
            // type returns false. Value must be set at this point.
            if (typeof(Q) == typeof(CSPointType))
            {
                target = (Q)(object)new CSPointType(Value.Point);
                return true;
            }

            return false;
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // i walks the forces list in step with Shafts. GetArrowShafts adds X, Y and Z to both
            // lists in the same order, and a zero component still gets a zero-length shaft, so
            // forces[i] always belongs to the current shaft.
            int i = 0;
            foreach (var line in DisplayProxy.Shafts)
            {
                // Zero components are skipped, so no arrow or "0 kN" label appears for them.
                if (DisplayProxy.forces[i] != 0)
                {
                    // A screen size of 0 with relative size 0.3 sizes the arrowhead as a fraction
                    // of the shaft length. The label sits at the shaft's tail (From), away from
                    // the load point at To.
                    args.Pipeline.DrawArrow(line, color, 0, 0.3);
                    args.Pipeline.Draw2dText(DisplayProxy.forces[i].ToString(Values.NumericFormat) + " kN", color,
                        line.From,
                        true, 16);
                }

                i++;
            }

            i = 0;
            // Arcs and bendingMoments pair up the same way, in the order Mx, My, Mz.
            foreach (var arc in DisplayProxy.Arcs)
            {
                if (DisplayProxy.bendingMoments[i] != 0)
                {
                    args.Pipeline.DrawArc(arc, color);
                    // A short arrow from the arc's start, pointing against the start tangent,
                    // marks the turning direction. Its length, 100 * ScalingFactor, equals the arc
                    // radius as long as the factor has not changed since the proxy was built.
                    args.Pipeline.DrawArrow(
                        new Line(arc.StartPoint, -arc.TangentAt(0), 100 * LoadDisplayProxy.ScalingFactor), color, 0,
                        1d);
                    args.Pipeline.Draw2dText(DisplayProxy.bendingMoments[i].ToString(Values.NumericFormat) + " kNm",
                        color, arc.EndPoint, true, 16);
                }

                i++;
            }
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }

        /// <summary>
        /// Rebuilds the proxy from Value, whose Point and LocalCoordinateSystem must be set. The
        /// current global scaling factor is handed to the proxy, and every length below is taken
        /// from the proxy's GlobalScalingFactorUsed.
        /// </summary>
        public void GetArrowShafts()
        {
            _displayProxy = new NodeLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

            Point3d location = Value.Point.Value.Point3dToPoint3d();
            // The load plane starts at the load point, with the axes of the load's local
            // coordinate system.
            Plane loadPlane = new Plane(location, Value.LocalCoordinateSystem.Value.X.Vector3dToVector3d(),
                Value.LocalCoordinateSystem.Value.Y.Vector3dToVector3d());
            // Only a Beam target moves or turns the plane; for any other object the load is drawn
            // at the point itself.
            if (Value.StructuralObject is Beam beam)
            {
                BeamType beamType = new BeamType(beam);
                if (beamType.GetRotatedSectionPlaneAtPoint(out Plane sectionPlane, location))
                {
                    SectionType sType = new SectionType(beam.Section);
                    // The offset along the section's X axis adds the corner translation for
                    // EccType, the load's EccY and the beam's Eccentricity_Y. The offset along the
                    // Y axis does the same with the Z values. Example: a corner translation of 50,
                    // EccY 20 and Eccentricity_Y 0 move the plane 70 along sectionPlane.XAxis.
                    sType.TranslationBySectionCorner(Value.EccType, out double translationToNormalDir,
                        out double translationToYDir);
                    translationToNormalDir +=
                        Value.EccY + beam.Eccentricity_Y;
                    translationToYDir += Value.EccZ + beam.Eccentricity_Z;
                    // Plane is a struct held in a local, so Translate changes loadPlane in place.
                    loadPlane.Translate(sectionPlane.XAxis * translationToNormalDir);
                    loadPlane.Translate(sectionPlane.YAxis * translationToYDir);
                }

                // For local directions, the plane turns by the beam's Direction_Rad about its own
                // X axis, around its possibly offset origin. This runs even when no section plane
                // was found.
                if (Value.DirectionType == eDirectionType.Local)
                {
                    loadPlane.Transform(Transform.Rotation(beam.Direction_Rad, loadPlane.XAxis,
                        loadPlane.Origin));
                }
            }

            // The shapes below are made around the world origin in world axes. This transform
            // carries the origin to the load plane's origin and world X, Y, Z onto the plane's
            // axes, so each shape needs just this one transform at the end.
            Transform transform = Transform.PlaneToPlane(Plane.WorldXY, loadPlane);

            // Each force shaft ends at the origin and starts on the negative side for a positive
            // scaled force, so the arrowhead at To points along the force into the load point.
            // Example: X = 2, Multiplier = 1.5 and factor 1 start the shaft at (-30, 0, 0), making
            // it 30 long.
            Line calculateX = new Line(
                new Point3d(-Value.X * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0),
                Point3d.Origin);
            Line calculateY = new Line(
                new Point3d(0, -Value.Y * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0),
                Point3d.Origin);
            Line calculateZ = new Line(
                new Point3d(0, 0, -Value.Z * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10),
                Point3d.Origin);
            // Each moment arc has a radius of 100 times the factor and sweeps 1.5π (270°). The
            // sign of the scaled moment picks the sign of the angle, and zero takes the negative
            // one. The WorldYZ arc circles the X axis, ZX the Y axis and XY the Z axis.
            Arc mxLine = new Arc(Plane.WorldYZ, 100 * _displayProxy.GlobalScalingFactorUsed,
                (Value.Mx * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            Arc myLine = new Arc(Plane.WorldZX, 100 * _displayProxy.GlobalScalingFactorUsed,
                (Value.My * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            Arc mzLine = new Arc(Plane.WorldXY, 100 * _displayProxy.GlobalScalingFactorUsed,
                (Value.Mz * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            // Each arc slides along its own axis to the middle of its force shaft. Example: the
            // 30-long X shaft from (-30, 0, 0) with X ≥ 0 moves its arc by -15. A zero force
            // leaves the arc at the origin.
            mxLine.Transform(Transform.Translation(new Vector3d(calculateX.Length / (Value.X >= 0 ? -2 : 2), 0, 0)));
            myLine.Transform(Transform.Translation(new Vector3d(0, calculateY.Length / (Value.Y >= 0 ? -2 : 2), 0)));
            mzLine.Transform(Transform.Translation(new Vector3d(0, 0, calculateZ.Length / (Value.Z >= 0 ? -2 : 2))));

            // Each moment is pushed right after its arc so that index i in the drawing loop stays
            // aligned. AddArc also grows the bounding box.
            mxLine.Transform(transform);
            _displayProxy.AddArc(mxLine);
            _displayProxy.bendingMoments.Add(Value.Mx * Value.Multiplier);
            myLine.Transform(transform);
            _displayProxy.AddArc(myLine);
            _displayProxy.bendingMoments.Add(Value.My * Value.Multiplier);
            mzLine.Transform(transform);
            _displayProxy.AddArc(mzLine);
            _displayProxy.bendingMoments.Add(Value.Mz * Value.Multiplier);

            calculateX.Transform(transform);
            calculateY.Transform(transform);
            calculateZ.Transform(transform);
            _displayProxy.AddShaft(calculateX);
            _displayProxy.AddShaft(calculateY);
            _displayProxy.AddShaft(calculateZ);

            // Forces are stored already multiplied, so the labels show the scaled values.
            _displayProxy.forces.Add(Value.X * Value.Multiplier);
            _displayProxy.forces.Add(Value.Y * Value.Multiplier);
            _displayProxy.forces.Add(Value.Z * Value.Multiplier);
        }

        /// <summary>
        /// Goo Type Name
        /// </summary>
        public override string TypeName => Strings.Loads.NodeLoad.NodeLoadNick;

        /// <summary>
        /// Goo Type Description
        /// </summary>
        public override string TypeDescription => Strings.Loads.NodeLoad.NodeLoadName;

        /// <summary>
        /// Reading this builds the proxy if needed, so ClippingBox also triggers the geometry.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;
        public override BoundingBox ClippingBox => Boundingbox;

        /// <summary>
        /// Holds the preview shapes and their values in parallel lists, and keeps BoundingBox as
        /// the union of every added shape. PrescribedDisplacementType reuses it for displacements
        /// and rotations.
        /// </summary>
        public class NodeLoadDisplayProxy : LoadDisplayProxy
        {
            private readonly List<Line> shafts = new List<Line>();
            private readonly List<Line> momentShafts = new List<Line>();
            private readonly List<Arc> arcs = new List<Arc>();
            public IEnumerable<Line> Shafts => shafts;
            public IReadOnlyList<Line> MomentShafts => momentShafts;
            public IReadOnlyList<Arc> Arcs => arcs;

            public readonly List<double> forces = new List<double>();
            public readonly List<double> bendingMoments = new List<double>();
            /// <summary>
            /// This is a public field rather than a property, so the Union calls below change the
            /// stored struct; through a property getter they would change only a copy. It starts
            /// empty.
            /// </summary>
            public BoundingBox BoundingBox = Rhino.Geometry.BoundingBox.Empty;

            public NodeLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed)
            {
            }

            public void AddShaft(Line shaft)
            {
                shafts.Add(shaft);
                // Both end points are added; a zero-length shaft adds just the load point.
                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }

            public void AddMomentShaft(Line shaft)
            {
                momentShafts.Add(shaft);
                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }

            public void AddArc(Arc arc)
            {
                arcs.Add(arc);
                // The arc's own box is used, not only its end points, so the bulge of the 270°
                // sweep is enclosed.
                BoundingBox.Union(arc.BoundingBox());
            }
        }
    }
}
