/*
 * Wraps a model line as a Grasshopper value that also serves as an edge, and converts it into
 * Rhino and Grasshopper geometry for casting, bounds and preview. The GH_Line conversion is the
 * base step, and the GH_Curve cast is built on top of it. CSEdgeType reaches this type through the
 * explicit ICSEdgeType.Value and the edge cast. Parameters lists the line's layer and its two end
 * nodes as item parameters.
 */
using ConSteel.ModelObjects.Geometry;
using ConSteel.Serialization;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using Line = ConSteel.ModelObjects.Geometry.Line;

namespace TeldaVel.DataTypes
{
    public class CSLineType : BaseCSLayeredType<Line>, ICSEdgeType
    {
        /// <summary>
        /// Returns a new list in a fixed order: layer first, then start node, then end node. Each
        /// entry pairs the reflected Line property with the parameter type that carries it, a layer
        /// parameter for Layer and point parameters for both nodes.
        /// </summary>
        public static IReadOnlyList<General.ConSteelPropertyParameter> Parameters()
        {
            var list = new List<General.ConSteelPropertyParameter>();
            list.Add(new General.ConSteelPropertyParameter(typeof(Line).GetProperty(nameof(Line.Layer)),
                   new Parameters.CSLayerParam
                   {
                       Name = Resources.Strings.Geometry.Line.LayerParam_Name,
                       NickName = Resources.Strings.Geometry.Line.LayerParam_NickName,
                       Description = Resources.Strings.Geometry.Line.LayerParam_Desc,
                       Access = Grasshopper.Kernel.GH_ParamAccess.item
                   }));

            list.Add(new General.ConSteelPropertyParameter(typeof(Line).GetProperty(nameof(Line.StartNode)),
                   new Parameters.CSPointParam
                   {
                       Name = Resources.Strings.Geometry.Line.StartPoint_Name,
                       NickName = Resources.Strings.Geometry.Line.StartPoint_NickName,
                       Description = Resources.Strings.Geometry.Line.StartPoint_Description,
                       Access = Grasshopper.Kernel.GH_ParamAccess.item
                   }));

            list.Add(new General.ConSteelPropertyParameter(typeof(Line).GetProperty(nameof(Line.EndNode)),
                   new Parameters.CSPointParam
                   {
                       Name = Resources.Strings.Geometry.Line.EndPoint_Name,
                       NickName = Resources.Strings.Geometry.Line.EndPoint_NickName,
                       Description = Resources.Strings.Geometry.Line.EndPoint_Description,
                       Access = Grasshopper.Kernel.GH_ParamAccess.item
                   }));

            return list;
        }

        /// <summary>
        /// Implemented explicitly because the inherited Value is typed as Line; this one returns
        /// the same object typed as IEdge for edge wrappers such as CSEdgeType.
        /// </summary>
        IEdge ICSEdgeType.Value
        {
            get
            {
                return Value;
            }

        }

        #region Constructors

        public CSLineType()
        {
            Value = null;
        }

        public CSLineType(Line cSLine)
        {
            Value = cSLine;
        }

        public CSLineType(CSLineType source)
        {
            Value = source.Value;
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new CSLineType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Casting to its own type hands back this instance itself, not a new wrapper.
            if (typeof(Q) == typeof(CSLineType))
            {
                target = (Q)(object)this;
                return true;
            }
            // A CSEdgeType target is built around the same Line, and CSEdgeType turns that Line
            // into a new CSLineType through CreateCSEdgeType.
            if (typeof(Q) == typeof(CSEdgeType))
            {
                target = (Q)(object)new CSEdgeType((IEdge)Value);
                return true;
            }
            if (typeof(Q) == typeof(GH_Line))
            {
                // The coordinates of both end nodes go into a Rhino line; for example, nodes
                // (0,0,0) and (10,0,0) give a 10-unit line along X.
                object tmpTarget = new GH_Line(new Rhino.Geometry.Line(
                    Value.StartNode.Value.X,
                    Value.StartNode.Value.Y,
                    Value.StartNode.Value.Z,
                    Value.EndNode.Value.X,
                    Value.EndNode.Value.Y,
                    Value.EndNode.Value.Z));
                target = (Q)tmpTarget;
                return true;
            }
            if (typeof(Q) == typeof(GH_Curve))
            {
                // The curve is produced in two steps. The line is first cast to GH_Line, then
                // GH_Curve.CastFrom converts that line into a curve.
                GH_Line tmpGHLine = new GH_Line();
                this.CastTo(ref tmpGHLine);
                GH_Curve tmpTarget = new GH_Curve();
                tmpTarget.CastFrom(tmpGHLine);
                target = (Q)(object)tmpTarget;
                return true;
            }

            return false;
        }
        #endregion

        #region Properties

        public override string TypeName
        {
            get
            {
                return Resources.Strings.Geometry.Line.Line_Nick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Geometry.Line.Line_Name;
            }
        }

        public override BoundingBox Boundingbox
        {
            get
            {
                // The box spans only the two end nodes, then Inflate(1.0) grows it by one unit on
                // every side. For example, nodes (0,0,0) and (10,0,0) give a box from (-1,-1,-1)
                // to (11,1,1), so a line lying on an axis still gets a box with volume.
                var pointA = Value.StartNode.Value;
                var pointB = Value.EndNode.Value;
                BoundingBox tmp = new BoundingBox(new Point3d[] { Util.Adapter.Point3dToPoint3d(pointA), Util.Adapter.Point3dToPoint3d(pointB) });
                tmp.Inflate(1.0);
                return tmp;
            }
        }
        public ConSteel.ModelObjects.General.Layer Layer
        { 
            get
            {
                // The as-cast yields null when the line's layer is not a Layer of this concrete
                // type.
                return Value.Layer as ConSteel.ModelObjects.General.Layer;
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
            // The wire preview draws the straight segment between the two nodes in the colour
            // Grasshopper supplies through args.
            args.Pipeline.DrawLine(
                new Rhino.Geometry.Line(
                    Value.StartNode.Value.X,
                    Value.StartNode.Value.Y,
                    Value.StartNode.Value.Z,
                    Value.EndNode.Value.X,
                    Value.EndNode.Value.Y,
                    Value.EndNode.Value.Z),
                args.Color);
        }
        protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args)
        { }

        public void Serialize(ISerializer serializer)
        {
            serializer.Serialize(Value);
        }
        #endregion
    }
}
