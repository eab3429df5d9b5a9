/*
 * Wraps a SupportEdge, a support laid along a structural edge, as a Grasshopper value that can be
 * previewed in the viewport and cast to a SupportType. The viewport preview samples the edge curve
 * at evenly spaced points. At each point it builds a placement plane, offsets that plane by
 * section and support eccentricities when the edge belongs to a beam, and then draws the support
 * symbol with a line back to the curve. The bounding box comes from the edge's start node, end
 * node and parameter midpoint, and the clipping box reuses it.
 */
using System;
using System.Collections.Generic;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Transform = Rhino.Geometry.Transform;

using Beam = ConSteel.ModelObjects.Structural.Beam;
using Edge = TeldaVel.Resources.Strings.Struct.Edge;
using Plane = Rhino.Geometry.Plane;

namespace TeldaVel.DataTypes
{
    public class SupportEdgeType : BaseCSType<SupportEdge>, IGH_PreviewData
    {
        /// <summary>
        /// Each read builds a new list that maps SupportEdge properties, found by name through
        /// reflection, to Grasshopper parameters carrying display strings and, for the two enums, a
        /// default value. A property name that does not exist on SupportEdge makes GetProperty
        /// return null for that entry.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();

                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("Name"),
                        new Param_String()
                        {
                            Name = Edge.Name_Name,
                            NickName = Edge.Name_NickName,
                            Description = Edge.Name_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("StructuralObject"),
                        new CSStructuralObjectParam()
                        {
                            Name = Edge.StructObj_Name,
                            NickName = Edge.StructObj_NickName,
                            Description = Edge.StructObj_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("Support"),
                        new CSSupportParam()
                        {
                            Name = Edge.SupportModel_Name,
                            NickName = Edge.SupportModel_NickName,
                            Description = Edge.SupportModel_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                // This entry defaults to LOCAL, which is the case where the preview follows the
                // edge's cross-section plane.
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("CoordinateSystem"),
                        new EnumParam<eDirectionType>(eDirectionType.LOCAL)
                        {
                            Name = Edge.CoordSys_Name,
                            NickName = Edge.CoordSys_NickName,
                            Description = Edge.CoordSys_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("EccType"),
                        new EnumParam<eEccType>(eEccType.DEFAULT)
                        {
                            Name = Edge.EccentricityType_Name,
                            NickName = Edge.EccentricityType_NickName,
                            Description = Edge.EccentricityType_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("EccY"),
                        new Param_Number()
                        {
                            Name = Edge.EccentricityY_Name,
                            NickName = Edge.EccentricityY_NickName,
                            Description = Edge.EccentricityY_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("EccZ"),
                        new Param_Number()
                        {
                            Name = Edge.EccentricityZ_Name,
                            NickName = Edge.EccentricityZ_NickName,
                            Description = Edge.EccentricityZ_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );
                parameters.Add(
                    new ConSteelPropertyParameter(
                        typeof(SupportEdge).GetProperty("Edge"),
                        new CSEdgeParam()
                        {
                            Name = Edge.SupportEdge_Name,
                            NickName = Edge.SupportEdge_NickName,
                            Description = Edge.SupportEdge_Description,
                            Access = GH_ParamAccess.item
                        }
                    )
                );

                return parameters;
            }
        }

        /// <summary>
        /// The parameterless constructor leaves Value null, so members that dereference Value need
        /// a wrapped edge first.
        /// </summary>
        public SupportEdgeType() => Value = null;

        public SupportEdgeType(SupportEdge value) => Value = value;

        public SupportEdgeType(SupportEdgeType source) => Value = source.Value;

        /// <summary>
        /// Duplicate goes through the copy constructor, which assigns the source's Value to the new
        /// wrapper.
        /// </summary>
        public override IGH_Goo Duplicate() => new SupportEdgeType(this);

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            GH_Curve gc = null;
            ConSteel.MathObjects.Plane plane = default;
            // The edge is turned into a Rhino curve through CSEdgeType's cast; if that cast fails,
            // nothing is drawn.
            if (new CSEdgeType(Value.Edge).CastTo(ref gc))
            {
                Curve crv = gc.Value;
                // The cast binds before the division, so the length is truncated and then
                // integer-divided: a length of 25000 gives 25 divisions, and 1999.7 gives 1 and is
                // clamped up to 2. The clamp keeps at least two segments on short edges and caps
                // very long edges at 100.
                int count = (int)crv.GetLength() / 1000;
                if (count < 2) count = 2;
                else if (count > 100) count = 100;
                // With includeEnds set, an open curve yields count + 1 points, so both end points
                // get a support symbol.
                crv.DivideByCount(count, true, out Point3d[] pts);

                foreach (var pt in pts)
                {
                    // The default plane uses the support's own X and Y axes, which applies when
                    // the direction type is not LOCAL.
                    Plane pl = new Plane(
                        pt,
                        Value.LocalCoordinateSystem.Value.X.Vector3dToVector3d(),
                        Value.LocalCoordinateSystem.Value.Y.Vector3dToVector3d()
                    );
                    if (Value.DirectionType == eDirectionType.LOCAL)
                    {
                        // In LOCAL mode the plane is replaced by the edge's cross-section plane at
                        // this point. If that plane cannot be found, the whole preview pass is
                        // aborted with an exception instead of drawing in a wrong orientation.
                        if (Value.Edge.GetCrossSectionPlaneAtPoint(ref plane, pt.Point3dToPoint3d()))
                        {
                            pl = new Plane(
                                pt,
                                plane.X.Vector3dToVector3d(),
                                plane.Y.Vector3dToVector3d()
                            );
                        }
                        else throw new ArithmeticException("Could not calculate cross section plane at given point of edge.");
                    }
                    // The offset and rotation steps below run only for edges on a Beam; any other
                    // structural object leaves the plane on the curve point.
                    if (Value.StructuralObject is Beam bm)
                    {
                        var bt = new BeamType(bm);
                        if (bt.GetRotatedSectionPlaneAtPoint(out Plane bmPlane, pt))
                        {
                            var section = new SectionType(bm.Section);
                            // The corner translation for the chosen eccentricity type gives the
                            // base x and y offsets. The support's own eccentricities and the
                            // beam's eccentricities are added on top. For example, a corner offset
                            // of 50, EccY 10 and a beam Eccentricity_Y of 5 give x = 65.
                            section.TranslationBySectionCorner(
                                Value.EccType,
                                out double x,
                                out double y
                            );
                            x += Value.EccY + bm.Eccentricity_Y;
                            y += Value.EccZ + bm.Eccentricity_Z;
                            // The offsets move along the beam's rotated section axes, not along
                            // the support plane's own axes, so the support sits where the beam's
                            // section places it.
                            pl.Translate(bmPlane.XAxis * x);
                            pl.Translate(bmPlane.YAxis * y);
                        }

                        // Only in LOCAL mode is the plane rolled about its own X axis by the
                        // beam's Direction_Rad. The rotation is centred on the already offset
                        // origin, so the offset itself is not rotated.
                        if (Value.DirectionType == eDirectionType.LOCAL)
                        {
                            pl.Transform(
                                Transform.Rotation(
                                    bm.Direction_Rad,
                                    pl.XAxis,
                                    pl.Origin
                                )
                            );
                        }
                    }

                    // Passing scaledToView false keeps the symbol at model scale instead of
                    // scaling it to the view.
                    SupportType.DrawSupportWires(
                        Value.Support, pl,
                        args, scaledToView: false
                    );

                    // Joins the sampled curve point to the offset origin; when no offset was
                    // applied, the two points coincide.
                    args.Pipeline.DrawLine(
                        new Line(pt, pl.Origin),
                        SupportType.DisplayColor
                    );
                }
            }
        }

        /// <summary>
        /// Nothing is shaded, so the preview is made of wires only.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// SupportType is the only derived target handled. A null Value still produces a
        /// SupportType, wrapping null, and reports success.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(SupportType))
            {
                target = (Q)(object)new SupportType(Value?.Support);
                return true;
            }
            return false;
        }

        #region IGoo properties

        public override string TypeName => Edge.SupportEdgeNick;

        public override string TypeDescription => Edge.SupportEdgeName;

        public BoundingBox Boundingbox
        {
            get
            {
                // Evaluating the edge at parameter 0.5 adds its midpoint. The box therefore
                // encloses the start node, the end node and that midpoint only, and a curved edge
                // can bulge past it elsewhere.
                Point3D pt = default;
                if (Value?.Edge != null)
                {
                    Value.Edge.EvaluateEdgeAtParameter(ref pt, 0.5);
                    return new BoundingBox(
                        new[] {
                            Value.Edge.StartNode.Value.Point3dToPoint3d(),
                            Value.Edge.EndNode.Value.Point3dToPoint3d(),
                            pt.Point3dToPoint3d()
                        }
                    );
                }
                // With no edge to measure, a default BoundingBox is returned.
                return new BoundingBox();
            }
        }

        /// <summary>
        /// Clipping uses the same three-point box as Boundingbox, so anything drawn outside it,
        /// such as offset supports, is not taken into account.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;

        #endregion
    }
}
