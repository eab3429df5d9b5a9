/*
 * Wraps any ISurfaceLoadBearing by handing it to a concrete wrapper chosen by type: PlateType for
 * a Plate, LoadTransferSurfaceType for a LoadTransferSurface. Value, bounding box, casts, drawing
 * and ToString all forward to that wrapper. With no value they give null, an empty box, false or
 * an empty string.
 */
using System;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.Resources.Strings;
using Strings = TeldaVel.Resources.Strings;
using TeldaVel.Util;
using Rhino.Geometry;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.DataTypes
{
    public class SurfaceLoadBearingType : BaseCSType<ConSteel.ModelObjects.Structural.ISurfaceLoadBearing>,
        IGH_PreviewData
    {
        /// <summary>
        /// The only state; Value is read back through this wrapper.
        /// </summary>
        private ICSSurfaceLoadBearingType _concreteType;

        public override ISurfaceLoadBearing Value
        {
            get { return _concreteType?.Value; }
            // Every set builds a fresh wrapper; a type with no matching wrapper throws
            // NotImplementedException.
            set { _concreteType = CreateCSPlateLoadBearingType(value); }
        }

        public SurfaceLoadBearingType()
        {
        }

        public SurfaceLoadBearingType(ISurfaceLoadBearing value)
        {
            Value = value;
        }

        public SurfaceLoadBearingType(SurfaceLoadBearingType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new SurfaceLoadBearingType(this);
        }

        public override string TypeName => Strings.Param.SurfaceLoadBearingParam.SurfaceLoadBearingNick;

        public override string TypeDescription => Strings.Param.SurfaceLoadBearingParam.SurfaceLoadBearingDesc;

        public BoundingBox Boundingbox => _concreteType?.ClippingBox ?? BoundingBox.Empty;

        public BoundingBox ClippingBox => Boundingbox;

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // An empty wrapper refuses every cast; otherwise the concrete type decides.
            return _concreteType != null && _concreteType.CastTo(out target);
        }

        public override string ToString()
        {
            return _concreteType?.ToString() ?? "";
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
        /// A null input gives null, so an empty value is allowed; any other unmatched type throws
        /// with its type name in the message.
        /// </summary>
        public static ICSSurfaceLoadBearingType CreateCSPlateLoadBearingType(ISurfaceLoadBearing obj)
        {
            switch (obj)
            {
                case null:
                    return null;
                case Plate plate:
                    return new PlateType(plate);
                case LoadTransferSurface surface:
                    return new LoadTransferSurfaceType(surface);
            }

            throw new NotImplementedException("Type is not implemented correctly as a ICSPlateLoadBearingType: " +
                                              obj.GetType().ToString());
        }

        public bool GetGHSurface(out GH_Surface surface)
        {
            // Forwards without a null check, so it needs a value to be set first.
            return _concreteType.GetGHSurface(out surface);
        }
    }
}
