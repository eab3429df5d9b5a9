using Grasshopper.Kernel;
using TeldaVel.Components.Structure;
using TeldaVel.Components.OldComponents._2._1;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Deconstruct;
using System;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    public class DeconstructSectionComponentUpgrader_2_1 : IGH_UpgradeObject
    {

        #region Interface implementations

        /// <summary>
        /// The version of the source component.
        /// </summary>
        public DateTime Version => new DateTime(2022, 09, 28);  // V2.1

        /// <summary>
        /// The source component GUID.
        /// </summary>
        public Guid UpgradeFrom => DeconstructSectionComponent_2_1.ComponentGuidStatic;

        /// <summary>
        /// The target component GUID.
        /// </summary>
        public Guid UpgradeTo => DeconstructComponent.ComponentGuidStatic;

        /// <summary>
        /// Swaps the component and replaces its input with the model object param.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // This performs straight GUID replacement, does not handle param changes.
            var newComp = GH_UpgradeUtil.SwapComponents(target as IGH_Component, UpgradeTo) as DeconstructComponent;

            // Null comes from a failed swap or from a target that is not a DeconstructComponent.
            // Either way the upgrade is reported as not performed.
            if (newComp == null)
            {
                return null;
            }

            // This mirrors the beam upgrader: both old deconstruct components collapse into the
            // same DeconstructComponent.
            newComp.Name = ModelObjectRes.DeconstructComponent_Name;
            newComp.NickName = ModelObjectRes.DeconstructComponent_Nick;
            newComp.Description = ModelObjectRes.DeconstructComponent_Desc;

            // Clearing all parameters before registering means the single model object input
            // always ends up at index 0.
            newComp.Params.Clear();

            newComp.Params.RegisterInputParam(new CSModelObjectParam
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames
                    ? ModelObjectRes.ModelObject_Nick : ModelObjectRes.ModelObject_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames
                    ? ModelObjectRes.ModelObject_Name : ModelObjectRes.ModelObject_Nick,
                Description = ModelObjectRes.ModelObject_Description,
                Access = GH_ParamAccess.item
            }, 0);

            return newComp;
        }

        #endregion
    }
}
