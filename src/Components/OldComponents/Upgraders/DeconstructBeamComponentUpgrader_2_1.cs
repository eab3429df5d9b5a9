using Grasshopper.Kernel;
using TeldaVel.Components.Structure;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Deconstruct;
using System;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    public class DeconstructBeamComponentUpgrader_2_1 : IGH_UpgradeObject
    {
        #region Construction

        public DeconstructBeamComponentUpgrader_2_1()
        {
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the version of the target component. Do not change this.
        /// Upgrades are applied to file versions lower than the value of this Version.
        /// </summary>
        public DateTime Version => new DateTime(2022, 09, 28); // V2.1

        /// <summary>
        /// Gets the previous GUID for the target component. Do not forget to change this.
        /// </summary>
        public Guid UpgradeFrom => OldComponents._2._1.DeconstructBeamComponent_2_1.ComponentGuidStatic;


        /// <summary>
        /// Gets the new GUID for the target component. Do not forget to change this.
        /// </summary>
        public Guid UpgradeTo => DeconstructComponent.ComponentGuidStatic;

        #endregion Properties

        #region Methods

        /// <summary>
        /// This upgrade function should return an almost complete instance of
        /// the target component, most importantly IT MUST include all Input
        /// and Output parameters, including parameter names, messages, description
        /// and wire-direction.
        /// </summary>
        /// <param name="target">Existing object that should be upgraded.</param>
        /// <param name="document">The document that will receive the new component.</param>
        /// <returns></returns>
        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
  
            // This performs straight GUID replacement, does not handle param changes.
            DeconstructComponent newComp = GH_UpgradeUtil.SwapComponents(target as IGH_Component, UpgradeTo) as DeconstructComponent;

            // The result is null if the swap fails, or if the swapped object is not a
            // DeconstructComponent. Returning null signals that no upgrade took place.
            if (newComp == null)
            {
                return null;
            }

            // These names and descriptions replace whatever the swap copied over, so the upgraded
            // component shows the current strings.
            newComp.Name = ModelObjectRes.DeconstructComponent_Name;
            newComp.NickName = ModelObjectRes.DeconstructComponent_Nick;
            newComp.Description = ModelObjectRes.DeconstructComponent_Desc;

            // Clear removes every parameter left by the GUID swap. The model object param
            // registered next is therefore the only input, at index 0.
            newComp.Params.Clear();

            // The replacement input is created fresh, so wires attached to the old inputs are not
            // carried over to it.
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

        #endregion Methods
    }
}
