/*
 * Wraps a Pretension model object as Grasshopper goo and previews its force on the beam it belongs
 * to. A static table maps the name, load case, beam and force to Grasshopper parameters. Drawing
 * finds the beam edge at parameter 0.5 and the beam's local axes there, then draws two opposing
 * arrows along local X toward that point with a force label. No conversions to other goo types are
 * offered, and the clipping box comes from the beam edge.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using TeldaVel.Util;
using ConSteel.Constants;
using Rhino.Display;
using Point = Rhino.Geometry.Point;
using Curve = Rhino.Geometry.Curve;
using Line = Rhino.Geometry.Line;
using Plane = ConSteel.MathObjects.Plane;

namespace TeldaVel.DataTypes
{
    public class PretensionType : BaseCSLoadType<Pretension>
    {
        /// <summary>
        /// Expression-bodied, so each read builds a new list pairing a Pretension property, found
        /// by reflection, with the Grasshopper parameter that carries it.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters => new List<ConSteelPropertyParameter>
        {

                new ConSteelPropertyParameter(typeof(Pretension).GetProperty(nameof(ConSteel.ModelObjects.Load.Pretension.Name)), new Param_String
                {
                    Name = Strings.Loads.Pretension.Name_Name,
                    NickName = Strings.Loads.Pretension.Name_NickName,
                    Description = Strings.Loads.Pretension.Name_Description,
                    Access = GH_ParamAccess.item
                }),

                new ConSteelPropertyParameter(typeof(Pretension).GetProperty(nameof(ConSteel.ModelObjects.Load.Pretension.LoadCase)), new CSLoadCaseParam
                {
                    Name = Strings.Loads.Pretension.LoadCase_Name,
                    NickName = Strings.Loads.Pretension.LoadCase_NickName,
                    Description = Strings.Loads.Pretension.LoadCase_Description,
                    Access = GH_ParamAccess.item,
                }),

                new ConSteelPropertyParameter(typeof(Pretension).GetProperty(nameof(ConSteel.ModelObjects.Load.Pretension.Beam)), new CSBeamParam
                {
                    Name = Strings.Loads.Pretension.Beam_Name,
                    NickName = Strings.Loads.Pretension.Beam_NickName,
                    Description = Strings.Loads.Pretension.Beam_Description,
                    Access = GH_ParamAccess.item,
                }),

                new ConSteelPropertyParameter(typeof(Pretension).GetProperty(nameof(ConSteel.ModelObjects.Load.Pretension.Force)), new Param_Number
                {
                    Name = Strings.Loads.Pretension.Force_Name,
                    NickName = Strings.Loads.Pretension.Force_NickName,
                    Description = Strings.Loads.Pretension.Force_Description,
                    Access = GH_ParamAccess.item
                })
        };


        public PretensionType() => Value = null;
        public PretensionType(Pretension value) => Value = value;
        public PretensionType(PretensionType source) => Value = source.Value;
        public override IGH_Goo Duplicate() => new PretensionType(this);


        protected override bool CastToDerived<Q>(ref Q target)
        {
            // No cast targets are supported, so every conversion attempt from this goo fails.
            return false;
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            Point3D middlePoint = Point3D.GlobalOrigo;
            // Nothing is drawn if the load, its beam or its edge is missing or the edge cannot be
            // evaluated at parameter 0.5.
            if (Value?.Beam?.Edge != null && Value.Beam.Edge.EvaluateEdgeAtParameter(ref middlePoint, 0.5))
            {
                var coordSys = Plane.GlobalXY;
                // The beam's local coordinate system at that point supplies the X direction for
                // the arrows and the Z direction for the label offset.
                if (Value?.Beam != null && Value.Beam.GetLocalCoordinateSystemAtPoint(ref coordSys, middlePoint))
                {
                    // Both arrows end at the evaluated point and start on opposite sides along
                    // local X, so they always point inward; a negative force only swaps which tail
                    // is which. Example: Force 5 with factor 1 puts the tails 50 units either side
                    // of the point.
                    Line l = new Line((middlePoint-coordSys.X*Value.Force*LoadDisplayProxy.ScalingFactor*10).Point3dToPoint3d(), middlePoint.Point3dToPoint3d());
                    Line l2 = new Line((middlePoint + coordSys.X * Value.Force * LoadDisplayProxy.ScalingFactor * 10).Point3dToPoint3d(), middlePoint.Point3dToPoint3d());
                    args.Pipeline.DrawArrow(l, color, 0, 0.3);
                    args.Pipeline.DrawArrow(l2, color, 0, 0.3);
                    // Label is placed at the arrow tips, pushed 20 units along local Z so it
                    // clears the beam, with a kilonewton suffix.
                    args.Pipeline.Draw2dText(Value.Force.ToString(Values.NumericFormat) + " kN", color, (l.To+ (coordSys.Z*20).Vector3dToVector3d()), true, 16);
                }
            }
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
            //nothbing to draw
        }

        public override string TypeName => Strings.Loads.Pretension.PretensionNick;

        public override string TypeDescription => Strings.Loads.Pretension.PretensionName;

        /// <summary>
        /// Uses the beam edge's box so the preview is not clipped; without a beam edge the box is
        /// empty.
        /// </summary>
        public override BoundingBox ClippingBox => Value?.Beam?.Edge != null ? new CSEdgeType(Value.Beam.Edge).Boundingbox : BoundingBox.Empty;
    }
}
