/*
 * Wraps a ConSteel arc so it can travel through Grasshopper as goo: it can be cast to edge, Rhino
 * arc and curve types, drawn in the viewport, bounded and serialized. The wrapped Arc is held in
 * Value, and every member reads it, so most of them assume Value is set. The Rhino-arc conversion
 * in CastToDerived is the core path: the wire preview and the GH_Curve cast both obtain their
 * geometry by casting to GH_Arc first. Meshes are never drawn, so the arc appears only as wires.
 */
namespace TeldaVel.DataTypes
{
    using ConSteel.ModelObjects.Geometry;
    using ConSteel.ModelObjects.General;
    using ConSteel.Serialization;
    using TeldaVel.DataTypes.General;
    using TeldaVel.Parameters;
    using TeldaVel.Resources.Strings;
    using Strings = TeldaVel.Resources.Strings;
    using TeldaVel.Util;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using Rhino.Geometry;
    using System;
    using System.Collections.Generic;
    using Arc = ConSteel.ModelObjects.Geometry.Arc;

    public class CSArcType : BaseCSLayeredType<Arc>, ICSEdgeType, IGH_PreviewData
    {
        /// <summary>
        /// Builds a new list on every read that binds four Arc properties to Grasshopper
        /// parameters. StartPoint, EndPoint and OrigoPoint map to point parameters, and Clockwise
        /// maps to a boolean. All four use item access, so each one carries a single value, and
        /// their names and descriptions come from the string resources.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<ConSteelPropertyParameter> lParams = new List<ConSteelPropertyParameter>();
                lParams.Add(new ConSteelPropertyParameter(typeof(Arc).GetProperty("StartPoint"),
                    new CSPointParam()
                    {
                        Name = Strings.Geometry.Arc.StartPoint_Name,
                        NickName = Strings.Geometry.Arc.StartPoint_NickName,
                        Description = Strings.Geometry.Arc.StartPoint_Description,
                        Access = GH_ParamAccess.item
                    }));
                lParams.Add(new ConSteelPropertyParameter(typeof(Arc).GetProperty("EndPoint"),
                    new CSPointParam()
                    {
                        Name = Strings.Geometry.Arc.EndPoint_Name,
                        NickName = Strings.Geometry.Arc.EndPoint_NickName,
                        Description = Strings.Geometry.Arc.EndPoint_Description,
                        Access = GH_ParamAccess.item
                    }));
                lParams.Add(new ConSteelPropertyParameter(typeof(Arc).GetProperty("OrigoPoint"),
                    new CSPointParam()
                    {
                        Name = Strings.Geometry.Arc.OrigoPoint_Name,
                        NickName = Strings.Geometry.Arc.OrigoPoint_NickName,
                        Description = Strings.Geometry.Arc.OrigoPoint_Description,
                        Access = GH_ParamAccess.item
                    }));
                lParams.Add(new ConSteelPropertyParameter(typeof(Arc).GetProperty("Clockwise"),
                    new Grasshopper.Kernel.Parameters.Param_Boolean()
                    {
                        Name = Strings.Geometry.Arc.Clockwise_Name,
                        NickName = Strings.Geometry.Arc.Clockwise_NickName,
                        Description = Strings.Geometry.Arc.Clockwise_Description,
                        Access = GH_ParamAccess.item
                    }));

