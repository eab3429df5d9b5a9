/*
 * Wraps a ConSteel Plate for Grasshopper, exposing six of its properties as parameters and
 * building a solid Brep for preview and casting. The Brep is made lazily: BrepCache calls
 * CalculateBreps on first read. That method turns the plate polygon into a planar surface,
 * extrudes it by the thickness and centres the solid on the polygon plane. Setting Value clears
 * the cache, so the next read rebuilds the solid from the new plate. Boundingbox, both preview
 * draws and the GH_Brep cast all read BrepCache. Casts the wrapper cannot make itself are passed
 * on to a CSPolygonType built from the plate's polygon.
 */
using ConSteel.ModelObjects.Structural;

using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Class representing a plate in ConSteel as a gooType in Grasshopper
    /// </summary>
    public class PlateType : BaseCSLayeredType<Plate>, IStructuralObjectType, ICSSurfaceLoadBearingType
    {
        /// <summary>
        /// Lists the ConsteelParameters the save/load the underlaying data in this type.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                // A fresh list is built on every read. Polygon, Thickness, Material and Name are
                // looked up by string literal, while AverageEdgeLength and StructuralGroup use
                // nameof, which the compiler checks against Plate.
                var Parameters = new List<ConSteelPropertyParameter>()
                {
                    new ConSteelPropertyParameter(typeof(Plate).GetProperty("Polygon"),new CSPolygonParam(){
                        Name=Resources.Strings.Struct.Plate.PlateParam_PolygonName,
                        NickName=Resources.Strings.Struct.Plate.PlateParam_PolygonNick,
                        Description=Resources.Strings.Struct.Plate.PlateParam_PolygonDescription,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Plate).GetProperty("Thickness"),new Param_Number()
                    {
                        Name=Resources.Strings.Struct.Plate.Thickness_Name,
                        NickName=Resources.Strings.Struct.Plate.Thickness_NickName,
                        Description=Resources.Strings.Struct.Plate.Thickness_Description,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Plate).GetProperty("Material"),new CSSteelParam(){
                        Name=Resources.Strings.Struct.Plate.Material_Name,
                        NickName=Resources.Strings.Struct.Plate.Material_NickName,
                        Description=Resources.Strings.Struct.Plate.Material_Description,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Plate).GetProperty(nameof(Plate.AverageEdgeLength)),new Param_Number()
                    {
                        Name=Resources.Strings.Struct.Plate.AverageEdgeLength_Name,
                        NickName=Resources.Strings.Struct.Plate.AverageEdgeLength_NickName,
                        Description=Resources.Strings.Struct.Plate.AverageEdgeLength_Description,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Plate).GetProperty("Name"),new Param_String(){
                        Name=Resources.Strings.Struct.Plate.Name_Name,
                        NickName=Resources.Strings.Struct.Plate.Name_NickName,
                        Description=Resources.Strings.Struct.Plate.Name_Description,
                        Access=GH_ParamAccess.item
                    }),
                    new ConSteelPropertyParameter( typeof(Plate).GetProperty(nameof(Plate.StructuralGroup)),new StructuralGroupParam(){
                        Name=Resources.Strings.Struct.Plate.StructGroup_Name,
                        NickName=Resources.Strings.Struct.Plate.StructGroup_NickName,
                        Description=Resources.Strings.Struct.Plate.StructGroup_Description,
                        Access=GH_ParamAccess.item
                    })
                };

                return Parameters;
            }
        }

        /// <summary>
        /// Value of this Type as a csType
        /// </summary>
        public override Plate Value { get => base.Value; set { base.Value = value; _brepCache = null; } }

        /// <summary>
        /// These explicit interface implementations hand out the same Plate as Value, so code
        /// holding this type through either interface sees the current plate.
        /// </summary>
        ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => Value;

        IStructuralObject IStructuralObjectType.Value => Value;

        /// <summary>
        /// The cache is null both before the first build and after a failed one. Because a null
        /// result from CalculateBreps leaves it null, a plate with no buildable solid is recomputed
        /// on every BrepCache read. The Value setter nulls it to discard a solid built from a
        /// previous plate.
        /// </summary>
        Brep _brepCache;
        public Brep BrepCache
        {
            get
            {
                if (_brepCache == null)
                {
                    _brepCache = CalculateBreps();
                }
                return _brepCache;
            }
        }

        /// <summary>
        /// Creates an empty instance of the type.
        /// </summary>
        public PlateType()
        {
            // Goes through the Value setter, which also clears the Brep cache.
            Value = null;
        }

        /// <summary>
        /// Creates an instance of the type from a plate
        /// </summary>
        public PlateType(Plate cSPlate)
        {
            Value = cSPlate;
        }

        /// <summary>
        /// Creates a copy of another BaseCSType goo.
        /// </summary>
        public PlateType(PlateType source)
        {
            // The copy shares the source's Plate, but its Brep cache starts empty and is rebuilt
            // on first use rather than copied.
            Value = source.Value;
        }
        /// <summary>
        /// Duplicate this instance. The copy will reference the same values.
        /// </summary>
        public override IGH_Goo Duplicate() => new PlateType(this);

        /// <summary>
        /// The user friendly shortened name for this type.
        /// </summary>
        public override string TypeName => Resources.Strings.Struct.Plate.Plate_Nick;

        /// <summary>
        /// The user friendly full name for this type and its contents.
        /// Example: Array of 'red' cars.
        /// </summary>
        public override string TypeDescription => Resources.Strings.Struct.Plate.Plate_Name;

        /// <summary>
        /// Reading BrepCache may trigger the solid build. GetBoundingBox(false) asks RhinoCommon
        /// for the faster, not necessarily tight box. Empty is returned when no solid can be built.
        /// </summary>
        public override BoundingBox Boundingbox => BrepCache?.GetBoundingBox(false) ?? BoundingBox.Empty;

        /// <summary>
        /// The as-cast gives null when the plate's layer is not a
        /// ConSteel.ModelObjects.General.Layer.
        /// </summary>
        public ConSteel.ModelObjects.General.Layer Layer => Value.Layer as ConSteel.ModelObjects.General.Layer;

        /// <summary>
        /// Text describing this type
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Handles the target types this wrapper produces itself. Each branch goes through
            // object because a concrete type cannot be cast straight to the generic Q.
            bool convert(ref Q target)
            {
                //Check each derived type this can be converted to
                if (typeof(Q) == typeof(SurfaceLoadBearingType))
                {
                    target = (Q)(object)new SurfaceLoadBearingType(Value);
                    return true;
                }
                if (typeof(Q) == typeof(PlateType))
                {
                    // Returns this same instance rather than a duplicate.
                    target = (Q)(object)this;
                    return true;
                }
                else if (typeof(Q) == typeof(CSStructuralObjectType))
                {
                    target = (Q)(object)new CSStructuralObjectType(Value);
                    return true;
                }
                else if (typeof(Q) == typeof(GH_Brep))
                {
                    GH_Brep brep = new GH_Brep(BrepCache);
                    target = (Q)(object)brep;
                    return true;
                }
                return false;
            }

            // The wrapper's own conversions are tried first. Any other target falls through to the
            // polygon wrapper, so the plate converts to whatever its polygon converts to.
            return convert(ref target) || new CSPolygonType(Value.Polygon).CastTo(ref target);
        }


        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
            if (BrepCache is object)
            {
                args.Pipeline.DrawBrepShaded(BrepCache, args.Material);
            }
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            if (BrepCache is null)
                return;

            // Every wireframe curve of the solid is drawn in the preview colour Grasshopper
            // supplies.
            foreach (var boundary in BrepCache.GetWireframe(-1))
            {
                args.Pipeline.DrawCurve(boundary, args.Color);
            }

        }

        private Brep CalculateBreps()
        {
            if (Value?.Polygon is null)
                return null;

            CSPolygonType cSPolygon = new CSPolygonType(Value.Polygon);
            GH_Surface hasSurface = null;
            if (cSPolygon.CastTo(ref hasSurface))
            {
                BrepFace srf = hasSurface.Face;
                // Only a planar face yields a solid; a curved polygon surface falls through to the
                // final null.
                if (srf.TryGetPlane(out Plane plane))
                {
                    // A segment from the origin straight up Z with length Thickness. Mapping it
                    // from WorldXY onto the face plane turns it into a path of the same length
                    // along that plane's normal, starting at the plane origin.
                    var normalVector = new LineCurve(new Line(0, 0, 0, 0, 0, Value.Thickness));
                    var matrix = Transform.PlaneToPlane(Plane.WorldXY, plane);
                    normalVector.Transform(matrix);

                    var tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                    Brep brep;

                    // The face is swept along that path and capped, so a face in the XY plane with
                    // Thickness 10 gives a closed solid from z 0 to z 10.
                    brep = srf.CreateExtrusion(normalVector, true);
                    if (brep is null)
                        return null;
                    // Kinky faces are split at the active document's absolute tolerance, then the
                    // Brep is standardized and compacted. An inward-oriented solid is flipped so
                    // its normals point outward.
                    brep.Faces.SplitKinkyFaces(tolerance);
                    brep.Standardize();
                    brep.Compact();
                    if (brep.SolidOrientation == BrepSolidOrientation.Inward)
                    {
                        brep.Flip();
                    }
                    if (brep is object)
                    {
                        // Moves the solid back by half the thickness along the plane normal,
                        // centring it on the polygon: the z 0 to 10 example becomes z -5 to 5.
                        brep.Translate(plane.ZAxis * Value.Thickness / -2);
                        return brep;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Tries to convert this type to GH_Surface. Returns false if not possible
        /// </summary>
        /// <param name="surface"></param>
        /// <returns></returns>
        public bool GetGHSurface(out GH_Surface surface)
        {
            // The out parameter starts as null, and the result of CastTo tells the caller whether
            // it was filled with a surface.
            surface = null;
            return CastTo(ref surface);
        }


    }
}
