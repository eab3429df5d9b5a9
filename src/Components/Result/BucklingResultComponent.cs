/*
 * Reads a beam and a load combination, finds the beam's attached result object, and outputs the
 * buckling eigen factors, sensitivity factors and buckling shape displacements stored for that
 * combination. SolveInstance does all of this in one path. It reads both inputs, looks up the
 * result holders that refer back to the beam, takes the first one, and then matches the load
 * combination by InstanceGuid. Any failed step raises a runtime message and returns, leaving the
 * outputs unset.
 */
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.Result;
using TeldaVel.Parameters;
using TeldaVel.Parameters.Result;
using TeldaVel.Properties;
using System;
using static TeldaVel.Resources.Strings.Loads.LoadCombination;
using static TeldaVel.Resources.Strings.Struct.Beam;
using static TeldaVel.Resources.Strings.Result.BucklingResult;
using static TeldaVel.Resources.Strings.Result.DisplacementResult;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components.Result
{
    public class BucklingResultComponent : CSComponent
    {
        public override Guid ComponentGuid => new Guid("3870fecd-7757-4bab-a81d-f43146b7595e");

        public BucklingResultComponent()
          : base(BucklingResultComponent_Name,
                 BucklingResultComponent_Nick,
                 BucklingResultComponent_Desc,
                 "Pangolin", "07 | Calculation") 
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Properties.Resources.BucklingResultsComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = 0;
            // Input 0 is the beam and input 1 is the load combination. SolveInstance reads them in
            // this order, so reordering them here means reordering the GetData calls too.
            pManager.AddParameter(new CSBeamParam(), Beam_Name, Beam_Nick, "Beam returned from ConSteel.", GH_ParamAccess.item);
            int index1 = index + 1;
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The three outputs are filled by position in SolveInstance: 0 gets the alpha values,
            // 1 the sensitivities and 2 the displacements.
            pManager.AddNumberParameter("Alpha.crit", "A", "Alpha crit eigen factors of the buckling shapes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Sensitivity", "MRF", "Model Relevance Factors, Buckling sensitivity of the specified beam for the buckling shapes.", GH_ParamAccess.list);
            pManager.AddParameter(new DisplacementParam(), "Buckling shape", "BS", "Buckling shape displacements.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;
            Beam beam = null;
            LoadCombination loadCombination = null;
            
            // GetData returns false when the input has no usable data, so the solve stops without
            // outputs instead of continuing with a null beam.
            if (!DA.GetData(index++, ref beam))
                return;
            if (!DA.GetData(index++, ref loadCombination))
                return;

            // Collects the result objects that refer back to this beam. Zero is an error, and more
            // than one is accepted with a warning.
            var results = beam.GetBackRefHoldersWhere<ConSteel.ModelObjects.Result.BeamResult>();

            if (results.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results: " + beam.InstanceGuid.ToString());
                return;
            }
            else if (results.Count > 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");
            }

            var r = results.First();

            // Matches by InstanceGuid rather than by reference, so a combination object passed in
            // separately still finds its result when the GUIDs agree. SingleOrDefault returns null
            // when nothing matches and throws if two entries share the GUID.
            var loadCombinationResult = r.LoadCombinationResults.SingleOrDefault(lcr => lcr.LoadCombination.InstanceGuid == loadCombination.InstanceGuid);

            if (loadCombinationResult != null)
            {
                var alphas = loadCombinationResult.BucklingEigenValues;
                var sens = loadCombinationResult.BucklingSensitivityFactors;
                var disps = loadCombinationResult.BucklingDisplacements;

                int index1 = 0;

                DA.SetDataList(index1++, alphas);
                DA.SetDataList(index1++, sens);
                // Each raw displacement is wrapped in DisplacementType so it can pass through the
                // DisplacementParam output.
                DA.SetDataList(index1++, disps.Select(d => new DisplacementType(d)));

            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results for the specified load combination: " + beam.InstanceGuid.ToString());
                return;
            }
        }
    }
}
