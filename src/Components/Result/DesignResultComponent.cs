/*
 * Takes one beam and outputs the steel design check results stored on its first attached result
 * object. These are the result point parameters, the significant load combinations and the checks'
 * results, along with text describing which check governs. SolveInstance reads the beam, finds its
 * result holders, and reads DesignSteelBeam from the first one. It then writes sixteen output
 * lists strictly by position. A missing result or a missing design object raises an error and
 * leaves the outputs unset.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using static TeldaVel.Resources.Strings.Result.DesignResult;
using static TeldaVel.Resources.Strings.Struct.Beam;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components.Result
{
    public class DesignResultComponent : CSComponent
    {
        public override Guid ComponentGuid => new Guid("bcc358d3-3159-4211-8bf8-73b04ac9e923");

        public DesignResultComponent()
          : base(DesignResultComponent_Name,
                 DesignResultComponent_Nick,
                 DesignResultComponent_Desc,
                 "Pangolin",
                 "07 | Calculation")
        { }

        protected override Bitmap Icon => Properties.Resources.DesignCheckResultsComponent;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = 0;

            // This is the only input, and SolveInstance reads it at index 0.
            pManager.AddParameter(new CSBeamParam(), Beam_Nick, "B", "Beam returned from ConSteel.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // All sixteen outputs are filled by position in SolveInstance. Inserting or moving one
            // here shifts every SetDataList call that follows it.
            pManager.AddNumberParameter("Parameters", "P", "Parameters of the result point on the beam's edge.", GH_ParamAccess.list);
            pManager.AddParameter(new CSLoadCombinationParam(), "Combinations", "C", "Significant combinations.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Sign. Result", "RS", "Significant results.", GH_ParamAccess.list);
            pManager.AddTextParameter("Sign. check", "SC", "Describes which design check's result is the significant result.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Stab. Result", "RStab", "Global Stability check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Plast. Result", "RPlast", "Plastic interaction check results.", GH_ParamAccess.list);
            pManager.AddTextParameter("Sign. plast. check", "SPC", "Describes which plastic interaction check's result is the significant plastic result.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Cons. Result", "RCons", "Conservative interaction check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("El. Result", "REl", "Elastic check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure Result", "RPure", "Pure (internal force) check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure N Result", "RN", "Pure normal force check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure My Result", "RMy", "Pure My bending check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure Mz Result", "RMz", "Pure Mz bending check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure Vy Result", "RVy", "Pure Vy shear check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure Vz Result", "RVz", "Pure Vz shear check results.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Pure T Result", "RT", "Pure torsion check results.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;
            Beam beam = null;

            // GetData returns false when no beam arrives, and the solve then stops with no
            // outputs.
            if (!DA.GetData(index++, ref beam))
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

            // DesignSteelBeam is null when the result holds no design check. That case is reported
            // as an error below rather than output as empty lists.
            var designSteelBeam = r.DesignSteelBeam;

            if (designSteelBeam != null)
            {
                int index1 = 0;

                // The parameters come from the result object itself through ElementEndParameters,
                // while every later output comes from designSteelBeam.
                DA.SetDataList(index1++, r.ElementEndParameters);
                // Each combination is wrapped in LoadCombinationType so it can pass through the
                // CSLoadCombinationParam output.
                DA.SetDataList(index1++, designSteelBeam.Combination.Select(lc => new LoadCombinationType(lc)));
                DA.SetDataList(index1++, designSteelBeam.R_Sign);
                // SignVer entries are converted to text with ToString to fill the text output.
                // SignPlForm gets the same treatment below.
                DA.SetDataList(index1++, designSteelBeam.SignVer.Select(f => f.ToString()));
                DA.SetDataList(index1++, designSteelBeam.R_Stab);
                DA.SetDataList(index1++, designSteelBeam.R_Plast);
                DA.SetDataList(index1++, designSteelBeam.SignPlForm.Select(f => f.ToString()));
                DA.SetDataList(index1++, designSteelBeam.R_Cons);
                DA.SetDataList(index1++, designSteelBeam.R_El);
                DA.SetDataList(index1++, designSteelBeam.R_Pure);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_N);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_My);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_Mz);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_Vy);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_Vz);
                DA.SetDataList(index1++, designSteelBeam.R_Pure_T);

            }
            else
            {
                // This message names the beam by its Name, while the missing-result message above
                // uses its InstanceGuid.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: no design results on beam " + beam.Name);
                return;
            }
        }
    }
}
