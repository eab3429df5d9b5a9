using TeldaVel.Components.Load;
using TeldaVel.Components.OldComponents._3._1;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources.Strings.Loads;
using Grasshopper.Kernel;
using System;
using System.Linq;
using Param = TeldaVel.Resources.Strings.Loads.LoadCombination;
using Comp = TeldaVel.Resources.Strings.Loads.LoadCombination;
using ConSteel.Constants;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    /// <summary>
    /// Upgrades an obsolete load-combination component and rebuilds its input at index 3 as an enum
    /// parameter of the current LoadCombinationType. The old type is recovered as the last
    /// whitespace-separated word of that input's InstanceDescription. GetNewTypeParam maps it to a
    /// new enum value, and the result is registered at the same index with the old sources
    /// re-attached. Order matters: the description is read and the sources are copied before the
    /// old parameter is unregistered.
    /// </summary>
    public class CSLoadCombinationComponentUpgrader_3_1 : IGH_UpgradeObject
    {
        public DateTime Version => new DateTime(2023, 3, 15);
        public Guid UpgradeFrom => CSLoadCombinationComponent_3_1.ComponentGuidStatic;
        public Guid UpgradeTo => CSLoadCombinationComponent.ComponentGuidStatic;

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // Maps an old type word to a newly built parameter. "ULS" and "SeismicULS" map to the
            // enum values of the same name, "SLS" maps to SLSCharacteristic, and "SeismicSLS" maps
            // to SeismicSLSCharacteristic. Any other word yields Undefined. Matching is exact and
            // case-sensitive, so "uls" also yields Undefined. Every branch sets the same name,
            // nickname, description and item access.
            TeldaVel.Parameters.EnumParameters.EnumParam<LoadCombinationType> GetNewTypeParam(string LoadCombinationType) => LoadCombinationType switch
            {
                "ULS" => new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.ULS)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_NickName : Param.Type_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_Name : Param.Type_NickName,
                    Description = Param.Type_Description,
                    Access = GH_ParamAccess.item
                },
                "SLS" => new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.SLSCharacteristic)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_NickName : Param.Type_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_Name : Param.Type_NickName,
                    Description = Param.Type_Description,
                    Access = GH_ParamAccess.item
                },
                "SeismicULS" => new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.SeismicULS)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_NickName : Param.Type_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_Name : Param.Type_NickName,
                    Description = Param.Type_Description,
                    Access = GH_ParamAccess.item
                },
                "SeismicSLS" => new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.SeismicSLSCharacteristic)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_NickName : Param.Type_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_Name : Param.Type_NickName,
                    Description = Param.Type_Description,
                    Access = GH_ParamAccess.item
                },
                _ /*no upgrade*/ => new TeldaVel.Parameters.EnumParameters.EnumParam<ConSteel.Constants.LoadCombinationType>(ConSteel.Constants.LoadCombinationType.Undefined)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_NickName : Param.Type_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.Type_Name : Param.Type_NickName,
                    Description = Param.Type_Description,
                    Access = GH_ParamAccess.item
                }
            };

            // If the swap yields null, Upgrade returns null and the later steps are skipped.
            var newComponent = (CSLoadCombinationComponent)GH_UpgradeUtil.SwapComponents((IGH_Component)target, UpgradeTo);
            if (newComponent == null) return null;

            // Casts the swapped component's input 3 to the current EnumParam type; the cast throws
            // if that slot holds a parameter of another type. Split() with no arguments splits on
            // whitespace, so a description ending in " SLS" yields "SLS", which then becomes
            // SLSCharacteristic.
            string GetOld_LoadCombinationTypeParam() => ((TeldaVel.Parameters.EnumParameters.EnumParam<LoadCombinationType>)newComponent.Params.Input[3]).InstanceDescription.Split().Last();

            var oldTypeParam = GetOld_LoadCombinationTypeParam();

            // The sources are taken as a separate list first so they can be re-attached to the
            // replacement after the old parameter is removed.
            var oldSources = newComponent.Params.Input[3].Sources.ToList();
            newComponent.Params.UnregisterInputParameter(newComponent.Params.Input[3]);

            var newParam = GetNewTypeParam(oldTypeParam);
            // Registering at index 3 keeps the input order of the old layout. Each copied source
            // is then wired to the new parameter.
            newComponent.Params.RegisterInputParam(newParam, 3);
            foreach (var source in oldSources) newParam.AddSource(source);
            return newComponent;
        }
    }
}
