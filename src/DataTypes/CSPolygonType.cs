/*
 * Wraps a model polygon as a Grasshopper value and turns its edges into Rhino curves and planar
 * surfaces for casting, bounds and preview. Each line or arc edge is cast through CSLineType or
 * CSArcType, and the pieces are joined into one outline. Holes are converted the same way by
 * wrapping each one in its own CSPolygonType. GetCurves gathers the outline and hole curves, which
 * feed both the surface cast and the shaded preview.
 */
using ConSteel.ModelObjects.Geometry;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TeldaVel.DataTypes
{
    public class CSPolygonType : BaseCSLayeredType<Polygon>
    {
        #region Constructors
        public CSPolygonType()
        {
            Value = null;
        }
        public CSPolygonType(Polygon cSPolygon)
        {
            Value = cSPolygon;
        }
        public CSPolygonType(CSPolygonType source)
        {
            Value = source.Value;
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new CSPolygonType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Every edge must convert to a curve. A single edge that is neither a line nor an arc,
            // or whose cast fails, makes the whole cast return false.
            if (typeof(Q) == typeof(GH_Curve))
            {
                List<Curve> curves = new List<Curve>();
                GH_Curve curve = new GH_Curve();
                foreach (var item in Value.Edges)
                {
                    if (item is ConSteel.ModelObjects.Geometry.Line line)
                    {
                        if (new CSLineType(line).CastTo(ref curve))
                        {
                            curves.Add(curve.Value);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (item is ConSteel.ModelObjects.Geometry.Arc arc)
                    {
                        if (new CSArcType(arc).CastTo(ref curve))
                        {
                            curves.Add(curve.Value);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Joining uses a 0.0001 tolerance and succeeds only with exactly one result. For
                // example, four lines forming a closed square join into one curve, while a gap
                // wider than the tolerance leaves two curves and the cast ends by returning false.
                Curve[] joinedCurves = Curve.JoinCurves(curves, 0.0001);

                if (joinedCurves.Count() == 1)
                {
                    object tmpTarget = new GH_Curve(joinedCurves[0]);
                    target = (Q)tmpTarget;
                    return true;
                }
            }
            // The surface is built from the outline plus holes with a 0.01 tolerance. It is
            // accepted only when exactly one planar brep results, and a null result also fails the
            // cast.
            if (typeof(Q) == typeof(GH_Surface))
            {
                var breps = Brep.CreatePlanarBreps(GetCurves(), 0.01);
                if (breps != null && breps.Count() == 1)
                {
                    object tmpTarget = new GH_Surface(breps[0]);
                    target = (Q)tmpTarget;
                    return true;
                }
            }


            return false;
        }
        #endregion

        #region Properties
        public override string TypeName
        {
            get
            {
                return Resources.Strings.Geometry.Polygon.Polygon_Nick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Geometry.Polygon.Polygon_Name;
            }
        }
        public override BoundingBox Boundingbox
        {
            get
            {
                // The curve is created up front, so when the cast fails the bounding box is read
                // from an unset GH_Curve rather than from null.
                GH_Curve curve = new GH_Curve();
                this.CastTo(ref curve);

                return curve.Boundingbox;

            }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return Value.ToString();
        }
        protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args)
        {
            foreach (Curve curve in GetCurves())
            {
                args.Pipeline.DrawCurve(curve, args.Color);
            }
        }
        protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args)
        {
            // A null result from CreatePlanarBreps draws nothing; otherwise every resulting brep
            // is shaded with the supplied material.
            var breps = Brep.CreatePlanarBreps(GetCurves(), 0.01);
            if (breps == null)
            {
                return;
            }
            foreach (var brep in breps)
            {
                args.Pipeline.DrawBrepShaded(brep, args.Material);
            }
        }

        /// <summary>
        /// A list<Curve> containing the outline followed by any holes.
        /// </summary>
        public List<Curve> GetCurves()
        {
            // If the outline cannot be built, the list comes back empty without looking at the
            // holes. Holes that fail to convert are skipped without notice. A hole's own holes are
            // never collected, because only its outline is cast.
            List<Curve> curves = new List<Curve>();
            GH_Curve outlineCrv = null;
            this.CastTo(ref outlineCrv);
            if (outlineCrv == null)
            {
                return curves;
            }

            curves.Add(outlineCrv.Value);

            foreach (var item in Value.Holes)
            {
                CSPolygonType cst = new CSPolygonType(item);
                GH_Curve curveToAdd = null;
                if (cst.CastTo(ref curveToAdd))
                {
                    curves.Add(curveToAdd.Value);
                }
            }

            return curves;
        }

        public GH_Curve GetOutLineCurve()
        {
            GH_Curve curve = null;
            this.CastTo(ref curve);
            return curve;
        }

        /// <summary>
        /// Works like the hole part of GetCurves but returns the GH_Curve wrappers instead of bare
        /// curves, and it likewise drops holes that fail to convert.
        /// </summary>
        public List<GH_Curve> GetHoleCurves()
        {
            List<GH_Curve> curves = new List<GH_Curve>();
            foreach (var item in Value.Holes)
            {
                CSPolygonType cst = new CSPolygonType(item);
                GH_Curve curveToAdd = null;
                if (cst.CastTo(ref curveToAdd))
                {
                    curves.Add(curveToAdd);
                }
            }
            return curves;
        }
        #endregion
    }
}
