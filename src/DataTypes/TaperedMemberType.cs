/*
 * Wraps a tapered-member structural object as a Grasshopper value and describes its editable
 * properties. A private static Parameters property pairs reflected properties of the member with
 * Grasshopper parameters labelled from resource strings. Value is kept in this class's own field.
 * Duplicate goes through the copy constructor, and the cast override declines every conversion.
 */
using System.Collections.Generic;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources.Strings.Struct;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using StructuralTaperedMember = ConSteel.ModelObjects.Structural.TaperedMember;

namespace TeldaVel.DataTypes
{
    public class TaperedMemberType : BaseCSType<StructuralTaperedMember>
    {
        /// <summary>
        /// Rebuilt on every read: Name as text, StartHeight and EndHeight as numbers, Format as an
        /// enum defaulting to UNIFORM_DEPTH, and EccentricityAdjustment as an enum defaulting to
        /// ADJUST_BY_END_NODE, all with single-item access. Properties are found by name through
        /// reflection, so a renamed property yields a null PropertyInfo rather than a compile
        /// error.
        /// </summary>
        static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                var properties = new List<ConSteelPropertyParameter>();

                properties.Add(new ConSteelPropertyParameter(typeof(StructuralTaperedMember).GetProperty("Name"), new Grasshopper.Kernel.Parameters.Param_String()
                {
                    Name = TaperedMember.Name_Name,

                    NickName = TaperedMember.Name_NickName,
                    Description = TaperedMember.Name_Description,
                    Access = GH_ParamAccess.item
                }));

                properties.Add(new ConSteelPropertyParameter(typeof(StructuralTaperedMember).GetProperty("StartHeight"), new Grasshopper.Kernel.Parameters.Param_Number()
                {
                    Name = TaperedMember.StartHeight_Name,

                    NickName = TaperedMember.StartHeight_NickName,
                    Description = TaperedMember.StartHeight_Description,
                    Access = GH_ParamAccess.item
                }));

                properties.Add(new ConSteelPropertyParameter(typeof(StructuralTaperedMember).GetProperty("EndHeight"), new Grasshopper.Kernel.Parameters.Param_Number
                {
                    Name = TaperedMember.EndHeight_Name,

                    NickName = TaperedMember.EndHeight_NickName,
                    Description = TaperedMember.EndHeight_Description,
                    Access = GH_ParamAccess.item
                }));

                properties.Add(new ConSteelPropertyParameter(typeof(StructuralTaperedMember).GetProperty("Format"), new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.TaperingFormat>(ConSteel.Constants.TaperingFormat.UNIFORM_DEPTH)
                {
                    Name = TaperedMember.Format_Name,

                    NickName = TaperedMember.Format_NickName,
                    Description = TaperedMember.Format_Description,
                    Access = GH_ParamAccess.item
                }));

                properties.Add(new ConSteelPropertyParameter(typeof(StructuralTaperedMember).GetProperty("EccentricityAdjustment"), new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.TaperedEccAdjustment>(ConSteel.Constants.TaperedEccAdjustment.ADJUST_BY_END_NODE)
                {
                    Name = TaperedMember.EccAdjustment_Name,

                    NickName = TaperedMember.EccAdjustment_NickName,
                    Description = TaperedMember.EccAdjustment_Description,
                    Access = GH_ParamAccess.item
                }));
                return properties;
            }
        }

        /// <summary>
        /// Backing store for the Value override; it stays null until a constructor or caller
        /// assigns it.
        /// </summary>
        private StructuralTaperedMember taper;

        /// <summary>
        /// Reads and writes the field above directly rather than any storage in the base class.
        /// </summary>
        public override StructuralTaperedMember Value { get => taper; set => taper = value; }

        #region Constructors
        public TaperedMemberType() : base()
        {
            Value = null;

        }

        public TaperedMemberType(StructuralTaperedMember taper)
        {
            Value = taper;
        }

        /// <summary>
        /// Takes the source's Value as it is; Duplicate below relies on this to build its copy.
        /// </summary>
        public TaperedMemberType(TaperedMemberType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new TaperedMemberType(this);
        }

        /// <summary>
        /// Returns false for every requested target, so no conversion out of this wrapper is
        /// offered here.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        #endregion Constructors

        #region IGH_GOO Properties

        /// <summary>
        /// The type name and description come from the tapered-member resource strings.
        /// </summary>
        public override string TypeName => TaperedMember.TaperingNick;

        public override string TypeDescription => TaperedMember.TaperingName;

        #endregion IGH_GOO Properties

    }
}
