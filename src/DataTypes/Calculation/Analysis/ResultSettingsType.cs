using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Resources.Strings.Calculation;

namespace TeldaVel.DataTypes.Calculation.Analysis
{
    /// <summary>
    /// Provides all user settings that have an impact on the global analysis calculation.
    /// </summary>
    public class ResultSettingsType : GH_Goo<ConSteel.ModelObjects.Calculation.Analysis.ResultSettings>
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultSettingsType"/> class.
        /// </summary>
        public ResultSettingsType()
        {
            // The parameterless constructor fills Value with new default settings, so ToString and
            // CastTo always have an object to work with before any input is assigned.
            Value = new ConSteel.ModelObjects.Calculation.Analysis.ResultSettings();

        } 
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultSettingsType"/> class.
        /// </summary>
        public ResultSettingsType(ConSteel.ModelObjects.Calculation.Analysis.ResultSettings value)
        {
            Value = value;
        }

        /// <summary>
        /// Copy constructor used by Duplicate; the source's Value is assigned as is, and a null
        /// source throws before Value is read.
        /// </summary>
        public ResultSettingsType(ResultSettingsType source)
        {
            Value = source.Value;
        }


        /// <summary>
        /// Creates a duplicate of this <see cref="ResultSettingsType" />.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new ResultSettingsType(this);
        }

        /// <summary>
        /// Attempt to cast the value to the target.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            var type = typeof(Q);

            if (type == typeof(ConSteel.ModelObjects.Calculation.Analysis.ResultSettings))
            {
                // Q is an open generic type, so the value is boxed to object first; the cast then
                // succeeds at run time because Q was just checked to be the settings type.
                target = (Q)(object)Value;
                return true;
            }

            // Any other target type is left to the default GH_Goo handling.
            return base.CastTo(ref target);
        }

        /// <summary>
        /// Converts the <see cref="ResultSettingsType"/> class to a easily readable <see cref="string"/>
        /// </summary>
        /// <returns>A <see cref="string"/> representation of this class.</returns>
        public override string ToString()
        {
            return Value.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the type name of this <see cref="ResultSettingsType"/>.
        /// </summary>
        public override string TypeName => Resources.Strings.Calculation.ResultSettings.AnalysisResultSettings_Nick;
        /// <summary>
        /// Gets the type description of this <see cref="ResultSettingsType"/>.
        /// </summary>
        public override string TypeDescription => Resources.Strings.Calculation.ResultSettings.AnalysisResultSettings_Description;

        /// <summary>
        /// Gets a value indicating whether this <see cref="ResultSettingsType"/> is valid.
        /// <para>A <see cref="ResultSettingsType"/> is valid by definition.</para>
        /// </summary>
        public override bool IsValid => true;

        #endregion
    }
}
