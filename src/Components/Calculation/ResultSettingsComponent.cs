/*
 * Grasshopper component that turns four boolean switches, each defaulting to true, into a
 * ModelObjects.ResultSettings that chooses which result kinds are enabled: beam forces, plate
 * forces, plate stresses and reactions. SolveInstance reads the switches by input index, builds
 * the settings object, links it to this component's InstanceGuid and emits it, wrapped in a
 * ResultSettingsType, through the single output.
 */
using System;
using System.Drawing;
using ResultSettingsStrings = TeldaVel.Resources.Strings.Calculation.ResultSettings;
using Grasshopper.Kernel;
using TeldaVel.Parameters.Calculation.Analysis;
using TeldaVel.DataTypes.Calculation.Analysis;
using TeldaVel.Components.General;
using ModelObjects = ConSteel.ModelObjects.Calculation.Analysis;

namespace TeldaVel.Components.Calculation
{
    public class ResultSettingsComponent : CSComponent
    {
        /// <summary>
        /// Fixed GUID by which Grasshopper identifies this component in saved definitions; changing
        /// it stops existing files from matching this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("24d1904a-15f5-4ace-9339-16719b927e92");
        public ResultSettingsComponent() : base(
            ResultSettingsStrings.AnalysisResultSettings_Name,
            ResultSettingsStrings.AnalysisResultSettings_Nick,
            ResultSettingsStrings.AnalysisResultSettings_Description,
            "Pangolin",
            "07 | Calculation")
        {
        }
        protected override Bitmap Icon => Properties.Resources.AnalysisResultsSettingsComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by position 0 to 3 in this registration order, so any
            // reordering here must be mirrored there; the true default applies when an input is
            // left unconnected.
            pManager.AddBooleanParameter("BeamForces", "BF", "Enable Beam force results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("PlateForces", "PF", "Enable Plate force results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("PlateStresses", "PS", "Enable Plate stress results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Reaction", "R", "Enable Reaction results", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ResultSettingsParam(),
                ResultSettingsStrings.AnalysisResultSettings_Name,
                ResultSettingsStrings.AnalysisResultSettings_Nick,
                ResultSettingsStrings.AnalysisResultSettings_Description,
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool beamEnable = true;
            bool plateEnable = true;
            bool plateStress = true;
            bool reactionEnable = true;

            int index = 0;
            // index++ reads positions 0, 1, 2 and 3 in turn; if any input yields no value the
            // method returns without setting the output.
            if (!DA.GetData<bool>(index++, ref beamEnable)) { return; }
            if (!DA.GetData<bool>(index++, ref plateEnable)) { return; }
            if (!DA.GetData<bool>(index++, ref plateStress)) { return; }
            if (!DA.GetData<bool>(index++, ref reactionEnable)) { return; }

            var result = new ModelObjects.ResultSettings()
            {
                BeamForces = beamEnable,
                PlateForces = plateEnable,
                PlateStresses = plateStress,
                Reactions = reactionEnable,
            };
            // Ties the settings object to this component instance's GUID before it is wrapped for
            // output.
            result.SetOwnerGuid(InstanceGuid, false);
            // Output 0 is the single ResultSettingsParam registered in RegisterOutputParams.
            DA.SetData(0, new ResultSettingsType(result));
        }
    }
}
