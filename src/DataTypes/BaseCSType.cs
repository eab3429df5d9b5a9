/*
 * Base Grasshopper goo wrapper for model objects that can check their own validity. Validity and
 * display text come from the wrapped value; a null value reads as invalid with empty text. Casting
 * out tries the wrapped type itself, then a few fixed targets (GUID, plane, layer wrapper, raw
 * layer), then a subclass hook. It ends with the hook of a general model-object wrapper, so a
 * target equal to the value's runtime type still succeeds.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using System.Windows;
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using TeldaVel.DataTypes.General;
using TeldaVel.Util;

namespace TeldaVel.DataTypes
{
    public abstract class BaseCSType<T> : GH_Goo<T>, ICSModelObjectType
        where T : IValidable, IModelObject
    {
        /// <summary>
        /// Returns null at this level. Because it is static, a same-named member in a subclass
        /// hides it rather than overriding it.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters() => null;
        public sealed override bool IsValid => Value?.IsValid() ?? false;
        public IModelObject CSModelObjectValue => Value;


        public override string ToString() => Value?.ToString() ?? "";
        public sealed override bool CastTo<Q>(ref Q target)
        {
            // Only an exact match with T succeeds here; a base type or interface of T goes on to
            // the later steps.
            if (typeof(Q) == typeof(T))
            {
                target = (Q)(object)Value;
                return true;
            }

            switch (target)
            {
                case var _ when typeof(Q) == typeof(Grasshopper.Kernel.Types.GH_Guid):
                    // A null value still casts, giving a GH_Guid that holds Guid.Empty.
                    var guidTarget = new Grasshopper.Kernel.Types.GH_Guid(Value?.InstanceGuid ?? Guid.Empty);
                    target = (Q)(object)guidTarget;
                    return true;

                case var _ when typeof(Q) == typeof(Grasshopper.Kernel.Types.GH_Plane):
                    // Succeeds only when the value has a non-null local coordinate system;
                    // otherwise the break leads on to the subclass hook and the fallback.
                    if (Value is ILocalCoordinateSystem localCS && localCS.LocalCoordinateSystem != null)
                    {
                        target = (Q)(object)new Grasshopper.Kernel.Types.GH_Plane(
                            Adapter.PlaneToPlane(localCS.LocalCoordinateSystem.Value));
                        return true;
                    }
                    break;

                case var _ when typeof(Q) == typeof(CSLayerType):
                    if (Value is ILayered iLayeredValue &&
                        iLayeredValue.Layer is Layer conSteelLayer)
                    {
                        target = (Q)(object)new CSLayerType(conSteelLayer);
                        return true;
                    }
                    break;

                case var _ when typeof(Q) == typeof(Layer):
                    // Unlike the CSLayerType case above, any ILayered value succeeds here, with
                    // its Layer passed through as it is.
                    if (Value is ILayered layeredValue)
                    {
                        target = (Q)(object)layeredValue.Layer;
                        return true;
                    }
                    break;

                default: break;
            }

            if (CastToDerived(ref target))
            {
                return true;
            }

            // Last resort: the general wrapper matches Q against the value's runtime type. For
            // example, a value of a concrete class is returned when Q is exactly that class, even
            // though T is only an interface.
            return new CSModelObjectType(Value).CastToDerived(ref target);
        }

        protected virtual bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        public override object ScriptVariable() => Value;
    }
}
