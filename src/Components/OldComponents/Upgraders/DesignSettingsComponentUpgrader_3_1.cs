using TeldaVel.Components.Calculation;
using TeldaVel.Components.OldComponents._3._1;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources.Strings.Calculation;
using Grasshopper.Kernel;
using System;
using System.Linq;
using Param = TeldaVel.Resources.Strings.Calculation.DesignSettings;
using ConSteel.ModelObjects.Calculation.Design;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    /// <summary>
    /// Upgrades an obsolete design-settings component and replaces its input at index 1, which is
    /// typed by the CalcOrder enum, with an EnumParam of DesignOrder. The old choice is read as the
    /// last whitespace-separated word of that parameter's InstanceDescription, mapped to a
    /// DesignOrder value, and registered at the same index with the existing sources re-attached.
    /// </summary>
    public class DesignSettingsComponentUpgrader_3_1 : IGH_UpgradeObject
    {
        public DateTime Version => new DateTime(2023, 3, 1);
        public Guid UpgradeFrom => DesignSettingsComponent_3_1.ComponentGuidStatic;
        public Guid UpgradeTo => DesignSettingsComponent.ComponentGuidStatic;

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // Exact, case-sensitive match: only "SecondOrder" gives DesignOrder.SecondOrder.
            // "FirstOrder", "secondorder" or any other word falls back to FirstOrder.
            EnumParam<DesignOrder> GetNewDesignOrderParam(string CalcOrderType) => CalcOrderType switch
            {
                "SecondOrder" => new EnumParam<DesignOrder>(DesignOrder.SecondOrder)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.CalcOrder_NickName : Param.CalcOrder_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.CalcOrder_Name : Param.CalcOrder_NickName,
                    Description = Param.CalcOrder_Description,
                    Access = GH_ParamAccess.item,
                },
                _ => new EnumParam<DesignOrder>(DesignOrder.FirstOrder)
                {
                    Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.CalcOrder_NickName : Param.CalcOrder_Name,
                    NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.CalcOrder_Name : Param.CalcOrder_NickName,
                    Description = Param.CalcOrder_Description,
                    Access = GH_ParamAccess.item,
                }
            };

            var newComponent = (DesignSettingsComponent)GH_UpgradeUtil.SwapComponents((IGH_Component)target, UpgradeTo);
            if (newComponent == null) return null;

            // Casts input 1 to EnumParam<CalcOrder>. The read must happen before the unregister
            // below, because afterwards Input[1] refers to whichever input followed it.
            string GetOld_DesignOrderParam() => ((EnumParam<CalcOrder>)newComponent.Params.Input[1]).InstanceDescription.Split().Last();

            var oldTypeParam = GetOld_DesignOrderParam();

            var oldSources = newComponent.Params.Input[1].Sources.ToList();
            newComponent.Params.UnregisterInputParameter(newComponent.Params.Input[1]);

            var newParam = GetNewDesignOrderParam(oldTypeParam);
            // Registering at index 1 restores the old input order before the saved sources are
            // wired back in.
            newComponent.Params.RegisterInputParam(newParam, 1);
            foreach (var source in oldSources) newParam.AddSource(source);
            return newComponent;
        }
    }
}
