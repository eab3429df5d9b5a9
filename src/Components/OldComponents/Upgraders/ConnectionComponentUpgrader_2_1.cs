/*
 * Upgrades the old connection component to ConnectionComponent when Grasshopper opens a document
 * containing the UpgradeFrom GUID. Upgrade swaps the component by GUID, removes its first input,
 * inserts a model parameter at index 0, then appends a description input and a boolean execute
 * input whose stored value is false. The order of these steps matters, because the final cast
 * assumes the boolean was the last input registered.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.General;
using TeldaVel.Resources.Strings.General;
using System;
using System.Linq;

namespace TeldaVel.Components.OldComponents.Upgraders
{
    public class ConnectionComponentUpgrader_2_1 : IGH_UpgradeObject
    {

        #region Construction

        public ConnectionComponentUpgrader_2_1()
        {
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// The version of the source component.
        /// </summary>
        public DateTime Version => new DateTime(2022, 08, 26); // V2.1

        /// <summary>
        /// The source component GUID.
        /// </summary>
        public Guid UpgradeFrom => OldComponents._2._1.ConnectionComponent_2_1.ComponentGuidStatic;

        /// <summary>
        /// The target component GUID.
        /// </summary>
        public Guid UpgradeTo => ConnectionComponent.ComponentGuidStatic;

        /// <summary>
        /// Does the actural upgrade work.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // SwapComponents replaces the object by GUID. The as-casts yield null if target is not
            // a component or the result is not a ConnectionComponent.
            var comp = GH_UpgradeUtil.SwapComponents(target as IGH_Component, UpgradeTo) as ConnectionComponent;

            if (comp == null)
            {
                // Returning null reports that no upgraded object was produced.
                return null;
            }

            // The Read ConSteel Model is now a Input parameter
            comp.Params.UnregisterInputParameter(comp.Params.Input.First());

            // Inserting at index 0 puts the model input in the slot freed by the removed first
            // input. Name and NickName trade strings depending on the CanvasFullNames setting.
            comp.Params.RegisterInputParam(new ConSteelModelParam
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames
                    ? Connection.Model_NickName
                    : Connection.Model_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames
                    ? Connection.Model_Name
                    : Connection.Model_NickName,
                Description = Connection.Model_Description,
                Access = GH_ParamAccess.tree
            },0);

            // With no index given, the description input is appended after the existing inputs, as
            // an optional tree-access input.
            comp.Params.RegisterInputParam(new DescriptParam
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames
                    ? Connection.Descript_NickName
                    : Connection.Descript_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames
                        ? Connection.Descript_Name
                        : Connection.Descript_NickName,
                Description = Connection.Descript_Description,
                Access = GH_ParamAccess.tree,
                Optional = true,
            });

            // Appended last, so Input.Last() on the next line finds this parameter. Setting
            // persistent data to false makes the execute flag off until the user changes it or
            // wires a value.
            comp.Params.RegisterInputParam(new Param_Boolean()
            {
                Name = Grasshopper.CentralSettings.CanvasFullNames
                    ? Connection.ExecuteDescript_NickName
                    : Connection.ExecuteDescript_Name,
                NickName = Grasshopper.CentralSettings.CanvasFullNames
                        ? Connection.ExecuteDescript_Name
                        : Connection.ExecuteDescript_NickName,
                Description = Connection.ExecuteDescript_Description,
                Access = GH_ParamAccess.tree,
            });
            ((Param_Boolean)comp.Params.Input.Last()).SetPersistentData(new GH_Boolean(false));

            return comp;
        }

        #endregion
    }
}
