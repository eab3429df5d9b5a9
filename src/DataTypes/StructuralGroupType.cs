/*
 * Wraps a ConSteel structural group as Grasshopper goo built on BaseCSType. The parameterless
 * constructor leaves Value null. The other constructors take a group or another wrapper's Value,
 * and Duplicate goes through the copy constructor. CastToDerived lets downstream code unwrap the
 * goo back to the raw structural group.
 */
using Grasshopper.Kernel.Types;

namespace TeldaVel.DataTypes
{
    public class StructuralGroupType : BaseCSType<ConSteel.ModelObjects.Structural.StructuralGroup>
    {
        #region Constructors

        public StructuralGroupType()
        {
            Value = null;
        }

        public StructuralGroupType(ConSteel.ModelObjects.Structural.StructuralGroup StructuralGroup)
        {
            Value = StructuralGroup;
        }

        public StructuralGroupType(StructuralGroupType source)
        {
            Value = source.Value;
        }
        #endregion

        #region Overrides

        public override IGH_Goo Duplicate()
        {
            return new StructuralGroupType(this);
        }

        /// <summary>
        /// The value goes through object because a generic Q cannot be cast directly from a
        /// concrete type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Only an exact request for the StructuralGroup type succeeds, and it hands out the
            // wrapped group itself, which is null if Value is null. Any other target returns
            // false.
            if (typeof(Q) == typeof(ConSteel.ModelObjects.Structural.StructuralGroup))
            {
                target = (Q)(object)Value;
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
                return Resources.Strings.Struct.StructuralGroup.StructuralGroupNick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Struct.StructuralGroup.StructuralGroupName;
            }
        }
        #endregion
    }
}
