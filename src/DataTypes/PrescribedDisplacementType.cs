/*
 * Wraps a ConSteel PrescribedDisplacement as Grasshopper goo and previews it like a node load:
 * three translation arrows labeled in mm and three rotation arcs labeled in degrees. It borrows
 * NodeLoadType.NodeLoadDisplayProxy, storing displacements in its forces list and rotations in its
 * bendingMoments list. GetArrowShafts builds the proxy lazily on the first read of DisplayProxy or
 * ClippingBox, and the proxy is dropped whenever Value is set. No multiplier scales the values, so
 * arrow lengths and labels use the raw X, Y, Z, XX, YY and ZZ.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Transform = Rhino.Geometry.Transform;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using Rhino;
using ConSteel.Constants;
using Rhino.Display;
using Point = Rhino.Geometry.Point;
using Curve = Rhino.Geometry.Curve;
using Plane = Rhino.Geometry.Plane;
using Rhino.Geometry.Collections;
using TeldaVel.Util;

namespace TeldaVel.DataTypes
{
    public class PrescribedDisplacementType : BaseCSLoadType<PrescribedDisplacement>
    {
        /// <summary>
        /// Every read of this property makes a new list of new parameter objects. It pairs ten
        /// PrescribedDisplacement properties, found by reflection, with Grasshopper parameters
        /// named from the localized strings, in the order Name, LoadCase, StructuralMember,
        /// LocalCoordinateSystem, X, Y, Z, XX, YY, ZZ.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters => new List<ConSteelPropertyParameter>
        {

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.Name)), new Param_String
                {
                    Name = Strings.Loads.PrescribedDisplacement.Name_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.Name_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.Name_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.LoadCase)), new CSLoadCaseParam
                {
                    Name = Strings.Loads.PrescribedDisplacement.LoadCase_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.LoadCase_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.LoadCase_Description,
                    Access = GH_ParamAccess.item,

                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.StructuralMember)), new CSStructuralObjectParam
                {
                    Name = Strings.Loads.PrescribedDisplacement.StructuralMember_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.StructuralMember_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.StructuralMember_Description,
                    Access = GH_ParamAccess.item,
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.LocalCoordinateSystem)), new Param_Plane
                {
                    Name = Strings.Loads.PrescribedDisplacement.CoordinateSys_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.CoordinateSys_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.CoordinateSys_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.X)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.X_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.X_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.X_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.Y)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.Y_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.Y_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.Y_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.Z)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.Z_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.Z_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.Z_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.XX)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.XX_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.XX_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.XX_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.YY)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.YY_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.YY_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.YY_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(ConSteel.ModelObjects.Load.PrescribedDisplacement.ZZ)), new Param_Number
                {
                    Name = Strings.Loads.PrescribedDisplacement.ZZ_Name,
                    NickName = Strings.Loads.PrescribedDisplacement.ZZ_NickName,
                    Description = Strings.Loads.PrescribedDisplacement.ZZ_Description,
                    Access = GH_ParamAccess.item
                }),
        };
        /// <summary>
        /// Null until built and again after every Value change; only GetArrowShafts assigns a
        /// proxy.
        /// </summary>
        private NodeLoadType.NodeLoadDisplayProxy _displayProxy;
        private NodeLoadType.NodeLoadDisplayProxy DisplayProxy
        {
            get
            {
                // The first read builds the shapes; later reads reuse them until Value changes.
                if (_displayProxy == null)
                    GetArrowShafts();
                return _displayProxy;
            }
        }

        public override PrescribedDisplacement Value
        {
            get => base.Value;
            set
            {
                // Clearing before storing means the next read rebuilds from the new displacement,
                // not the old one.
                _displayProxy = null;
                base.Value = value;
            }
        }

        /// <summary>
        /// Each constructor goes through the Value setter, so every new instance starts without a
        /// proxy.
        /// </summary>
        public PrescribedDisplacementType() => Value = null;
        public PrescribedDisplacementType(PrescribedDisplacement value) => Value = value;
        public PrescribedDisplacementType(PrescribedDisplacementType source) => Value = source.Value;
        /// <summary>
        /// The duplicate builds its own proxy on first preview.
        /// </summary>
        public override IGH_Goo Duplicate() => new PrescribedDisplacementType(this);

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Casts only to CSPointType, by wrapping the displacement's Point; other targets
            // return false.
            if (typeof(Q) == typeof(CSPointType))
            {
                target = (Q)(object)new CSPointType(Value.Point);
                return true;
            }

            return false;
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // i indexes forces alongside Shafts. GetArrowShafts adds X, Y and Z to both in the
            // same order, and zero values still get a shaft, so the indices stay matched.
            int i = 0;
            foreach (Line shaft in DisplayProxy.Shafts)
            {
                if (DisplayProxy.forces[i] != 0)
                {
                    args.Pipeline.DrawArrow(shaft, color, 0, 0.3);
                    // The value is shown with " mm" appended, at the shaft's tail.
                    args.Pipeline.Draw2dText(DisplayProxy.forces[i].ToString(Values.NumericFormat) + " mm", color, shaft.From, true, 16);
                }
                ++i;
            }

            i = 0;

            foreach (Arc arc in DisplayProxy.Arcs)
            {
                // Rotations pair with Arcs in the order XX, YY, ZZ. A zero rotation is skipped,
                // and the others get a " deg" label at the arc's end.
                if (DisplayProxy.bendingMoments[i] != 0)
                {
                    args.Pipeline.DrawArc(arc, color);
                    // The arrowhead line starts at the arc's start and points against its start
                    // tangent. It is 100 * ScalingFactor long, which equals the arc radius while
                    // the factor is unchanged.
                    args.Pipeline.DrawArrow(new Line(arc.StartPoint, -arc.TangentAt(0), 100 * LoadDisplayProxy.ScalingFactor), color, 0, 1);
                    args.Pipeline.Draw2dText(DisplayProxy.bendingMoments[i].ToString(Values.NumericFormat) + " deg", color, arc.EndPoint, true, 16);
                }
                    
                ++i;
            }

        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
            //nothbing to draw
        }

        #region ArrowShaft

        /// <summary>
        /// Builds the proxy from Value, whose Point and LocalCoordinateSystem must be set. The
        /// shapes are made around the world origin, then mapped onto a plane at the point with the
        /// local axes.
        /// </summary>
        public void GetArrowShafts()
        {
            _displayProxy = new NodeLoadType.NodeLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);
            Point3d p = Value.Point.Value.Point3dToPoint3d();
            Point3d p3 = p;

            // The plane's X and Y axes come from the displacement's local coordinate system, so
            // all arrows and arcs follow it.
            Plane globalPlane = new Plane(p3, Value.LocalCoordinateSystem.Value.X.Vector3dToVector3d(), Value.LocalCoordinateSystem.Value.Y.Vector3dToVector3d());

            Beam b = Value.StructuralMember as Beam;
            if (b != null)
            {
                BeamType bt = new BeamType(b);
                Plane separatePlane;
                if (bt.GetRotatedSectionPlaneAtPoint(out separatePlane, p))
                {
                    SectionType st = new SectionType(b.Section);
                    double y = 0;
                    double z = 0;
                    globalPlane.Translate(separatePlane.XAxis * y);
                    globalPlane.Translate(separatePlane.YAxis * z);
                }
            }

            // Maps the world origin and axes onto globalPlane, so every shape below needs only
            // this single transform.
            Transform trans2 = Transform.PlaneToPlane(Plane.WorldXY, globalPlane);


            // Shafts end at the origin and start on the negative side for positive values, so the
            // head points along the displacement into the point. Example: X = 4 with factor 1
            // starts the shaft at (-40, 0, 0), making it 40 long.
            Line xShaft = new Line(new Point3d(-Value.X * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);
            Line yShaft = new Line(new Point3d(0, -Value.Y * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);
            Line zShaft = new Line(new Point3d(0, 0, -Value.Z * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);

            // 3π / -2 and 3π / 2 are ±1.5π, a 270° sweep with a radius of 100 times the factor. A
            // rotation of zero or more takes the negative angle; for example, XX = 0.5 gives
            // -1.5π.
            Arc altArc = new Arc(Plane.WorldYZ, 100 * _displayProxy.GlobalScalingFactorUsed, 3 * Math.PI / (Value.XX >= 0 ? -2 : 2));
            Arc beltArc = new Arc(Plane.WorldZX, 100 * _displayProxy.GlobalScalingFactorUsed, 3 * Math.PI / (Value.YY >= 0 ? -2 : 2));
            Arc bendArc = new Arc(Plane.WorldXY, 100 * _displayProxy.GlobalScalingFactorUsed, 3 * Math.PI / (Value.ZZ >= 0 ? -2 : 2));

            // Each arc slides along its axis to the middle of its shaft. Example: the 40-long
            // shaft above with X ≥ 0 moves its arc by -20. A zero shaft leaves the arc at the
            // origin.
            altArc.Transform(Transform.Translation(new Vector3d(xShaft.Length / (Value.X >= 0 ? -2 : 2), 0, 0)));
            beltArc.Transform(Transform.Translation(new Vector3d(0, yShaft.Length / (Value.Y >= 0 ? -2 : 2), 0)));
            bendArc.Transform(Transform.Translation(new Vector3d(0, 0, zShaft.Length / (Value.Z >= 0 ? -2 : 2))));

            // Arcs and their rotations are added in step so the drawing loop's index stays
            // aligned. AddArc also grows the bounding box.
            altArc.Transform(trans2);
            _displayProxy.AddArc(altArc);
            _displayProxy.bendingMoments.Add(Value.XX);
            beltArc.Transform(trans2);
            _displayProxy.AddArc(beltArc);
            _displayProxy.bendingMoments.Add(Value.YY);
            bendArc.Transform(trans2);
            _displayProxy.AddArc(bendArc);
            _displayProxy.bendingMoments.Add(Value.ZZ);

            xShaft.Transform(trans2);
            yShaft.Transform(trans2);
            zShaft.Transform(trans2);

            _displayProxy.AddShaft(xShaft);
            _displayProxy.AddShaft(yShaft);
            _displayProxy.AddShaft(zShaft);


            // The raw values go in unscaled, so the labels show the displacement as given.
            _displayProxy.forces.Add(Value.X);
            _displayProxy.forces.Add(Value.Y);
            _displayProxy.forces.Add(Value.Z);
        }
        #endregion

        public override string TypeName => Strings.Loads.PrescribedDisplacement.PrescribedDisplacementNick;

        public override string TypeDescription => Strings.Loads.PrescribedDisplacement.PrescribedDisplacementName;

        /// <summary>
        /// Reading the box builds the proxy if needed; ClippingBox goes through this property.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

        public override BoundingBox ClippingBox => Boundingbox;
    }
}
