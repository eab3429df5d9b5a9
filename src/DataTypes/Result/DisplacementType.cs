/*
 * Grasshopper goo wrapper around a DisplacementResult, taking its display name and description
 * from the displacement result strings.
 */
using ConSteel.ModelObjects.Result;

using Grasshopper.Kernel.Types;

using TeldaVel.Resources;
using RESULTSSTRING = TeldaVel.Resources.Strings.Result.DisplacementResult;

namespace TeldaVel.DataTypes.Result
{
    public class DisplacementType : BaseCSType<DisplacementResult>
    {
        public DisplacementType()
        {
            // An empty wrapper holds null, which ToString reports instead of throwing.
            Value = null;
        }
        /// <summary>
        /// Supply a DisplacementResult instance
        /// </summary>
        public DisplacementType(DisplacementResult value)
        {
            Value = value;
        }
        /// <summary>
        /// Copy the value from another instance of DisplacementType
        /// </summary>
        public DisplacementType(DisplacementType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            // Duplicate goes through the copy constructor, which assigns the source's Value
            // without any cloning step.
            return new DisplacementType(this);
        }

        public override string ToString()
        {
            return Value == null ? "Null " + TypeName : Value.ToString();
        }

        public override string TypeName
            => RESULTSSTRING.Displacement_Nick;

        public override string TypeDescription
            => RESULTSSTRING.Displacement_Description;
    }
}
