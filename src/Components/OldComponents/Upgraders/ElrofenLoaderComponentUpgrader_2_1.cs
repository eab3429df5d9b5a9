/*
 * Upgrades the old loader component to ElrofenLoaderComponent when a document containing the
 * UpgradeFrom GUID is opened. After the GUID swap it removes every output and registers one model
 * output labelled with the old-component strings, so the component ends with exactly one output.
 */
using Grasshopper.Kernel;
using TeldaVel.Parameters.General;
using TeldaVel.Components.OldComponents._2._1;
using TeldaVel.DataTypes.General;
using OldComponentStrings = TeldaVel.Resources.Strings.Old.OldComponents;
using System;
using System.Linq;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    public class ElrofenLoaderComponentUpgrader_2_1 : IGH_UpgradeObject
    {
        #region Interface implementations

        /// <summary>
        /// Grasshopper compares this Version against the document's saved data to decide whether
        /// this upgrade applies.
        /// </summary>
        public DateTime Version => new DateTime(2022, 10, 20);

        public Guid UpgradeFrom => ElrofenLoaderComponent_2_1.ComponentGuidStatic;

        public Guid UpgradeTo => ElrofenLoaderComponent.ComponentGuidStatic;

        /// <summary>
        /// Swaps the component and replaces its outputs with the model param.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // A null result, meaning the target was not a component or the swap did not produce an
            // ElrofenLoaderComponent, makes Upgrade return null.
            var newComp = GH_UpgradeUtil.SwapComponents(
                target as IGH_Component, UpgradeTo) as ElrofenLoaderComponent;

            if (newComp == null)
            {
                return null;
            }

            // The loop always removes the first remaining output until the count reaches zero.
            // Each removal shrinks the collection, so no index is held across iterations.
            while (newComp.Params.Output.Count > 0)
            {
                newComp.Params.UnregisterOutputParameter(newComp.Params.Output.First());
            }

            // Index 0 makes the model parameter the first output, and after the loop above it is
            // the only one.
            newComp.Params.RegisterOutputParam(new ConSteelModelParam
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames
                            ? OldComponentStrings.ModelNick_Old
                            : OldComponentStrings.ModelName_Old,
                NickName = Grasshopper.CentralSettings.CanvasFullNames
                            ? OldComponentStrings.ModelName_Old
                            : OldComponentStrings.ModelNick_Old,
                Description = OldComponentStrings.ModelDescription_Old,
                Access = GH_ParamAccess.item
            }, 0);

            return newComp;
        }

        #endregion
    }
}
