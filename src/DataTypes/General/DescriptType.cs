using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.General;

namespace TeldaVel.DataTypes.General
{
    /// <summary>
    /// Stores descriptive name, user comments, version code and creator name for a <see cref="Model"/>.
    /// </summary>
    public class DescriptType : GH_Goo<DescriptInfo>
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptType"/>.
        /// </summary>
        public DescriptType(DescriptType descriptType)
        {
            // Copy constructor behind Duplicate; the source's Value is assigned as is, and a null
            // argument throws.
            Value = descriptType.Value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptType"/>.
        /// </summary>
        public DescriptType()
        {
            // Starts with a new DescriptInfo so ToString has an object to call.
            Value = new DescriptInfo();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptType"/>.
        /// </summary>
        public DescriptType(DescriptInfo descript)
        {
            // A null argument is accepted here; ToString would then throw, while IsValid still
            // reports true.
            Value = descript;
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="DescriptType"/> is valid.
        /// <para>A <see cref="DescriptType"/> is valid by definition.</para>
        /// </summary>
        public override bool IsValid => true;
        /// <summary>
        /// Gets the name of this <see cref="DescriptType"/> class.
        /// </summary>
        public override string TypeName => Descript.DescriptName;
        /// <summary>
        /// Gets a description of this <see cref="DescriptType"/> class.
        /// </summary>
        public override string TypeDescription => Descript.DescriptDesc;


        /// <summary>
        /// Converts the <see cref="DescriptType"/> class to a easily readable <see cref="string"/>
        /// </summary>
        /// <returns>A <see cref="string"/> representation of this class.</returns>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Creates a duplicate of this <see cref="DescriptType" />.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            // The duplicate goes through the copy constructor, so it carries the assigned Value
            // rather than a rebuilt DescriptInfo.
            return new DescriptType(this);
        }

        #endregion
    }
}