                return lParams;
            }
        }

        #region ICSEdge Members
        /// <summary>
        /// Explicit interface implementation that exposes the wrapped Arc as an IEdge, so
        /// edge-generic code can read it without knowing the concrete type.
        /// </summary>
        IEdge ICSEdgeType.Value
        {
            get
            {
                return this.Value;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Leaves Value null, so any member that dereferences Value will throw until an arc is
        /// assigned.
        /// </summary>
        public CSArcType()
        {
            this.Value = null;
        }
        public CSArcType(Arc cSArc)
        {
            this.Value = cSArc;
        }
        /// <summary>
        /// Copies the reference only, so the new wrapper and the source share the same Arc
        /// instance.
        /// </summary>
        public CSArcType(CSArcType source)
        {
            this.Value = source.Value;
        }

        #endregion
        #region Casting methods

        /// <summary>
        /// Produces a new wrapper around the same Arc object rather than a deep copy of the
        /// geometry.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new CSArcType(this);
        }

        /// <summary>
        /// Supports four target types: CSArcType returns this instance, CSEdgeType wraps the same
        /// Arc, GH_Arc converts the geometry, and GH_Curve goes through GH_Arc. Any other target
        /// returns false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSArcType))
            {
                target = (Q)(object)this;
                return true;
            }
            if (typeof(Q) == typeof(CSEdgeType))
            {
                target = (Q)(object)new CSEdgeType(this.Value);
                return true;
            }
            else if (typeof(Q) == typeof(GH_Arc))
            {
                Rhino.Geometry.Arc lArc;
                var lPlaneMod = Adapter.PlaneToPlane(Value.Plane);
                var tes = Adapter.PlaneToPlane(Value.Plane);
                // True when the end angle is smaller than the start angle, which selects one of
                // the inner branches below.
                var aasd = Value.EndAngleRad < Value.StartAngleRad ? true : false;
                // A full circle ignores the start angle and becomes a 2π arc on the converted
                // plane.
                if (Value.IsCircle)
                {
                    lArc = new Rhino.Geometry.Arc(Adapter.PlaneToPlane(this.Value.Plane), this.Value.Radius, Math.PI * 2);
                }
                else
                {
                    // The four non-circle branches follow the same pattern. They clone the
                    // converted plane, rotate the clone about its own Z axis at its origin by
                    // StartAngleRad, and build a Rhino arc of the stored radius on it. The
                    // clockwise branches negate AngleRadian for the sweep. For example, with
                    // StartAngleRad = π/2 and AngleRadian = π/4, the clone's X axis turns onto the
                    // original Y axis, and the sweep is -π/4 when clockwise or π/4 otherwise.
                    if (Value.Clockwise)
                    {
                        if (aasd)
                        {
                            // Clones the plane so that the rotation does not alter lPlaneMod.
                            var lPlaneOriginalClone = lPlaneMod.Clone();
                            var ttt = Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin);

                            lPlaneOriginalClone.Transform(Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin));
                            ConSteel.MathObjects.Transform lTransform = ConSteel.MathObjects.Transform.CreateRotationTransform(Value.Plane.Z, Value.Plane.Z.Z > 0 ? Value.StartAngleRad : -Value.StartAngleRad);
                            var lNewPlane = Value.Plane * lTransform;
                            var tes2 = Adapter.PlaneToPlane(new ConSteel.MathObjects.Plane(lNewPlane.O, lNewPlane.X, lNewPlane.Y));


                            var ang = -Value.AngleRadian;

                            lArc = new Rhino.Geometry.Arc(lPlaneOriginalClone, this.Value.Radius, ang);
                        }
                        else
                        {
                            var lPlaneOriginalClone = lPlaneMod.Clone();
                            var ttt = Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin);

                            lPlaneOriginalClone.Transform(Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin));

                            ConSteel.MathObjects.Transform lTransform = ConSteel.MathObjects.Transform.CreateRotationTransform(Value.Plane.Z, Value.Plane.Z.Z > 0 ? Value.StartAngleRad : -Value.StartAngleRad);
                            var lNewPlane = Value.Plane * lTransform;
                            var tes2 = Adapter.PlaneToPlane(new ConSteel.MathObjects.Plane(lNewPlane.O, lNewPlane.X, lNewPlane.Y));


                            var ang = -Value.AngleRadian;

                            lArc = new Rhino.Geometry.Arc(lPlaneOriginalClone, this.Value.Radius, ang);
                        }

                    }
                    else
                    {
                        if (aasd)
                        {
                            var lPlaneOriginalClone = lPlaneMod.Clone();
                            var ttt = Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin);

                            lPlaneOriginalClone.Transform(Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin));

                            ConSteel.MathObjects.Transform lTransform = ConSteel.MathObjects.Transform.CreateRotationTransform(Value.Plane.Z, Value.StartAngleRad);
                            var lNewPlane = Value.Plane * lTransform;
                            var tes2 = Adapter.PlaneToPlane(new ConSteel.MathObjects.Plane(lNewPlane.O, lNewPlane.X, lNewPlane.Y));


                            var ang = Value.AngleRadian;
                            lArc = new Rhino.Geometry.Arc(lPlaneOriginalClone, this.Value.Radius, ang);
                        }
                        else
                        {
                            var lPlaneOriginalClone = lPlaneMod.Clone();
                            var ttt = Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin);

                            lPlaneOriginalClone.Transform(Rhino.Geometry.Transform.Rotation(Value.StartAngleRad, lPlaneOriginalClone.ZAxis, lPlaneOriginalClone.Origin));
                            ConSteel.MathObjects.Transform lTransform = ConSteel.MathObjects.Transform.CreateRotationTransform(Value.Plane.Z, Value.Plane.Z.Z > 0 ? Value.StartAngleRad : -Value.StartAngleRad);
                            var lNewPlane = Value.Plane * lTransform;
                            var tes2 = Adapter.PlaneToPlane(new ConSteel.MathObjects.Plane(lNewPlane.O, lNewPlane.X, lNewPlane.Y));

                            var ang = Value.AngleRadian;

                            lArc = new Rhino.Geometry.Arc(lPlaneOriginalClone, this.Value.Radius, ang);
                        }

                    }

                }
                // Boxing through object is needed because a generic Q cannot be cast directly from
                // GH_Arc.
                object lEdgeTarget = new GH_Arc(lArc);
                target = (Q)lEdgeTarget;
                return true;
            }
            else if (typeof(Q) == typeof(Grasshopper.Kernel.Types.GH_Curve))
            {
                // Reuses the GH_Arc conversion above, then lets GH_Curve convert that arc, so the
                // curve has the same start, sweep and direction rules.
                GH_Arc lArc = new GH_Arc();
                this.CastTo<GH_Arc>(ref lArc);
                GH_Curve lCurve = new GH_Curve();
                lCurve.CastFrom(lArc);
                target = (Q)(object)lCurve;
                return true;
            }
            return false;
        }


        #endregion
        #region Manipulation & properties

        public override string TypeName
        {
            get { return Strings.Geometry.Arc.Arc_Nick; }
        }

        public override string TypeDescription
        {
            get { return Strings.Geometry.Arc.Arc_Name; }
        }

        /// <summary>
        /// Builds the box from four points at 1.5 times the radius from the centre, along the local
        /// ±X and ±Y axes, and then inflates it by 1 in every direction. For example, with radius 2
        /// and local axes aligned to world XY, the points lie 3 units out, and the box spans -4 to
        /// 4 in X and Y and -1 to 1 in Z around the centre. The box covers the whole circle,
        /// whatever the arc's sweep.
        /// </summary>
        public override Rhino.Geometry.BoundingBox Boundingbox
        {
            get
            {
                var orginPoint = Value.OrigoNode.Value;
                Rhino.Geometry.Point3d[] ps = new Rhino.Geometry.Point3d[]
                {
                    Adapter.Point3dToPoint3d(orginPoint + Value.LocalCoordinateSystem.Value.X * Value.Radius* 1.5),
                    Adapter.Point3dToPoint3d(orginPoint + Value.LocalCoordinateSystem.Value.X * -1 *Value.Radius* 1.5),
                    Adapter.Point3dToPoint3d(orginPoint + Value.LocalCoordinateSystem.Value.Y * Value.Radius* 1.5),
                    Adapter.Point3dToPoint3d(orginPoint + Value.LocalCoordinateSystem.Value.Y * -1 *Value.Radius* 1.5),
                };

                var lBbox = new BoundingBox(ps);
                lBbox.Inflate(1);

                return lBbox;
            }
        }

        /// <summary>
        /// Returns null when the arc's layer is not a Layer instance.
        /// </summary>
        public Layer Layer
        {
            get
            {
                return Value.Layer as Layer;
            }
        }

        #endregion
        #region Overridden methods

        /// <summary>
        /// Delegates to the arc's own text, so a wrapper with a null Value throws here.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }

        #endregion

        #region IGH_PreviewData
        /// <summary>
        /// Draws the arc as a wire in the preview colour, using the same GH_Arc conversion as
        /// casting, so the preview matches the converted geometry.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {


            var center = this.Value.OrigoNode.Value;

            GH_Arc lArc = new GH_Arc();
            this.CastTo<GH_Arc>(ref lArc);
            args.Pipeline.DrawArc(lArc.Value, args.Color);
            this.Value.GetMiddlePointOnArc();
        }
        /// <summary>
        /// Left empty, because an arc has no surface to shade.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {

        }

        #endregion


        /// <summary>
        /// Hands the wrapped Arc itself to the serializer, not the wrapper.
        /// </summary>
        public void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this.Value);
        }
    }
}
