using GH_IO.Serialization;
using TeldaVel.Components.General;
using TeldaVel.Components.OldComponents._3._1;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources.Strings.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Linq;
using Param = TeldaVel.Resources.Strings.General.ConsteelModel;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    /// <summary>
    /// Upgrades an obsolete model component to the current one by switching its first two inputs to
    /// tree access and appending a Boolean reference input. The swap comes first; if it yields
    /// null, Upgrade returns null and changes nothing.
    /// </summary>
    public class ConSteelModelComponentUpgrader_3_1 : IGH_UpgradeObject
    {
        public DateTime Version => new DateTime(2023, 3, 1);
        public Guid UpgradeFrom => ConSteelModelComponent_3_1.ComponentGuidStatic;
        public Guid UpgradeTo => ConSteelModelComponent.ComponentGuidStatic;

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            var newComponent = (ConSteelModelComponent)GH_UpgradeUtil.SwapComponents((IGH_Component)target, UpgradeTo);
            if (newComponent == null) return null;

            var newInputs = newComponent.Params;
            // Tree access lets these two inputs receive whole data trees in one solve instead of
            // one item or list at a time.
            newInputs.Input[0].Access = GH_ParamAccess.tree;
            newInputs.Input[1].Access = GH_ParamAccess.tree;

            // No index is given, so the new input becomes the last one. The next line relies on
            // this by taking Input.Last() to store true as its persistent value.
            newInputs.RegisterInputParam(new Param_Boolean
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames ? Param.ReferenceParameter_NickName : Param.ReferenceParameter_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames ? Param.ReferenceParameter_Name : Param.ReferenceParameter_NickName,
                Description = Param.ReferenceParameter_Description,
                Access = GH_ParamAccess.item,
            });
            ((Param_Boolean)newComponent.Params.Input.Last()).SetPersistentData(new GH_Boolean(true));

            return newComponent;
        }
    }
}
