/*
 * Upgrades an obsolete live-input component in a saved document to the current component. Upgrade
 * swaps the component, replaces input 1 with a Boolean read parameter, then removes every output
 * and registers a single model output. Version, UpgradeFrom and UpgradeTo tell Grasshopper's
 * upgrade mechanism which component GUID to replace with which.
 */
using GH_IO.Serialization;
using TeldaVel.Components.General;
using TeldaVel.Components.OldComponents._2._1;
using TeldaVel.DataTypes.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry.Collections;
using System;
using System.Linq;
using StringsOld = TeldaVel.Resources.Strings.Old.OldComponents;
using Param = TeldaVel.Resources.Strings.General.InputComponent;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    public class CSInputComponentUpgrader_2_1 : IGH_UpgradeObject
    {
        public DateTime Version => new DateTime(2022, 10, 20);
        public Guid UpgradeFrom => CSLiveInputComponent_2_1.ComponentGuidStatic;
        public Guid UpgradeTo => CSLiveInputComponent.ComponentGuidStatic;

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // If the swap yields null, Upgrade returns null before touching any parameter.
            var newComponent = (CSInputComponent)GH_UpgradeUtil.SwapComponents((IGH_Component)target, UpgradeTo);
            if (newComponent == null) return null;
            
            // The old input 1 is removed first so that the Boolean registered at index 1 takes its
            // place. Without this step, the old parameter would shift to index 2.
            newComponent.Params.UnregisterInputParameter(newComponent.Params.Input[1]);

            var newInputs = newComponent.Params;
            // When CanvasFullNames is on, Name receives the nickname string and NickName the full
            // name. When it is off, each receives its own string.
            newInputs.RegisterInputParam(new Param_Boolean
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.ReadParameter_NickName : Param.ReadParameter_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.ReadParameter_Name : Param.ReadParameter_NickName,
                Description = Param.ReadParameter_Description,
                Access = GH_ParamAccess.item,
            }, 1);

            // Removes outputs one at a time from the front until none remain. Looping on Count
            // avoids enumerating a collection while it is being changed.
            while (newComponent.Params.Output.Count != 0)
            {
                newComponent.Params.UnregisterOutputParameter(newComponent.Params.Output.First());
            }

            var newOutputs = newComponent.Params;
            newOutputs.RegisterOutputParam(new TeldaVel.Parameters.General.ConSteelModelParam
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames ? StringsOld.ModelNick_Old : StringsOld.ModelName_Old,
                NickName = Grasshopper.CentralSettings.CanvasFullNames ? StringsOld.ModelName_Old : StringsOld.ModelNick_Old,
                Description = StringsOld.ModelDescription_Old,
                Access = GH_ParamAccess.item
            }, 0);

            return newComponent;
        }
    }
}
