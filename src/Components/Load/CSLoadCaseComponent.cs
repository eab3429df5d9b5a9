/*
 * Creates a load case from the inputs, or updates one in place. The first six inputs are required;
 * a missing one returns null with no message. If a previously owned object exists at modifyIndex,
 * that LoadCase is checked for ownership, updated and the index advanced; otherwise a new LoadCase
 * is constructed. The colour is applied only when supplied, missing result settings are replaced
 * by a fresh owned instance, and the case is finally stamped with this component's GUID.
 */
using ConSteel.ModelObjects.Calculation.Analysis;
using ConSteel.ModelObjects.Load;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Parameters.Calculation.Analysis;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using static TeldaVel.Resources.Strings.Loads.LoadCase;

namespace TeldaVel.Components.Load {
    public class CSLoadCaseComponent : CSObjectCreatorComponent<LoadCase> {
        public CSLoadCaseComponent() : base(LoadCaseComponent_Name, LoadCaseNick, LoadCaseComponent_Desc, "Pangolin", "05 | Load") { }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadCaseComponent;
        public override Guid ComponentGuid => new Guid("03c6b8d5-6bdc-4aa1-9bf5-743f04b85f33");
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created load case", GH_ParamAccess.item, ""); ++i;
            pManager.AddParameter(new CSLoadGroupParam(), "LoadGroup", "LG", "The Load Group which this case should belong to.", GH_ParamAccess.item); ++i;
            pManager.AddBooleanParameter("CanBeFavourable", "CF", "Whether this load case can be favourable in a load combination.", GH_ParamAccess.item, false); ++i;
            pManager.AddBooleanParameter("NotMainInTransient", "NT", "Whether this load case can be the main one in a transient combination.", GH_ParamAccess.item, false); ++i;
            pManager.AddBooleanParameter("NotMainInAccidental", "NA", "Whether this load case can be the main one in an accidental combination.", GH_ParamAccess.item, false); ++i;
            pManager.AddBooleanParameter("CalculateAsCase", "CC", "Whether this load case should be calculated in itself in first order, additionally to the load combination analysis. Note: this does not influence whether the loadcase will be calculated as part of a load combination!", GH_ParamAccess.item, false); ++i;
            // The colour input has no default, so an unconnected input leaves the local colour as
            // Color.Empty and the styling step is skipped.
            pManager.AddColourParameter("Coloring", "C", "Coloring of the load case", GH_ParamAccess.item); pManager[i].Optional = true; ++i;
            pManager.AddParameter(new ResultSettingsParam(), "ResultSettings", "RS", "Specifies which results to include in analysis calculation. Default contains all results.", GH_ParamAccess.item); pManager[i].Optional = true; ++i;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSLoadCaseParam(), "CSLoadCase", "LC", "The created ConSteel Load Case.", GH_ParamAccess.item);
        }

        protected override GH_Goo<LoadCase> SolveInstanceDerived(IGH_DataAccess DA) {
            string name = "";
            LoadGroupType loadGroupType = null;
            bool canBeFavourable = false;
            bool notMainInTransient = false;
            bool notMainInAccidental = false;
            bool calculateCase = false;
            System.Drawing.Color color = System.Drawing.Color.Empty;
            ResultSettings resultSettings = null;

            int i = 0;
            
            if (!DA.GetData(i++, ref name)) return null;
            // A successful read can still carry an empty wrapper, which is why loadGroupType.Value
            // is checked separately below.
            if (!DA.GetData(i++, ref loadGroupType)) return null;
            if (!DA.GetData(i++, ref canBeFavourable)) return null;
            if (!DA.GetData(i++, ref notMainInTransient)) return null;
            if (!DA.GetData(i++, ref notMainInAccidental)) return null;
            if (!DA.GetData(i++, ref calculateCase)) return null;
            DA.GetData(i++, ref color);
            DA.GetData(i++, ref resultSettings);

            var loadGroup = loadGroupType.Value;

            if (loadGroup == null) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: LoadGroup must be specified!");
                return null;
            }

            // Without connected settings, a new ResultSettings is created and owned by this
            // component instance.
            if(resultSettings == null) {
                resultSettings = new ResultSettings();
                resultSettings.SetOwnerGuid(InstanceGuid, false);
            }

            LoadCase loadCase = null;

            // ownedCSObjects and modifyIndex let repeated solves reuse the same LoadCase object by
            // position instead of creating a new one each time; the index advances once per reuse.
            if (modifyIndex < ownedCSObjects.Count) {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) {
                    // A reused object owned by a different component instance is treated as an
                    // unrecoverable state, so the method throws instead of overwriting it.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                loadCase = (LoadCase)ownedCSObjects[modifyIndex++];

                loadCase.Name = name;
                loadCase.LoadGroup = loadGroup;
                loadCase.CanBeFavourable = canBeFavourable;
                loadCase.NotMainInTransientComb = notMainInTransient;
                loadCase.NotMainInAccidentalComb = notMainInAccidental;
                loadCase.Calculate = calculateCase;
                loadCase.ResultSettings = resultSettings;
            } else {
                loadCase = new LoadCase(loadGroup, canBeFavourable, notMainInTransient, notMainInAccidental, name) {
                    Calculate = calculateCase,
                    ResultSettings = resultSettings
                };
            }

            // When no colour is supplied, the style of a reused case keeps its previous colour
            // rather than being reset.
            if (color != System.Drawing.Color.Empty) {
                // The channels are passed in A, R, G, B order, so the alpha channel is kept.
                loadCase.Style.Color = new ConSteel.MathObjects.Color(color.A, color.R, color.G, color.B);
            }

            loadCase.SetOwnerGuid(InstanceGuid, true);
            return new LoadCaseType(loadCase);
        }
    }
}
