/*
 * Wraps a ConSteel beam thermal load as Grasshopper goo. Parameters lists the properties exposed
 * to components, each paired by reflection with a Grasshopper parameter, and casts yield the
 * loaded beam or edge. The preview is only a text label near the beam, coloured by the base class
 * from the load case style. The same label's bounding box serves as the clipping box.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.DataTypes.General;
using System.Collections.Generic;
using ConSteel.ModelObjects.Load;
using Rhino.Geometry;
using System.Drawing;
using System.Reflection;
using Grasshopper.Kernel.Parameters;
using BeamThermal = ConSteel.ModelObjects.Load.BeamThermal;
using Rhino.Display;
using Rhino.Geometry.Intersect;
using TeldaVel.Util;

namespace TeldaVel.DataTypes
{
    public class BeamThermalType : BaseCSLoadType<BeamThermal>
    {
        /// <summary>
        /// Builds a new list on each call, in the order Name, LoadCase, Beam, T1, T2, Tref,
        /// Direction, and Direction defaults to ThermalDirection.Z in its enum parameter.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            var list = new List<ConSteelPropertyParameter>()
            {
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Name)), new Param_String()
                {
                   Name=Resources.Strings.Loads.BeamThermal.Name_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.Name_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.Name_Description,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.LoadCase)), new CSLoadCaseParam()
                {
                   Name=Resources.Strings.Loads.BeamThermal.LoadCase_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.LoadCase_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.LoadCase_Description,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Beam)), new CSBeamParam()
                {
                    Name=Resources.Strings.Loads.BeamThermal.BeamParam_Name,
                    NickName=Resources.Strings.Loads.BeamThermal.BeamParam_Nick,
                    Description=Resources.Strings.Loads.BeamThermal.BeamParam_Desc,
                    Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.T1)), new Param_Number()
                {
                   Name=Resources.Strings.Loads.BeamThermal.T1_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.T1_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.T1_Description,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.T2)), new Param_Number()
                {
                   Name=Resources.Strings.Loads.BeamThermal.T2_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.T2_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.T2_Description,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Tref)), new Param_Number()
                {
                   Name=Resources.Strings.Loads.BeamThermal.Tref_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.Tref_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.Tref_Description,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Direction)), new EnumParam<ThermalDirection>(ThermalDirection.Z)
                {
                   Name=Resources.Strings.Loads.BeamThermal.Direction_Name,
                   NickName=Resources.Strings.Loads.BeamThermal.Direction_NickName,
                   Description=Resources.Strings.Loads.BeamThermal.Direction_Description,
                   Access=GH_ParamAccess.item
                })
            };
            return list;
        }

        public BeamThermalType()
        {
            this.Value = null;
        }

        public BeamThermalType(BeamThermal value)
        {
            this.Value = value;
        }

        public BeamThermalType(BeamThermalType source)
        {
            this.Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new BeamThermalType(this);
        }

        /// <summary>
        /// Supports only BeamType, wrapping Value.Beam, and CSEdgeType, wrapping Value.Edge. Any
        /// other target type leaves target unchanged and returns false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(BeamType))
            {
                object asTarget = new BeamType(Value.Beam);
                // The detour through object lets the concrete goo be cast to the generic Q, which
                // the compiler would not allow directly.
                target = (Q)asTarget;
                return true;
            }
            if (typeof(Q) == typeof(CSEdgeType))
            {
                object asTarget = new CSEdgeType(Value.Edge);
                target = (Q)asTarget;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A new Text3d is built on each access from the beam's current local coordinate system and
        /// the load values.
        /// </summary>
        public Rhino.Display.Text3d PreviewText
        {
            get
            {
                // Rotates the beam's local system a quarter turn (π/2) about its own X axis, then
                // turns it into a Rhino plane.
                var plane = Value.Beam.LocalCoordinateSystem.Value.Rotate(Value.Beam.LocalCoordinateSystem.Value.X, System.Math.PI / 2).PlaneToPlane();
                // Moves the label origin 10 units along the rotated plane's Y axis, away from the
                // beam.
                plane.Translate(plane.YAxis * 10);
                // Any direction other than Z prints 'Y'. For example, Direction Z, T1 20, T2 -10
                // and Tref 0 give "dT Z:[20/-10], T.ref=0 C" at text height 12.
                return new Text3d($"dT {(Value.Direction == ThermalDirection.Z ? 'Z' : 'Y')}:[{Value.T1}/{Value.T2}], T.ref={Value.Tref} C", plane, 12);

            }
        }
        
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // Only the label plane's origin is used: Draw2dText draws screen-aligned text there,
            // not middle-justified, so the plane's rotation does not change the drawn label.
            args.Pipeline.Draw2dText(PreviewText.Text, color, PreviewText.TextPlane.Origin, false);

        }

        /// <summary>
        /// Nothing is drawn in the mesh pass, because the thermal load has only its text label.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }

        public override string TypeName => Resources.Strings.Loads.BeamThermal.BeamThermalNick;

        public override string TypeDescription => Resources.Strings.Loads.BeamThermal.BeamThermalName;

        /// <summary>
        /// Declared with new, so this hides the base Boundingbox, and code reaching it through a
        /// base-typed reference gets the base member instead.
        /// </summary>
        public new BoundingBox Boundingbox => PreviewText.BoundingBox;

        /// <summary>
        /// The clipping box is the same label box, so the preview extent covers the 3D text.
        /// </summary>
        public override BoundingBox ClippingBox => Boundingbox;
    }
}
