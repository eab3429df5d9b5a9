/*
 * Upgrades the load-transfer-surface component by swapping GUIDs and then removing every input
 * after the sixth.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;
using TeldaVel.Components.OldComponents.Obsolete;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    internal class LoadTransferSurfaceComponentUpgrader : IGH_UpgradeObject
    {
        public DateTime Version => new DateTime(2020, 06, 26, 14, 00, 00); // V1.7 beta 4

        public Guid UpgradeFrom => CSLoadTransferSurfaceComponentOBSOLETE.ComponentGuidStatic;

        public Guid UpgradeTo => CSLoadTransferSurfaceComponent.ComponentGuidStatic;

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            var newComp = GH_UpgradeUtil.SwapComponents(target as IGH_Component, UpgradeTo);

            if (newComp == null)
            {
                return null;
            }

            // ToList runs the filter over the full input list before any removal, so indices come
            // from the unmodified list. With nine inputs, indices 6, 7 and 8 are removed and
            // indices 0 to 5 stay.
            foreach (var oldParam in newComp.Params.Input.Where(p => newComp.Params.Input.IndexOf(p) > 5).ToList())
            {
                newComp.Params.UnregisterInputParameter(oldParam);
            }


            return newComp;
        } 
    }
}
