/*
 * Wraps a LoadCombination as a Grasshopper goo value and describes which LoadCombination
 * properties are exposed as Grasshopper parameters. Parameters pairs each chosen property, found
 * by reflection with nameof, with a Grasshopper parameter object that carries localized name,
 * nickname and description strings. Unlike LoadCaseType, two entries take lists instead of single
 * items. The constructors and Duplicate only set or pass on Value, and the cast override declines
 * every conversion.
 */
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.Calculation.Analysis;
using TeldaVel.Parameters.EnumParameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using System.Reflection;

namespace TeldaVel.DataTypes
{
    public class LoadCombinationType : BaseCSType<LoadCombination>
    {
        /// <summary>
        /// Each call creates a fresh list and fresh parameter objects, so callers never share
        /// instances. Entry order follows the Add calls, from Name through ResultSettings.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();

            // Using nameof means a renamed or removed LoadCombination property fails to compile,
            // instead of GetProperty quietly returning null.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Name)),
                new Param_String()
                {
                    Name = Resources.Strings.Loads.LoadCombination.Name_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.Name_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.Name_Description,
                    Access = GH_ParamAccess.item
                }));

            // LoadCases and LoadModifiers are the only entries with list access, so a single input
            // can carry many load cases or many numbers. Every other entry takes one item.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.LoadCases)),
                new CSLoadCaseParam()
                {
                    Name = Resources.Strings.Loads.LoadCombination.LoadCases_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.LoadCases_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.LoadCases_Description,
                    Access = GH_ParamAccess.list
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.LoadModifiers)),
                new Param_Number()
                {
                    Name = Resources.Strings.Loads.LoadCombination.LoadModifiers_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.LoadModifiers_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.LoadModifiers_Description,
                    Access = GH_ParamAccess.list
                }));

            // The enum type is written in full because, inside a class itself named
            // LoadCombinationType, the bare name LoadCombinationType would resolve to this wrapper
            // class and not to the ConSteel.Constants enum.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Type)),
                new EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.Undefined)
                {
                    Name = Resources.Strings.Loads.LoadCombination.Type_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.Type_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.Type_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Calculate)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Loads.LoadCombination.Calculate_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.Calculate_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.Calculate_Description,
                    Access = GH_ParamAccess.item
                }));

            // FirstOrder and SecondOrder are separate boolean entries, so both, one, or neither
            // can be set. Nothing in this list makes them exclusive.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.FirstOrder)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Loads.LoadCombination.FirstOrder_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.FirstOrder_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.FirstOrder_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.SecondOrder)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Loads.LoadCombination.SecondOrder_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.SecondOrder_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.SecondOrder_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.EigenValueNum)),
                new Param_Number()
                {
                    Name = Resources.Strings.Loads.LoadCombination.EigenValueNum_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.EigenValueNum_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.EigenValueNum_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.BucklingSensitivity)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Loads.LoadCombination.BucklingSensitivity_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.BucklingSensitivity_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.BucklingSensitivity_Description,
                    Access = GH_ParamAccess.item
                }));

            parameters.Add(new ConSteelPropertyParameter(
                typeof(LoadCombination).GetProperty(nameof(LoadCombination.ResultSettings)),
                new ResultSettingsParam()
                {
                    Name = Resources.Strings.Loads.LoadCombination.ResultSettings_Name,
                    NickName = Resources.Strings.Loads.LoadCombination.ResultSettings_NickName,
                    Description = Resources.Strings.Loads.LoadCombination.ResultSettings_Description,
                    Access = GH_ParamAccess.item
                }));

            // The list is returned through IReadOnlyList, so callers see a read-only view of the
            // entries in the order they were added above.
            return parameters;
        }

        /// <summary>
        /// Leaves Value null, so the wrapper starts empty.
        /// </summary>
        public LoadCombinationType()
        {
            Value = null;
        }

        public LoadCombinationType(LoadCombination value)
        {
            Value = value;
        }

        /// <summary>
        /// Assigns source.Value directly, and nothing in this constructor clones it. A null source
        /// throws NullReferenceException.
        /// </summary>
        public LoadCombinationType(LoadCombinationType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Builds the duplicate through the copy constructor, giving a new wrapper around this
        /// instance's Value rather than a deep copy made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new LoadCombinationType(this);
        }

        /// <summary>
        /// Returns false for any target type Q, so this override never converts the wrapper into
        /// another type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) => false;

        public override string TypeName => Resources.Strings.Loads.LoadCombination.LoadCombinationNick;

        public override string TypeDescription => Resources.Strings.Loads.LoadCombination.LoadCombinationName;
    }
}
