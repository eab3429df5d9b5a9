/*
 * Wraps a ConSteel node as layered Grasshopper goo so points can move between Rhino and ConSteel.
 * Parameters exposes its layer and X, Y, Z coordinates. CastFrom accepts Grasshopper points,
 * support points and any goo that converts to a point, while CastToDerived produces a GH_Point.
 * The preview draws the node as a single point in the wire pass.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.MathObjects;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Reflection;
using CsPoint3d = ConSteel.ModelObjects.Geometry.Node;

namespace TeldaVel.DataTypes
{
    public class CSPointType : BaseCSLayeredType<Node>
    {
        /// <summary>
        /// Returns a fresh list on each call, with Layer first, then X, Y and Z as number
        /// parameters, all with item access.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            var list = new List<ConSteelPropertyParameter>()
            {
                new ConSteelPropertyParameter(typeof(Node).GetProperty(nameof(CsPoint3d.Layer)), new CSLayerParam()
                {
                   Name=Resources.Strings.Geometry.Node.LayerParam_Name,
                   NickName=Resources.Strings.Geometry.Node.LayerParam_NickName,
                   Description=Resources.Strings.Geometry.Node.LayerParam_Desc,
                   Access=GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(Node).GetProperty(nameof(CsPoint3d.X)), new Param_Number()
                {
                    Name=Resources.Strings.Geometry.Node.X_Name,
                    NickName=Resources.Strings.Geometry.Node.X_Nick,
                    Description=Resources.Strings.Geometry.Node.X_Description,
                    Access=Grasshopper.Kernel.GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(Node).GetProperty(nameof(CsPoint3d.Y)),new Param_Number()
                {
                    Name=Resources.Strings.Geometry.Node.Y_Name,
                    NickName=Resources.Strings.Geometry.Node.Y_Nick,
                    Description=Resources.Strings.Geometry.Node.Y_Description,
                    Access=Grasshopper.Kernel.GH_ParamAccess.item
                }),
                new ConSteelPropertyParameter(typeof(Node).GetProperty(nameof(CsPoint3d.Z)),new Param_Number()
                {
                    Name=Resources.Strings.Geometry.Node.Z_Name,
                    NickName=Resources.Strings.Geometry.Node.Z_Nick,
                    Description=Resources.Strings.Geometry.Node.Z_Description,
                    Access=Grasshopper.Kernel.GH_ParamAccess.item
                })
            };
            return list;
        }

        public CSPointType()
        {
            this.Value = null;
        }

        public CSPointType(CsPoint3d cSPoint3d)
        {
            this.Value = cSPoint3d;
        }

        public CSPointType(CSPointType source)
        {
            this.Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new CSPointType(this);
        }


        /// <summary>
        /// Value.Value holds the node's coordinates, and its X, Y and Z are copied into a new Rhino
        /// Point3d. Only GH_Point is supported as a target.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Point))
            {
                object asTarget = new GH_Point(new Point3d(Value.Value.X, Value.Value.Y, Value.Value.Z));
                target = (Q)asTarget;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tries sources from most specific to most general: a GH_Point, then a support point's
        /// CSPoint, then any goo that casts to CSPointType or to a point, and finally the base
        /// class.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is GH_Point point)
            {
                Value = new CsPoint3d(Adapter.Point3dToPoint3d(point.Value));
                return true;
            }
            if (source is SupportPointType pointType)
            {
                // A support point carries its node in CSPoint, which becomes this value directly
                // without going through coordinates.
                Value = pointType.Value.CSPoint;
                return true;
            }
            if (source is IGH_Goo c)
            {
                if (c.CastTo(out CSPointType csPoint))
                { Value = csPoint.Value; return true; }
                else
                {
                    // ghPoint starts as an empty GH_Point. If the goo casts to a non-null point,
                    // ghPoint becomes that very object, so the reference check below succeeds and
                    // GH_Point.CastFrom is skipped. Otherwise CastFrom(c) gets a second try at
                    // reading a point from c.
                    GH_Point ghPoint = new GH_Point();
                    if (c.CastTo(out GH_Point castPoint) && castPoint != null) ghPoint = castPoint;
                    if (ghPoint == castPoint || ghPoint.CastFrom(c))
                    {
                        Value = new CsPoint3d(Adapter.Point3dToPoint3d(ghPoint.Value));
                        return true;
                    }
                }
            }
            // Sources that none of the branches above accept are left to the base class.
            return base.CastFrom(source);
        }

        public override string TypeName => Resources.Strings.Param.PointParam.Point_Nick;

        public override string TypeDescription => Resources.Strings.Param.PointParam.Point_Name;

        /// <summary>
        /// Reports a default-constructed box rather than one built around the node.
        /// </summary>
        public override BoundingBox Boundingbox => new BoundingBox();

        /// <summary>
        /// The hard cast throws when Value is some other type. The as cast yields null when the
        /// layer is not a ConSteel.ModelObjects.General.Layer.
        /// </summary>
        public ConSteel.ModelObjects.General.Layer Layer => ((ModelObjectWithLayer)Value).Layer as ConSteel.ModelObjects.General.Layer;

        public override string ToString()
        {
            return Value.ToString();
        }

        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            // Draws the node in Grasshopper's wire colour, unlike loads, which take the load case
            // colour.
            args.Pipeline.DrawPoint(Adapter.Point3dToPoint3d(Value.Value), args.Color);
        }

        /// <summary>
        /// Nothing is drawn in the mesh pass.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }
    }

}
