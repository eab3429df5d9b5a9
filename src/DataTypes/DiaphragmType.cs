/*
 * Wraps a Diaphragm so Grasshopper can carry, cast and preview it. Two property parameters bind
 * the diaphragm's name and its load transfer surface by reflection. Setting Value casts the
 * wrapper to a GH_Surface and keeps that surface as a display proxy. The proxy supplies the mesh
 * preview, part of the wire preview and the bounding box. All instances share one static set of
 * sign lines: a unit-square figure, scaled about its centre by ScaleFactor and placed onto the
 * load transfer surface's local coordinate system each time wires are drawn.
 */
using ConSteel.ModelObjects.Structural;

using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using System.Collections.Generic;
using System.Drawing;

namespace TeldaVel.DataTypes
{
    public class DiaphragmType : BaseCSType<Diaphragm>, IGH_PreviewData
    {
        /// <summary>
        /// Lists the ConsteelParameters the save/load the underlaying data in this type.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                // A new list is built on every read. Properties are looked up by string, so each
                // name must match a Diaphragm property exactly, because GetProperty returns null
                // for a name it cannot find.
                var Parameters = new List<ConSteelPropertyParameter>()
                {
                    new ConSteelPropertyParameter(typeof(Diaphragm).GetProperty("Name"),new Param_String(){
                        Name=Resources.Strings.Struct.Diaphragm.Name_Name,
                        NickName=Resources.Strings.Struct.Diaphragm.Name_NickName,
                        Description=Resources.Strings.Struct.Diaphragm.Name_Description,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Diaphragm).GetProperty("LoadTransferSurface"),new CSLoadTransferSurfaceParam(){
                        Name=Resources.Strings.Struct.Diaphragm.LoadTransSurf_Name,
                        NickName=Resources.Strings.Struct.Diaphragm.LoadTransSurf_NickName,
                        Description=Resources.Strings.Struct.Diaphragm.LoadTransSurf_Description,
                        Access=GH_ParamAccess.item
                    }),
                };

