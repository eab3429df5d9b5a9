using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.Calculation;
namespace TeldaVel.DataTypes.Calculation.Design
{
    /// <summary>
    /// Provides all user settings that have an impact on the global design calculation.
    /// </summary>
    public class DesignSettingsType : BaseCSType<ConSteel.ModelObjects.Calculation.Design.DesignSettings>
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignSettingsType"/> class.
        /// </summary>
        public DesignSettingsType() : base()
        {
            // The base constructor runs first, so this assignment replaces whatever Value it left
            // with a new default settings object.
            Value = new ConSteel.ModelObjects.Calculation.Design.DesignSettings();

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignSettingsType"/> class.
        /// </summary>
        public DesignSettingsType(ConSteel.ModelObjects.Calculation.Design.DesignSettings value)
        {
            Value = value;
        }

        /// <summary>
        /// Copy constructor behind Duplicate; the source's Value is assigned as is, and a null
        /// source throws before Value is read.
        /// </summary>
        public DesignSettingsType(DesignSettingsType source)
        {
            Value = source.Value;
        }


        /// <summary>
        /// Creates a duplicate of this <see cref="DesignSettingsType" />.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new DesignSettingsType(this);
        }
        /// <summary>
        /// Converts the <see cref="DesignSettingsType"/> class to a easily readable <see cref="string"/>
        /// </summary>
        /// <returns>A <see cref="string"/> representation of this class.</returns>
        public override string ToString()
        {
            // Throws if Value is null, for example after construction with a null settings object.
            return Value.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the type name of this <see cref="DesignSettingsType"/>.
        /// </summary>
        public override string TypeName => DesignSettings.DesignSettings_Nick;
        /// <summary>
        /// Gets the type description of this <see cref="DesignSettingsType"/>.
        /// </summary>
        public override string TypeDescription => DesignSettings.DesignSettings_Description;
        #endregion
    }
}
