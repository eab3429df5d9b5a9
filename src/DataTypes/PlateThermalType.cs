/*
 * Wraps a ConSteel PlateThermal load as Grasshopper data so it can pass between components and be
 * previewed. A static parameter list uses reflection to map the name, load case, plate and the
 * three temperatures T1, T2 and Tref to Grasshopper inputs with localized labels. The preview
 * builds a text label from the temperatures and places it on the plate's local coordinate plane.
 * That same label also defines the clipping box. Casting can turn the load into a wrapper of its
 * plate.
 */
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace TeldaVel.DataTypes
{
    public class PlateThermalType : BaseCSLoadType<PlateThermal>
    {
        /// <summary>
        /// Rebuilt on every read. The order is name, load case, plate, T1, T2, then Tref, all with
        /// item access and with the temperatures as number inputs.
        /// </summary>
        static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();

                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.Name)),
                    new Grasshopper.Kernel.Parameters.Param_String()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.Name_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.Name_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.Name_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.LoadCase)),
                    new CSLoadCaseParam()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.LoadCase_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.LoadCase_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.LoadCase_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.Plate)),
                    new CSPlateParam()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.Plate_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.Plate_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.Plate_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.T1)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.T1_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.T1_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.T1_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.T2)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.T2_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.T2_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.T2_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(PlateThermal).GetProperty(nameof(PlateThermal.Tref)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Loads.PlateThermal.Tref_Name,
                        NickName = Resources.Strings.Loads.PlateThermal.Tref_NickName,
                        Description = Resources.Strings.Loads.PlateThermal.Tref_Description,
                        Access = GH_ParamAccess.item,
                    }));

                return parameters;
            }
        }

        /// <summary>
        /// Creates an empty wrapper whose Value stays null until one is assigned.
        /// </summary>
        public PlateThermalType()
        {
            Value = null;
        }
        public PlateThermalType(PlateThermal value)
        {
            Value = value;
        }
        public PlateThermalType(PlateThermalType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Goes through the copy constructor, so the duplicate shares this wrapper's Value and no
        /// deep copy is made.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new PlateThermalType(this);
        }
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Only a PlateType target is served, by wrapping the load's plate in a new PlateType
            // on each call; any other Q returns false.
            if (typeof(Q) == typeof(PlateType))
            {
                target = (Q)(object)new PlateType(Value.Plate);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a new Text3d of height 12 on the plate's local plane on every access; for T1 =
        /// 20, T2 = -5 and Tref = 10 the text reads "dT :[20/-5], T.ref=10 C".
        /// </summary>
        public Text3d PreviewText => new Text3d(string.Format("dT :[{0}/{1}], T.ref={2} C", Value.T1, Value.T2, Value.Tref), Adapter.PlaneToPlane(Value.Plate.LocalCoordinateSystem.Value), 12);
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // Reads PreviewText twice and so builds two labels, using only the text and the plane
            // origin; the false argument leaves the 2D text uncentered, starting at that origin.
            args.Pipeline.Draw2dText(PreviewText.Text,
                color,
                PreviewText.TextPlane.Origin, false);
        }
        /// <summary>
        /// Draws nothing in shaded previews; only the wire pass shows this load.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }



        public override string TypeName => Resources.Strings.Loads.PlateThermal.PlateThermalNick;
        public override string TypeDescription => Resources.Strings.Loads.PlateThermal.PlateThermalName;
        /// <summary>
        /// Takes the box of a freshly built label, not of the plate geometry, so viewport clipping
        /// covers only the label text.
        /// </summary>
        public BoundingBox Boundingbox => PreviewText.BoundingBox;
        public override BoundingBox ClippingBox => Boundingbox;
    }
}
