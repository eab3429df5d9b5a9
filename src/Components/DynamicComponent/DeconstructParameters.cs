/*
 * Maps each deconstructable model-object runtime type to a factory delegate that yields the
 * property parameters describing its outputs. Lookup is by exact type, so a derived class resolves
 * only if it has its own entry. Several load-group classes share one parameter factory.
 * TypeIsSupported answers whether an entry exists. GetParameterList invokes the matching factory
 * on every call and returns a fresh empty list for unknown types instead of throwing. The
 * deconstruct component uses both: first to decide whether it can rebuild its outputs, then to
 * read each listed property from the object.
 */
using System.Collections.Generic;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using Accidental = ConSteel.ModelObjects.Load.LoadGroupData.Accidental;
using AccidentalSnow = ConSteel.ModelObjects.Load.LoadGroupData.AccidentalSnow;
using PortionFolder = ConSteel.ModelObjects.General.Portions.PortionFolder;
using Section = ConSteel.ModelObjects.Sections.Section;
using Steel = ConSteel.ModelObjects.Material.Steel;

namespace TeldaVel.Components.DynamicComponent {
    /// <summary>
    /// The only state is the table built at type initialization, so every component instance sees
    /// the same entries. GetParameterList checks TypeIsSupported before indexing, so an unlisted
    /// type, such as an unregistered subclass, yields zero parameters rather than a
    /// KeyNotFoundException. A null type, however, reaches Dictionary.ContainsKey and throws
    /// ArgumentNullException. Making a new class deconstructable needs one dictionary entry that
    /// pairs its exact type with a parameter factory.
    /// </summary>
    public static class DeconstructParameters {
        // The actual type list for deconstructing
        private static IReadOnlyDictionary<System.Type, System.Func<IReadOnlyList<ConSteelPropertyParameter>>>
            InputObjectTypesDictionary { get; set; } =
                new Dictionary<System.Type, System.Func<IReadOnlyList<ConSteelPropertyParameter>>>() {
                    //Structural
                    { typeof(Support), SupportType.Parameters },
                    { typeof(Release), ReleaseType.Parameters },
                    //Material
                    { typeof(Steel), SteelType.Parameters },
                    //Model Objects
                    { typeof(Beam), BeamType.Parameters },
                    { typeof(Layer), CSLayerType.Parameters },
                    { typeof(Line), CSLineType.Parameters },
                    { typeof(Node), CSPointType.Parameters },
                    { typeof(LineLoad), LineLoadType.Parameters },
                    { typeof(LoadCase), LoadCaseType.Parameters },
                    { typeof(LoadCombination), LoadCombinationType.Parameters },
                    { typeof(ModelPortion), ModelPortionType.Parameters },
                    { typeof(NodeLoad), NodeLoadType.Parameters },
                    { typeof(SupportPoint), SupportPointType.Parameters },
                    { typeof(BeamThermal), BeamThermalType.Parameters },
                    { typeof(LoadTransferSurface), LoadTransferSurfaceType.Parameters },
                    { typeof(Permanent), LoadGroupType.Parameters },
                    { typeof(Accidental), LoadGroupType.Parameters },
                    { typeof(AccidentalSnow), LoadGroupType.Parameters },
                    { typeof(Crane), LoadGroupType.ParametersLGCrane },
                    { typeof(Meteorological), LoadGroupType.ParametersLGMeteorological },
                    { typeof(Snow), LoadGroupType.ParametersLGSnow },
                    { typeof(Wind), LoadGroupType.ParametersLGWind },
                    { typeof(Fire), LoadGroupType.ParametersLGFire },
                    { typeof(Variable), LoadGroupType.ParametersLGVariable },
                    { typeof(UniformSurfaceLoad), SurfaceLoadType.ParametersSurfaceLoad },
                    { typeof(LinearSurfaceLoad), SurfaceLoadType.ParametersLinearLoad },
                    { typeof(Section), SectionType.Parameters },
                    { typeof(PortionFolder), PortionFolderType.Parameters },
                };

        /// <summary>Returns if the specific CS API class can be deconstructed</summary>
        public static bool TypeIsSupported(System.Type InputObjectType)
            => InputObjectTypesDictionary.ContainsKey(InputObjectType);

        /// <summary>Gets parameters from a valid CS API type otherwise an empty parameter list is returned</summary>
        public static IReadOnlyList<ConSteelPropertyParameter> GetParameterList(System.Type InputObjectType)
            => !TypeIsSupported(InputObjectType) ? new List<ConSteelPropertyParameter>() : InputObjectTypesDictionary[InputObjectType]();
    }
}
