using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.General;

namespace TeldaVel.DataTypes.General
{
    /// <summary>
    /// Represents a ConSteel Structure Portion Folder.
    /// </summary>
    public class PortionFolderType : BaseCSType<ConSteel.ModelObjects.General.Portions.PortionFolder>
    {
        /// <summary>
        /// Returns a list of paramteters for the class instance.
        /// </summary>
        /// <returns></returns>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            // Each entry ties a PortionFolder property, looked up by its name string, to the
            // Grasshopper parameter that shows it. GetProperty returns null if that string no
            // longer matches a public property name.
            var paramenters = new List<ConSteelPropertyParameter>();

            paramenters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.General.Portions.PortionFolder).GetProperty("Name"),
                new Param_String
                {
                    Name = PortionFolder.Name_Name,
                    NickName = PortionFolder.Name_NickName,
                    Description = PortionFolder.Name_Description,
                    Access = GH_ParamAccess.item
                }
            ));

            // Items is the only list-access entry here, so a component receives all folder items
            // as one list.
            paramenters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.General.Portions.PortionFolder).GetProperty("Items"),
                new CSModelObjectParam
                {
                    Name = PortionFolder.Items_Name,
                    NickName = PortionFolder.Items_NickName,
                    Description = PortionFolder.Items_Description,
                    Access = GH_ParamAccess.list
                  
                }
            ));

            // The property is IsVisible, while its resource keys use the shorter Visible.
            paramenters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.General.Portions.PortionFolder).GetProperty("IsVisible"),
                new Param_Boolean
                {
                    Name = PortionFolder.Visible_Name,
                    NickName = PortionFolder.Visible_NickName,
                    Description = PortionFolder.Visible_Description,
                    Access = GH_ParamAccess.item
                }
            ));    

            return paramenters;
        }

        #region Construction
        /// <summary>
        /// Initializes a new instance of the PortionFolderType class.
        /// </summary>
        public PortionFolderType()
        {
            Value = null;
        }
        /// <summary>
        /// Initializes a new instance of the PortionFolderType class.
        /// </summary>
        public PortionFolderType(PortionFolderType other)
        {
            // No new PortionFolder is constructed here; the new wrapper holds the same Value as
            // the source.
            Value = other.Value;
        }
        /// <summary>
        /// Initializes a new instance of the PortionFolderType class.
        /// </summary>
        public PortionFolderType(ConSteel.ModelObjects.General.Portions.PortionFolder folder)
        {
            Value = folder;
        }
        /// <summary>
        /// Creates a duplicate of this <see cref="PortionFolderType" />.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new PortionFolderType(this);
        }
        /// <summary>
        /// Emit the actual value as required.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Only a request for PortionFolderType itself succeeds, and it returns this same
            // instance rather than a copy. Every other target type falls through to false.
            if (typeof(Q) == typeof(PortionFolderType))
            {
                target = (Q)(object)this;
                return true;
            }

            return false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type name of this Goo instance.
        /// </summary>
        public override string TypeName => PortionFolder.PortionFolder_Nick;
        /// <summary>
        /// Gets the type description of this Goo instance.
        /// </summary>
        public override string TypeDescription => PortionFolder.PortionFolder_Name;

        #endregion
    }
}
