/*
 * Wraps a ConSteel section as Grasshopper data so it can pass between components, be cast back to
 * the raw section and be drawn in Rhino viewports. The section's geometry is reached by asking it
 * for every SectionItem that back-references it through the polygon section-list reference, then
 * wrapping each polygon in a CSPolygonType. The bounding box, outlines, Breps, area properties and
 * preview drawing are all derived this way on every call, with nothing stored between calls.
 * Parameters() describes which proxy properties a deconstruct step exposes.
 * TranslationBySectionCorner turns an eccentricity choice into an offset measured from the
 * section's centroid.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ConSteel.Constants;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Sections;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using CSSection = ConSteel.ModelObjects.Sections.Section;
using SectionProxy = TeldaVel.Components.Deconstruct.SectionGrasshopperProxy;

namespace TeldaVel.DataTypes {
    /// <summary>
    /// Implements IGH_PreviewData so Grasshopper can ask it for a clipping box and draw it in both
    /// wire and shaded preview.
    /// </summary>
    public class SectionType : BaseCSType<CSSection>, IGH_PreviewData {

        /// <summary>
        /// Builds a new list on each call. Each entry pairs a SectionGrasshopperProxy property,
        /// found by reflection with nameof tying the name to the member, with the Grasshopper
        /// parameter that carries it and its localized name, nickname and description.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters() {
            var ret = new List<ConSteelPropertyParameter>();
            // Surfaces, parameters and attributes use list access because each holds several
            // values per section, while the material below is a single item carried by
            // CSSteelParam.
            ret.Add(new(typeof(SectionProxy).GetProperty(nameof(SectionProxy.Surfaces)), new Param_Surface { Name = Resources.Strings.Struct.Section.Surfaces_Name, NickName = Resources.Strings.Struct.Section.Surfaces_NickName, Description = Resources.Strings.Struct.Section.Surfaces_Description, Access = GH_ParamAccess.list }));
            ret.Add(new(typeof(SectionProxy).GetProperty(nameof(SectionProxy.ParametersForGrasshopperProxy)), new Param_String { Name = Resources.Strings.Struct.Section.Parameters_Name, NickName = Resources.Strings.Struct.Section.Parameters_NickName, Description = Resources.Strings.Struct.Section.Parameters_Description, Access = GH_ParamAccess.list }));
            ret.Add(new(typeof(SectionProxy).GetProperty(nameof(SectionProxy.Attributes)), new Param_String { Name = Resources.Strings.Struct.Section.Attributes_Name, NickName = Resources.Strings.Struct.Section.Attributes_NickName, Description = Resources.Strings.Struct.Section.Attributes_Description, Access = GH_ParamAccess.list }));
            ret.Add(new(typeof(SectionProxy).GetProperty(nameof(SectionProxy.Material)), new CSSteelParam { Name = Resources.Strings.Struct.Section.Material_Name, NickName = Resources.Strings.Struct.Section.Material_NickName, Description = Resources.Strings.Struct.Section.Material_Description, Access = GH_ParamAccess.item }));
            return ret;
        }

        public SectionType() {
            Value = null;
        }

        public SectionType(CSSection cSSection) {
            Value = cSSection;
        }

        /// <summary>
        /// Shares source's Value rather than duplicating the section, so Duplicate yields a new
        /// wrapper over the same Value.
        /// </summary>
        public SectionType(SectionType source) {
            Value = source.Value;
        }


        public override IGH_Goo Duplicate() {
            return new SectionType(this);
        }

        /// <summary>
        /// Only a request for the raw ConSteel section succeeds, and it returns true even when
        /// Value is null, handing back null; every other target type is refused.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) {
            if (typeof(Q) == typeof(CSSection)) {
                var result = Value as object;
                target = (Q)result;
                return true;
            }

            return false;
        }

        public override string TypeName => Resources.Strings.Struct.Section.SectionNick;

        public override string TypeDescription => Resources.Strings.Struct.Section.SectionName;

        /// <summary>
        /// Recomputed on every access, because it forwards to Boundingbox.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;

        /// <summary>
        /// Unions each referenced polygon's box into a zero-size box at the world origin, so the
        /// result always contains the origin, and then grows it by 1 on every side. For example,
        /// one polygon spanning X -50..50 and Y 0..200 gives X -51..51, Y -1..201 and Z -1..1.
        /// </summary>
        public BoundingBox Boundingbox {
            get {
                //Возможно это немного дорого, учитывая сколько секций.
                var retBox = new BoundingBox(0d, 0d, 0d, 0d, 0d, 0d);
                foreach (var boxpc in Value.GetBackRefHoldersWhere<SectionItem>(eReferenceType.Item_PolygonRefSectionList)) {
                    var c = new CSPolygonType(boxpc.Polygon);
                    retBox = Rhino.Geometry.BoundingBox.Union(retBox, c.Boundingbox);
                }

                retBox.Inflate(1);
                return retBox;
            }
        }

        /// <summary>
        /// Computed afresh from the planar Breps on each access.
        /// </summary>
        public AreaMassProperties AreaMassProperties => AreaMassProperties.Compute(GetBreps());

        /// <summary>
        /// Flattens every outline and its holes into a single curve list and lets Rhino build
        /// planar faces from it, so inner loops can become holes in the face of the outline that
        /// encloses them.
        /// </summary>
        public Brep[] GetBreps() {
            var curves = new List<Curve>();
            foreach (var OutLineWithHole in GetOutlineWithHoles()) {
                curves.Add(OutLineWithHole.Key.Value);
                foreach (var curve in OutLineWithHole.Value) {
                    curves.Add(curve.Value);
                }
            }

            var Breps = Brep.CreatePlanarBreps(curves, 0.01); //"0.01" беру с потолка.
            return Breps;
        }

        /// <summary>
        /// A network of lines for a section.
        /// </summary>
        /// <returns></returns>
        public Dictionary<GH_Curve, List<GH_Curve>> GetOutlineWithHoles() {
            // Keys are outline curves and values the hole curves of the same polygon, one entry
            // per referenced section item; Add throws if two outlines compare equal as keys.
            var ret = new Dictionary<GH_Curve, List<GH_Curve>>();
            foreach (var boxpc in Value.GetBackRefHoldersWhere<SectionItem>(eReferenceType.Item_PolygonRefSectionList)) {
                var c = new CSPolygonType(boxpc.Polygon);
                ret.Add(c.GetOutLineCurve(), c.GetHoleCurves());
            }

            return ret;
        }

        /// <summary>
        /// Skips items without a polygon; each remaining polygon draws its own wires through
        /// CSPolygonType.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args) {
            foreach (var boxpc in Value.GetBackRefHoldersWhere<SectionItem>(eReferenceType.Item_PolygonRefSectionList)) {
                if (boxpc.Polygon is null) {
                    continue;
                }

                var c = new CSPolygonType(boxpc.Polygon);
                c.DrawViewportWires(args);
            }
        }

        /// <summary>
        /// Same walk as the wire preview, but each polygon draws shaded meshes.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) {
            foreach (var boxpc in Value.GetBackRefHoldersWhere<SectionItem>(eReferenceType.Item_PolygonRefSectionList)) {
                if (boxpc.Polygon is null) {
                    continue;
                }

                var c = new CSPolygonType(boxpc.Polygon);
                c.DrawViewportMeshes(args);
            }
        }

        /// <summary>
        /// Picks a point of the section from the cached area properties and bounding box of Value,
        /// then expresses it relative to the centroid.
        /// </summary>
        public void TranslationBySectionCorner(eEccType eEccType, out double eccX, out double eccY) {
            var mp = GeometryCache.GetAreaMassProperty(Value);
            var boundingBox = GeometryCache.GetBoundingBox(Value);
            // Shrinks the cached box by 1 on every side before its corners and centers are read.
            boundingBox.Inflate(-1);
            switch (eEccType) {
                case eEccType.eeCenter:
                    eccX = mp.Centroid.X;
                    eccY = mp.Centroid.Y;
                    break;
                case eEccType.eeBottomLeft:
                    eccX = boundingBox.Min.X;
                    eccY = boundingBox.Min.Y;
                    break;
                case eEccType.eeBottomCenter:
                    eccX = boundingBox.Center.X;
                    eccY = boundingBox.Min.Y;
                    break;
                case eEccType.eeBottomRight:
                    eccX = boundingBox.Max.X;
                    eccY = boundingBox.Min.Y;
                    break;
                case eEccType.eeCentralLeft:
                    eccX = boundingBox.Min.X;
                    eccY = boundingBox.Center.Y;
                    break;
                case eEccType.eeCenterCenter:
                    eccX = boundingBox.Center.X;
                    eccY = boundingBox.Center.Y;
                    break;
                case eEccType.eeCentralRight:
                    eccX = boundingBox.Max.X;
                    eccY = boundingBox.Center.Y;
                    break;
                case eEccType.eeTopLeft:
                    eccX = boundingBox.Min.X;
                    eccY = boundingBox.Max.Y;
                    break;
                case eEccType.eeTopCenter:
                    eccX = boundingBox.Center.X;
                    eccY = boundingBox.Max.Y;
                    break;
                case eEccType.eeTopRight:
                    eccX = boundingBox.Max.X;
                    eccY = boundingBox.Max.Y;
                    break;
                // Any value without a case here throws, so a new eccentricity type needs its own
                // case.
                default:
                    throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + eEccType);
            }

            //Because the preview geometry of a section is translated to have its C.o.G. at the world CP, 
            //we need to calculate new eccentricity coordinates.
            eccX -= mp.Centroid.X;
            // Example: after shrinking, the box spans X -50..50 and Y -100..100, and the centroid
            // is (0, 10). eeTopCenter first picks (0, 100) and then returns (0, 90), while
            // eeCenter always ends at (0, 0).
            eccY -= mp.Centroid.Y;
        }
    }
}
