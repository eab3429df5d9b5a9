/*
 * Wraps any model object in one general goo type, so a parameter can carry mixed kinds of objects.
 * It takes in a raw ModelObject or any wrapper that exposes a model object. It casts out only to
 * the value's exact runtime type, and every typed wrapper falls back on that cast.
 */
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel.Types;
using TeldaVel.Resources.Strings.Deconstruct;
using IModelObject = ConSteel.ModelObjects.IModelObject;

namespace TeldaVel.DataTypes
{
    public class CSModelObjectType : BaseCSType<IModelObject>
    {
        public CSModelObjectType()
        {
            Value = null;
        }

        public CSModelObjectType(IModelObject obj)
        {
            Value = obj;
        }

        public CSModelObjectType(CSModelObjectType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate() => new CSModelObjectType(this);

        public override bool CastFrom(object source)
        {
            if (source is ModelObject msource)
            {
                // A temporary wrapper is built only to store msource; the stored value is msource
                // itself.
                Value = new CSModelObjectType(msource).Value;
                return true;
            }
            else if (source is TeldaVel.DataTypes.General.ICSModelObjectType icsoSource)
            {
                // Any wrapper that implements the interface can be re-wrapped here, whatever its
                // specific model type.
                Value = icsoSource.CSModelObjectValue;
                return true;
            }
            return base.CastFrom(source);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Compares exact runtime types, so a target that is a base class or interface of the
            // value's type returns false.
            if (Value != null && typeof(Q) == Value.GetType())
            {
                target = (Q)(object)Value;
                return true;
            }
            return false;
        }

        public override string TypeName => ModelObjectRes.ModelObject_Nick;
        public override string TypeDescription => ModelObjectRes.ModelObject_Name;
    }
}
