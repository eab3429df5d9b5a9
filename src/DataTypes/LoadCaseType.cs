/*
 * Wraps a LoadCase as a Grasshopper goo value and describes which LoadCase properties are exposed
 * as Grasshopper parameters. Parameters pairs each chosen property, found by reflection, with a
 * Grasshopper parameter object that carries localized name, nickname and description strings. The
 * constructors and Duplicate only set or pass on Value, and the cast override declines every
 * conversion.
 */
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.Calculation.Analysis;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using System.Reflection;

namespace TeldaVel.DataTypes
{
    public class LoadCaseType : BaseCSType<LoadCase>
    {
        /// <summary>
        /// Builds a new list and new parameter objects on every call, so each caller gets its own
        /// instances. The list order follows the Add calls, which puts Name first and
        /// ResultSettings last.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();
           
            // nameof ties each lookup to a real LoadCase member at compile time, so renaming a
            // property breaks the build rather than leaving GetProperty to return null at run
            // time.
            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.Name)),
                    new Param_String()
                    {
                        Name = Resources.Strings.Loads.LoadCase.Name_Name,
                        NickName = Resources.Strings.Loads.LoadCase.Name_NickName,
                        Description = Resources.Strings.Loads.LoadCase.Name_Description,
                        Access = GH_ParamAccess.item
                    }));

            // Every entry in this list uses item access, so each LoadCase property takes one value
            // per wrapped case, with no list inputs.
            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.LoadGroup)),
                    new CSLoadGroupParam()
                    {
                        Name = Resources.Strings.Loads.LoadCase.LoadGroup_Name,
                        NickName = Resources.Strings.Loads.LoadCase.LoadGroup_NickName,
                        Description = Resources.Strings.Loads.LoadCase.LoadGroup_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.CanBeFavourable)),
                    new Param_Boolean()
                    {
                        Name = Resources.Strings.Loads.LoadCase.CanBeFavourable_Name,
                        NickName = Resources.Strings.Loads.LoadCase.CanBeFavourable_NickName,
                        Description = Resources.Strings.Loads.LoadCase.CanBeFavourable_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.NotMainInTransientComb)),
                    new Param_Boolean()
                    {
                        Name = Resources.Strings.Loads.LoadCase.NotMainInTransientComb_Name,
                        NickName = Resources.Strings.Loads.LoadCase.NotMainInTransientComb_NickName,
                        Description = Resources.Strings.Loads.LoadCase.NotMainInTransientComb_Description,
                        Access = GH_ParamAccess.item
                    }));

            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.NotMainInAccidentalComb)),
                    new Param_Boolean()
                    {
                        Name = Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_Name,
                        NickName = Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_NickName,
                        Description = Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_Description,
                        Access = GH_ParamAccess.item
                    }));


            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.Calculate)),
                    new Param_Boolean()
                    {
                        Name = Resources.Strings.Loads.LoadCase.Calculate_Name,
                        NickName = Resources.Strings.Loads.LoadCase.Calculate_NickName,
                        Description = Resources.Strings.Loads.LoadCase.Calculate_Description,
                        Access = GH_ParamAccess.item
                    }));

            // ResultSettings goes through the project's ResultSettingsParam, the same parameter
            // type that LoadCombinationType uses for its own ResultSettings property.
            parameters.Add(new ConSteelPropertyParameter(
                    typeof(LoadCase).GetProperty(nameof(LoadCase.ResultSettings)),
                    new ResultSettingsParam()
                    {
                        Name = Resources.Strings.Loads.LoadCase.ResultSettings_Name,
                        NickName = Resources.Strings.Loads.LoadCase.ResultSettings_NickName,
                        Description = Resources.Strings.Loads.LoadCase.ResultSettings_Description,
                        Access = GH_ParamAccess.item
                    }));
            return parameters;
        }
        /// <summary>
        /// Leaves Value null, so the wrapper starts empty until a value is assigned.
        /// </summary>
        public LoadCaseType()
        {
            Value = null;
        }

        public LoadCaseType(LoadCase value)
        {
            Value = value;
        }

        /// <summary>
        /// Assigns source.Value directly, and nothing in this constructor clones it. A null source
        /// throws NullReferenceException on the member access.
        /// </summary>
        public LoadCaseType(LoadCaseType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Goes through the copy constructor, so the duplicate is a new LoadCaseType holding this
        /// instance's Value as assigned, not a deep copy made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new LoadCaseType(this);
        }

        /// <summary>
        /// Returning false for every Q means this override offers no conversion from the wrapper to
        /// any other type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) => false;

        public override string TypeName => Resources.Strings.Loads.LoadCase.LoadCaseNick;

        public override string TypeDescription => Resources.Strings.Loads.LoadCase.LoadCaseName;
    }
}
