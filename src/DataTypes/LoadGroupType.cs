/*
 * Describes a load-group model object to Grasshopper and wraps it as Grasshopper data. A set of
 * static factories builds, for each load-group kind, a list that pairs a reflected property of the
 * model class with a Grasshopper parameter. Every pair carries localized name, nickname and
 * description strings and item access. The wrapper's constructors and Duplicate all pass the same
 * LoadGroup through the Value property from BaseCSType. TypeName and TypeDescription give
 * Grasshopper localized display strings.
 */
using System.Collections.Generic;
using ConSteel.ModelObjects.Load.LoadGroupData;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.EnumParameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace TeldaVel.DataTypes;

/// <summary>
/// Grasshopper data wrapper for a LoadGroup: holds it in Value and exposes per-kind parameter lists
/// that tie each editable property to the input parameter used to supply it.
/// </summary>
public class LoadGroupType : BaseCSType<LoadGroup>
{
    /// <summary>
    /// Base list with a single entry: the Name property declared on LoadGroup, paired with a text
    /// parameter. Each call builds a new list and new parameter objects, so callers can attach the
    /// parameters to a component without sharing instances across calls. Every kind-specific list
    /// below repeats this same Name entry as its first element.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> Parameters() =>
    [
        new(
            typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
            new Param_String
            {
                Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                Access = GH_ParamAccess.item,
            }
        )
    ];

    /// <summary>
    /// Crane list with five entries: Name from LoadGroup, then four numeric factors reflected from
    /// Crane. CombinationFactor, FrequentLoadFactor and QuasiPermanentFactor are the three factors
    /// Meteorological, Snow, Wind and Variable also have; SafetyFactor is the extra one found only
    /// in this list. Because the factors are looked up on Crane rather than LoadGroup, the
    /// reflected PropertyInfo belongs to the subtype, so it should only be applied to a Crane
    /// instance.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGCrane() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Crane).GetProperty(nameof(Crane.CombinationFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Crane).GetProperty(nameof(Crane.FrequentLoadFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Crane).GetProperty(nameof(Crane.QuasiPermanentFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Crane).GetProperty(nameof(Crane.SafetyFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.SafetyFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.SafetyFactor_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.SafetyFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Meteorological list with five entries: Name, the same three numeric factors as the other
    /// variable-type groups, and a boolean CombinableCases entry. Snow and Wind lack that boolean,
    /// and Crane's fifth entry is SafetyFactor, so this list matches only Variable in shape. All
    /// factor properties are reflected from Meteorological, so they apply to that subtype only.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGMeteorological() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Meteorological).GetProperty(nameof(Meteorological.CombinationFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Meteorological).GetProperty(nameof(Meteorological.FrequentLoadFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Meteorological).GetProperty(nameof(Meteorological.QuasiPermanentFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Meteorological).GetProperty(nameof(Meteorological.CombinableCases)),
                new Param_Boolean
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinableCases_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinableCases_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinableCases_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Snow list with four entries: Name plus CombinationFactor, FrequentLoadFactor and
    /// QuasiPermanentFactor reflected from Snow, each paired with a number parameter. It has no
    /// CombinableCases or SafetyFactor entry, so it is the same shape as the Wind list but shorter
    /// than the Crane, Meteorological and Variable lists.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGSnow() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Snow).GetProperty(nameof(Snow.CombinationFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Snow).GetProperty(nameof(Snow.FrequentLoadFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Snow).GetProperty(nameof(Snow.QuasiPermanentFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Wind list with four entries, the same shape as the Snow list: Name, then the three numeric
    /// factors reflected from Wind. Each parameter object is created fresh on every call, so
    /// changing one returned parameter never affects lists from earlier or later calls.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGWind() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Wind).GetProperty(nameof(Wind.CombinationFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Wind).GetProperty(nameof(Wind.FrequentLoadFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Wind).GetProperty(nameof(Wind.QuasiPermanentFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Fire list with three entries and no numeric factors. After Name comes FireCombinationFacQ1,
    /// bound to an enum parameter over ConSteel's eFireCombinationFacQ1 that is created with EN1990
    /// as its default. Last is Fire_Expansion, a boolean. This is the only list that uses an enum
    /// parameter, and it does not use the localized CombinationFactor strings the other kinds
    /// share.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGFire() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Fire).GetProperty(nameof(Fire.FireCombinationFacQ1)),
                new EnumParam<ConSteel.Constants.eFireCombinationFacQ1>(
                    ConSteel.Constants.eFireCombinationFacQ1.EN1990
                )
                {
                    Name = Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Fire).GetProperty(nameof(Fire.Fire_Expansion)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Loads.LoadGroup.Fire_Expansion_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Fire_Expansion_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Fire_Expansion_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Variable list with five entries: Name, the three numeric factors, and the CombinableCases
    /// boolean, all except Name reflected from Variable. Its entry order and parameter types match
    /// the Meteorological list; only the declaring type of the reflected properties differs.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLGVariable() =>
        [
            new(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)),
                new Param_String
                {
                    Name = Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Variable).GetProperty(nameof(Variable.CombinationFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Variable).GetProperty(nameof(Variable.FrequentLoadFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Variable).GetProperty(nameof(Variable.QuasiPermanentFactor)),
                new Param_Number
                {
                    Name = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
            new(
                typeof(Variable).GetProperty(nameof(Variable.CombinableCases)),
                new Param_Boolean
                {
                    Name = Resources.Strings.Loads.LoadGroup.CombinableCases_Name,
                    NickName = Resources.Strings.Loads.LoadGroup.CombinableCases_NickName,
                    Description =
                        Resources.Strings.Loads.LoadGroup.CombinableCases_Description,
                    Access = GH_ParamAccess.item,
                }
            ),
        ];

    /// <summary>
    /// Empty wrapper: Value starts as null, so code reading Value must allow for a wrapper created
    /// this way that has not been filled yet.
    /// </summary>
    public LoadGroupType() => Value = null;

    /// <summary>
    /// Wraps the given LoadGroup as is; a null argument gives the same empty state as the
    /// parameterless constructor.
    /// </summary>
    public LoadGroupType(LoadGroup value) => Value = value;

    /// <summary>
    /// Copy constructor that assigns the source's Value directly, with no cloning step here, so the
    /// new wrapper refers to whatever object the source holds. Passing a null source throws when
    /// source.Value is read.
    /// </summary>
    public LoadGroupType(LoadGroupType source) => Value = source.Value;

    /// <summary>
    /// Grasshopper's copy hook: returns a new wrapper made through the copy constructor, so the
    /// duplicate holds the same Value as this instance.
    /// </summary>
    public override IGH_Goo Duplicate() => new LoadGroupType(this);

    /// <summary>
    /// Always refuses a cast to a derived target type: it returns false without assigning target,
    /// for every type Q.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target) => false;

    /// <summary>
    /// Short display name for this data type, taken from the localized LoadGroupNick string.
    /// </summary>
    public override string TypeName => Resources.Strings.Loads.LoadGroup.LoadGroupNick;

    /// <summary>
    /// Longer type description, taken from the localized LoadGroupName string.
    /// </summary>
    public override string TypeDescription => Resources.Strings.Loads.LoadGroup.LoadGroupName;
}