                return Parameters;
            }
        }

        /// <summary>
        /// Value of this Type as a csType
        /// </summary>
        public override Diaphragm Value
        {
            get => base.Value;
            set
            {
                // The base value is stored first because the cast below works from the new value;
                // a successful cast yields the surface used for mesh and wire previews and for
                // Boundingbox.
                base.Value = value;
                GH_Surface surface = null;
                if (this.CastTo(ref surface))
                {
                    surfaceDisplayProxy = surface;
                }
            }
        }
        private GH_Surface surfaceDisplayProxy;

        /// <summary>
        /// Static, so ScaleFactor and the sign lines it drives are shared by every DiaphragmType
        /// instance. Static initialisers run in declaration order, so this field and SignBasePlane
        /// are already set when Lines is first computed.
        /// </summary>
        private static double _scaleFactor = 1;
        private static Plane SignBasePlane { get; } = new Plane(new Point3d(0.5, 0.5, 0), Vector3d.ZAxis);
        /// <summary>
        /// Disalys the center of pressure with a plus sign
        /// </summary>
        public static IEnumerable<Line> Lines { get; set; } = GetScaledSignLines(ScaleFactor);
        /// <summary>
        /// Sets the scale of this the plus sign indicating the center of the presurez.
        /// </summary>
        public static double ScaleFactor
        {
            get => _scaleFactor;
            set
            {
                // The field is written before Lines is rebuilt because GetScaledSignLines reads
                // ScaleFactor, which returns this field.
                _scaleFactor = value;
                Lines = GetScaledSignLines(_scaleFactor);
            }
        }

        private static IEnumerable<Line> GetScaledSignLines(double scale)
        {
            // Scales by ScaleFactor times 500 about the sign centre (0.5, 0.5, 0). With
            // ScaleFactor 1, the vertex (1, 0.5, 0) maps to (250.5, 0.5, 0) and (0.5, 0, 0) maps
            // to (0.5, -249.5, 0), giving a figure 500 units across.
            var transform = Transform.Scale(SignBasePlane.Origin, ScaleFactor * 500);

            static List<Line> GetSign()
            {
                // The first four segments join the midpoints of the unit square's edges into a
                // closed diamond centred on (0.5, 0.5). The other eight form four pairs, each a
                // diagonal stroke with a short tick at one end.
                return new List<Line>(){
                        new Line(new Point3d(0.5,0,0),new Point3d(1,0.5,0)),
                        new Line(new Point3d(1,0.5,0),new Point3d(0.5,1,0)),
                        new Line(new Point3d(0.5,1,0),new Point3d(0,0.5,0)),
                        new Line(new Point3d(0,0.5,0),new Point3d(0.5,0,0)),

                        new Line(new Point3d(0.242,0.409,0),new Point3d(0.592,0.759,0)),
                        new Line(new Point3d(0.592,0.759,0),new Point3d(0.542,0.759,0)),

                        new Line(new Point3d(0.409,0.242,0),new Point3d(0.759,0.592,0)),
                        new Line(new Point3d(0.409,0.242,0),new Point3d(0.459,0.242,0)),

                        new Line(new Point3d(0.592,0.242,0),new Point3d(0.242,0.592,0)),
                        new Line(new Point3d(0.242,0.592,0),new Point3d(0.242,0.542,0)),

                        new Line(new Point3d(0.759,0.409,0),new Point3d(0.409,0.759,0)),
                        new Line(new Point3d(0.759,0.409,0),new Point3d(0.759,0.459,0))

                    };
            }

            var lines = GetSign();

            for (int i = 0; i < lines.Count; i++)
            {
                // Line is a struct, so it is copied out, transformed and written back;
                // transforming lines[i] directly would only change a temporary copy returned by
                // the list indexer.
                var line = lines[i];
                _ = line.Transform(transform);
                lines[i] = line;
            }

            return lines;
        }

        /// <summary>
        /// Creates an empty instance of the type.
        /// </summary>
        public DiaphragmType()
        {
            // Assigned through the property so the setter's proxy logic runs even for an empty
            // instance.
            Value = null;
        }

        /// <summary>
        /// Creates an instance of the type from a diaphragm
        /// </summary>
        public DiaphragmType(Diaphragm value)
        {
            Value = value;
        }

        /// <summary>
        /// Creates a copy of another BaseCSType goo.
        /// </summary>
        public DiaphragmType(DiaphragmType source)
        {
            Value = source.Value;
        }
        /// <summary>
        /// Duplicate this instance. The copy will reference the same values.
        /// </summary>
        public override IGH_Goo Duplicate() => new DiaphragmType(this);

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // A null Value casts to nothing. Otherwise the cast is handed to a
            // LoadTransferSurfaceType built from the diaphragm's load transfer surface, so the
            // diaphragm converts to whatever that wrapper converts to.
            return !(Value is null) && new LoadTransferSurfaceType(Value.LoadTransferSurface).CastTo(ref target);
        }

        BoundingBox _boundingBox = BoundingBox.Unset;

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            _boundingBox = BoundingBox.Unset;
            if (Value is null) return;
            foreach (var line in Lines)
            {
                // Maps the sign from SignBasePlane onto the polygon's local coordinate system, so
                // the sign centre (0.5, 0.5, 0) lands on that system's origin and the figure lies
                // in its plane.
                var transform = Transform.PlaneToPlane(SignBasePlane, Adapter.PlaneToPlane(Value.LoadTransferSurface.Polygon.LocalCoordinateSystem.Value));
                var placedLine = line;
                _ = placedLine.Transform(transform);
                _boundingBox.Union(placedLine.From);
                _boundingBox.Union(placedLine.To);
                _ = args.Pipeline.DrawLine(placedLine, Color.Black);
            }
            // The surface outline is drawn after the sign, and only when a proxy was obtained from
            // a successful cast.
            surfaceDisplayProxy?.DrawViewportWires(args);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args) => surfaceDisplayProxy?.DrawViewportMeshes(args);

        /// <summary>
        /// The user friendly shortened name for this type.
        /// </summary>
        public override string TypeName => Resources.Strings.Struct.Diaphragm.DiaphragmNick;

        /// <summary>
        /// The user friendly full name for this type and its contents.
        /// Example: Array of 'red' cars.
        /// </summary>
        public override string TypeDescription => Resources.Strings.Struct.Diaphragm.DiaphragmName;

        /// <summary>
        /// Taken from the proxy surface alone, so the sign lines are not included; the box is Empty
        /// when no proxy exists, and ClippingBox reuses it.
        /// </summary>
        public BoundingBox Boundingbox => surfaceDisplayProxy?.Boundingbox ?? BoundingBox.Empty;

        public BoundingBox ClippingBox => Boundingbox;
    }
}
