/*
 * Wraps any object that surface loads can act on by handing all work to a concrete wrapper chosen
 * from its runtime type: a Plate gets CSPlateType and a LoadTransferSurface gets
 * CSLoadTransferSurfaceType. Value is stored only inside that wrapper. Casting, drawing, bounding
 * box and text all forward to it. When no wrapper exists, they fall back to false, nothing drawn,
 * an empty box or "Null".
 */
using System;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;



namespace TeldaVel.DataTypes
{
    public class CSSurfaceLoadBearingType : BaseCSType<ISurfaceLoadBearing>, IGH_PreviewData
    {
        private ICSSurfaceLoadBearingType _concreteType;
        
        public override ISurfaceLoadBearing Value
        {
            get { return _concreteType?.Value; }
            // Each assignment replaces the wrapper, so the getter always returns what the newest
            // wrapper holds.
            set { _concreteType = CreateCSPlateLoadBearingType(value); }
        }
        /// <summary>
        /// Any type other than the two handled cases reaches the throw.
        /// </summary>
        public static ICSSurfaceLoadBearingType CreateCSPlateLoadBearingType(ISurfaceLoadBearing obj)
        {
            switch (obj)
            {
                case Plate p: return new CSPlateType(p);
                case LoadTransferSurface lts: return new CSLoadTransferSurfaceType(lts);
            }
            throw new NotImplementedException("Type is not implemented correctly as a ICSPlateLoadBearingType: " + obj.GetType());
        }

        /// <summary>
        /// Leaves the wrapper null, so Value reads as null until one is set.
        /// </summary>
        public CSSurfaceLoadBearingType()
        {
        }

        public CSSurfaceLoadBearingType(ISurfaceLoadBearing value)
        {
            Value = value;
        }

        public CSSurfaceLoadBearingType(CSSurfaceLoadBearingType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// The copy wraps the same underlying object again through the Value setter.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new CSSurfaceLoadBearingType(this);
        }

        

        public override string TypeName
        {
            get { return "CSSurfaceLoadBearingObject"; }
        }

        public override string TypeDescription
        {
            get { return "Represents an object on which surface loads can act, (eg.: a structural plate, or a load transfer surface) in ConSteel model"; }
        }


        public BoundingBox Boundingbox => _concreteType?.ClippingBox ?? BoundingBox.Empty;

        public BoundingBox ClippingBox
        {
            get { return Boundingbox; }
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Casting goes entirely through the concrete wrapper and returns false when none is
            // set.
            return _concreteType != null && _concreteType.CastTo(out target);
        }

        public override string ToString()
        {
            return _concreteType?.ToString() ?? "Null";
        }
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            _concreteType?.DrawViewportWires(args);
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            _concreteType?.DrawViewportMeshes(args);
        }
        
        /// <summary>
        /// Requires a Value to have been set, since the wrapper is used here without a null check.
        /// </summary>
        public bool GetGHSurface(out GH_Surface surface)
        {
            return _concreteType.GetGHSurface(out surface);
        }
    }
}
