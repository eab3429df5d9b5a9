/*
 * Wraps a ConSteel Section as a Grasshopper value and turns its polygons into Rhino geometry. The
 * polygons come from section items found as direct back-references of the section. Each item gives
 * one outline with holes: GetOutlineWithHoles returns them, GetBreps makes planar faces from them,
 * and the box and draw methods use them too. TranslationBySectionCorner reads cached area
 * properties and a cached box to give anchor offsets from the centroid.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ConSteel;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects;
namespace TeldaVel.DataTypes


{
    public class CSSectionType : BaseCSType<Section>, IGH_PreviewData
    {
        public CSSectionType()
        {
            this.Value = null;
        }

        public CSSectionType(Section cSSection)
        {
            this.Value = cSSection;
        }

        public CSSectionType(CSSectionType source)
        {
            this.Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new CSSectionType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Section))
            {
                object value = Value;
                // Hands out the same Section reference, not a copy.
                target = (Q)value;
                return true;
            }
            return false;
        }

        public override string TypeName
        {
            get { return "CSSection"; }
        }

        public override string TypeDescription
        {
            get { return "ConSteel Section"; }
        }



        public BoundingBox ClippingBox
        {
            get
            {
                var bb2 = Boundingbox;
                return bb2;
            }
        }

        public BoundingBox Boundingbox
        {
            get
            {
                // Starting from a zero-size box at the origin means the result always contains the
                // origin.
                BoundingBox box = new BoundingBox(
                    0, 0, 0,
                    0, 0, 0);
                foreach (SectionItem section in Value.GetBackRefHoldersWhere<SectionItem>(ConSteel.ModelObjects.eReferenceType.DIRECT))
                {
                    CSPolygonType p = new CSPolygonType(section.Polygon);

                    box = BoundingBox.Union(box, p.Boundingbox);
                }
                // Grows the box by 1 on every side. Example: one polygon spanning X 10..60 and Y
                // 20..80 gives (-1,-1,-1) to (61,81,1).
                box.Inflate(1);
                return box;
            }
        }

        public AreaMassProperties AreaMassProperties
        {
            get
            {
                // Area, centroid and moments come from the planar faces built by GetBreps.
                return AreaMassProperties.Compute(GetBreps());
            }
        }

        public Brep[] GetBreps()
        {
            // All outlines and holes go into one flat list. CreatePlanarBreps works out which
            // curves lie inside others and makes those into holes, using a tolerance of 0.01.
            List<Curve> curves = new List<Curve>();
            var outlineWithHoles = GetOutlineWithHoles();

            foreach (var item in outlineWithHoles)
            {
                curves.Add(item.Key.Value);
                foreach (var hole in item.Value)
                {
                    curves.Add(hole.Value);
                }
            }
            return Rhino.Geometry.Brep.CreatePlanarBreps(curves, 0.01);
        }

        public Dictionary<GH_Curve, List<GH_Curve>> GetOutlineWithHoles()
        {
            Dictionary<GH_Curve, List<GH_Curve>> output = new Dictionary<GH_Curve, List<GH_Curve>>();

            foreach (SectionItem section in Value.GetBackRefHoldersWhere<SectionItem>(ConSteel.ModelObjects.eReferenceType.DIRECT))
            {
                CSPolygonType p = new CSPolygonType(section.Polygon);
                output.Add(p.GetOutLineCurve(), p.GetHoleCurves());
            }

            return output;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {


            foreach (SectionItem section in Value.GetBackRefHoldersWhere<SectionItem>(ConSteel.ModelObjects.eReferenceType.DIRECT))
            {
                // Items without a polygon are skipped when drawing.
                if (null != section.Polygon)
                {
                    CSPolygonType p = new CSPolygonType(section.Polygon);
                    p.DrawViewportWires(args);
                }
            }





        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            foreach (SectionItem section in Value.GetBackRefHoldersWhere<SectionItem>(ConSteel.ModelObjects.eReferenceType.DIRECT))
            {
                if (null != section.Polygon)
                {
                    CSPolygonType p = new CSPolygonType(section.Polygon);
                    p.DrawViewportMeshes(args);
                }
            }
        }



        /// <summary>
        /// Picks the anchor point for eEccType, either the centroid or a min, center or max pick of
        /// the box in X and then in Y, and returns it relative to the centroid. An unlisted type
        /// throws.
        /// </summary>
        public void TranslationBySectionCorner(Constants.eEccType eEccType, out double eccX, out double eccY)
        {
            AreaMassProperties mass = Util.GeometryCache.GetAreaMassProperty(Value);
            var bb = Util.GeometryCache.GetBoundingBox(Value);
            // Shrinks the cached box by 1 on every side before its corners are read.
            bb.Inflate(-1);
            switch (eEccType)
            {
                case Constants.eEccType.CENTROID:
                    eccX = mass.Centroid.X;
                    eccY = mass.Centroid.Y;
                    break;
                case Constants.eEccType.MIN_MIN:
                    eccX = bb.Min.X;
                    eccY = bb.Min.Y;
                    break;
                case Constants.eEccType.CENTER_MIN:
                    eccX = bb.Center.X;
                    eccY = bb.Min.Y;
                    break;
                case Constants.eEccType.MAX_MIN:
                    eccX = bb.Max.X;
                    eccY = bb.Min.Y;
                    break;
                case Constants.eEccType.MIN_CENTER:
                    eccX = bb.Min.X;
                    eccY = bb.Center.Y;
                    break;
                case Constants.eEccType.CENTER_CENTER:
                    eccX = bb.Center.X;
                    eccY = bb.Center.Y;
                    break;
                case Constants.eEccType.MAX_CENTER:
                    eccX = bb.Max.X;
                    eccY = bb.Center.Y;
                    break;
                case Constants.eEccType.MIN_MAX:
                    eccX = bb.Min.X;
                    eccY = bb.Max.Y;
                    break;
                case Constants.eEccType.CENTER_MAX:
                    eccX = bb.Center.X;
                    eccY = bb.Max.Y;
                    break;
                case Constants.eEccType.MAX_MAX:
                    eccX = bb.Max.X;
                    eccY = bb.Max.Y;
                    break;
                default: throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + eEccType);
            }
            // Example: a box from (-50,-100) to (50,100) and centroid (0,10) give MIN_MAX =
            // (-50,100) - (0,10) = (-50,90); CENTROID always gives (0,0).
            eccX = eccX - mass.Centroid.X;
            eccY = eccY - mass.Centroid.Y;
        }
    }
}
