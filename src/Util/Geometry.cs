/*
 * Splits a curve into simpler pieces and appends them to a list the caller owns. It returns false
 * when the curve is null, when a polycurve explodes into nothing, or when the NURBS conversion
 * fails. The cases are tried in this order: polycurve, polyline curve, any curve readable as a
 * polyline, line, arc, then a NURBS fallback cut at tangent breaks. The recursive flag decides
 * whether polylines become single line segments and whether polycurve parts are split further.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace TeldaVel.Util
{
    public class Geometry
    {
        // <summary>
        /// Turns a curve into a set of line or polyline segments.
        /// </summary>
        /// <param name="outputList">The list in which the curve segments will be placed.</param>
        /// <param name="crv">The Curve to turn into segments.</param>
        /// <param name="recursive">If true, curve segments will be divided into smaller segments. If false (recommended) PolyCurves will be returned instead.</param>
        public static bool CurveSegments(List<Curve> outputList, Curve crv, bool recursive)
        {
            if (crv == null)
            {
                return false;
            }

            PolyCurve pc = crv as PolyCurve;
            if (pc != null)
            {
                if (recursive)
                {
                    // RemoveNesting flattens nested polycurves in place, which changes the
                    // caller's curve, so that Explode yields only leaf segments.
                    pc.RemoveNesting();
                }
                var segments = pc.Explode();
                if (segments == null)
                {
                    return false;
                }
                // An empty explode returns false without adding anything to the list.
                if (segments.Length == 0)
                {
                    return false;
                }
                if (recursive)
                {
                    foreach (Curve e in segments)
                    {
                        // The results of the recursive calls are ignored, so a segment that cannot
                        // be split adds nothing and the call still returns true.
                        CurveSegments(outputList, e, recursive);
                    }
                }
                else
                {
                    foreach (Curve e in segments)
                    {
                        outputList.Add(e.DuplicateShallow() as Curve);
                    }
                }
                return true;
            }

            PolylineCurve plc = crv as PolylineCurve;
            if (plc != null)
            {
                if (recursive)
                {
                    // A polyline with n points gives n − 1 lines; for example 4 points give 3
                    // LineCurves.
                    for (int i = 0; i < (plc.PointCount - 1); i++)
                    {
                        outputList.Add(new LineCurve(plc.Point(i), plc.Point(i + 1)) as Curve);
                    }
                }
                else
                {
                    outputList.Add(plc.DuplicateCurve());
                }
                return true;
            }

            Polyline pli;
            // This catches curves of other types whose shape is exactly a polyline.
            if (crv.TryGetPolyline(out pli))
            {
                if (recursive)
                {
                    for (int i = 0; i < pli.Count - 1; i++)
                    {
                        outputList.Add(new LineCurve(pli[i], pli[i + 1]) as Curve);
                    }
                }
                else
                {
                    outputList.Add(new PolylineCurve(pli) as Curve);
                }
                return true;
            }

            LineCurve lc = crv as LineCurve;
            if (lc != null)
            {
                outputList.Add(lc.DuplicateCurve());
                return true;
            }

            ArcCurve ac = crv as ArcCurve;
            if (ac != null)
            {
                outputList.Add(ac.DuplicateCurve());
                return true;
            }

            NurbsCurve nc = crv.ToNurbsCurve();
            if (nc == null)
                return false;

            // Has to be another kind of curve
            double t0 = nc.Domain.Min;
            double t1 = nc.Domain.Max;
            double t;
            // Records the list size so the check after the loop can tell whether this call added
            // any pieces.
            int count = outputList.Count;

            // Each pass finds the next break in tangent continuity after t0 and trims the span
            // [t0, t]. Spans shorter than 1e-10 in parameter are skipped, and invalid trims are
            // dropped.
            while (nc.GetNextDiscontinuity(Continuity.C1_locus_continuous, t0, t1, out t))
            {
                Interval trimCrvRange = new Interval(t0, t);
                if (trimCrvRange.Length < 1e-10)
                {
                    t0 = t;
                    continue;
                }
                Curve trimmedCurve = nc.DuplicateCurve();
                trimmedCurve = trimmedCurve.Trim(trimCrvRange);
                if (trimmedCurve.IsValid)
                {
                    outputList.Add(trimmedCurve);
                }
                t0 = t;
            }

            // When no break produced a piece, as on a smooth curve, the whole NURBS curve is added
            // as one piece.
            if (outputList.Count == count)
            {
                outputList.Add(nc as Curve);
            }

            return true;
        }
    }
}
