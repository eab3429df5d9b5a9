/*
 * Wraps any supported edge as a Grasshopper value by choosing a line or arc wrapper from the
 * edge's runtime type, then forwarding value access, casting, bounds, text and wire preview to
 * that wrapper. Setting Value is the only place the wrapper is rebuilt, so the getter returns
 * whatever edge the latest wrapper holds.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Geometry;
using System;

namespace TeldaVel.DataTypes
{
    public class CSEdgeType : BaseCSLayeredType<IEdge>
    {

        /// <summary>
        /// Holds the CSLineType or CSArcType built from the current edge. It is null until a value
        /// is set, and the members below fall back on null-conditional access for that case.
        /// </summary>
        private ICSEdgeType _concreteType;
        public override IEdge Value
        { 
            get
            {
                return _concreteType?.Value;
            }
            set
            {
                _concreteType = CreateCSEdgeType(value);
            }
        }

        #region Constructors
        public CSEdgeType()
        { }

        public CSEdgeType(IEdge value)
        {
            Value = value;
        }

        public CSEdgeType(CSEdgeType source)
        {
            // A null source value is not assigned, so the copy keeps a null wrapper instead of
            // passing null into CreateCSEdgeType.
            if (source.Value != null)
                Value = source.Value;
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new CSEdgeType(this);
        }
        /// <summary>
        /// Casting is left entirely to the concrete wrapper, so an edge holding a Line casts to
        /// exactly the targets CSLineType supports.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return _concreteType.CastTo(ref target);
        }

        #endregion

        #region Properties

        public override string TypeName
        {
            get
            {
                return Resources.Strings.Struct.Edge.Edge_Nick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Struct.Edge.Edge_Description;
            }
        }

        public override Rhino.Geometry.BoundingBox Boundingbox
        {
            get
            {
                return _concreteType?.ClippingBox ?? Rhino.Geometry.BoundingBox.Empty;
            }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return _concreteType?.ToString() ?? "";
        }
        protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args)
        {
            _concreteType?.DrawViewportWires(args);
        }
        protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args)
        { }

        /// <summary>
        /// Pattern matching picks the wrapper: a Line edge yields a CSLineType and an Arc yields a
        /// CSArcType. Any other edge type throws NotImplementedException naming that type.
        /// </summary>
        public static ICSEdgeType CreateCSEdgeType(IEdge edge)
        {
            switch (edge)
            {
                case Line line:
                    return new CSLineType(line);
                case Arc arc:
                    return new CSArcType(arc);
                default:
                    throw new NotImplementedException("Type is not implemented correctly as a ICSEdgeType: " + edge.GetType().ToString());
            }
        }
        #endregion
    }
}
