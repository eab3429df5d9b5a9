/*
 * Outputs internal force diagrams of one beam for a chosen load combination and calculation order.
 * SolveInstance reads the beam, load combination and order, finds the beam results that reference
 * the beam and keeps the first. It picks the load combination result whose combination has the
 * same InstanceGuid and selects first or second order forces. It then writes the result parameters
 * and seven force components to the eight list outputs in registration order.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;
using Rhino.Geometry;
using TeldaVel.Parameters.Result;

namespace TeldaVel.Components.Result
{
  public class InternalForceResultComponent : CSComponent
  {
    private const string calcOrderParamName = "CalcOrder";
    public override Guid ComponentGuid => new Guid("1db2b388-8aa9-4754-9345-5494aee8b3eb");


    public InternalForceResultComponent() : base(Strings.Result.InternalForceResult.InternalForceResultComponent_Name, Strings.Result.InternalForceResult.InternalForceResultComponent_Nick, Strings.Result.InternalForceResult.InternalForceResultComponent_Desc, "Pangolin", "07 | Calculation")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.InternalForceResultsComponent;
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      int paramCounter = 0;
      pManager.AddParameter(new CSBeamParam(), Strings.Struct.Beam.Beam_Nick, "B", "Beam returned from ConSteel.", GH_ParamAccess.item); paramCounter++;
      pManager.AddParameter(new CSLoadCombinationParam(), Strings.Loads.LoadCombination.LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item); paramCounter++;
      // paramCounter is 2 here, the position of the order input, which is read back under
      // calcOrderParamName.
      AddEnumParam<Calculation.CalcOrder>(pManager, paramCounter, calcOrderParamName, "O", "First or second order calculation results.", GH_ParamAccess.item, Calculation.CalcOrder.FirstOrder); paramCounter++;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // The output order here fixes the indices SolveInstance writes to: 0 for parameters through
      // 7 for bimoment.
      pManager.AddNumberParameter("Parameters", "P", "Parameters of the result point on the beam's edge.", GH_ParamAccess.list);
      pManager.AddNumberParameter("N [kN]", "N", "Normal force, in kN.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Vy [kN]", "Vy", "Shear force in local y direction, in kN.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Vz [kN]", "Vz", "Shear force in local z direction, in kN.", GH_ParamAccess.list);
      pManager.AddNumberParameter("My [kNm]", "My", "Bending moment around local y, in kNm.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Mz [kNm]", "Mz", "Bending moment around local z, in kNm.", GH_ParamAccess.list);
      pManager.AddNumberParameter("T [kNm]", "T", "Torsion around local x, in kNm.", GH_ParamAccess.list);
      pManager.AddNumberParameter("B [kNm2]", "B", "Bimoment, in kNm2.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int paramCounter = 0;
      Beam beam = null;
      LoadCombination loadCombination = null;
      Calculation.CalcOrder calcOrder = Calculation.CalcOrder.FirstOrder;


      if (!DA.GetData(paramCounter++, ref beam)) return;
      if (!DA.GetData(paramCounter++, ref loadCombination)) return;
      // An order that cannot be read ends the solve before any results are searched.
      if (!GetEnumParam(paramCounter++, out calcOrder, DA, calcOrderParamName)) return;

      // Collects every BeamResult holding a back reference to this beam. Zero is an error; more
      // than one is only a warning.
      var reses = beam.GetBackRefHoldersWhere<BeamResult>();

      if (reses.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results: " + beam.InstanceGuid.ToString());
        return;
      }
      else if (reses.Count > 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");
      }

      // With several results only the first is used, so which one is used depends on the order
      // GetBackRefHoldersWhere returns them in.
      var res = reses.First();

      // Matching is by InstanceGuid, not by reference. More than one match makes SingleOrDefault
      // throw; none yields null and leads to the error branch below.
      LoadCombinationResult lcRes = res.LoadCombinationResults.SingleOrDefault(lcr => lcr.LoadCombination.InstanceGuid == loadCombination.InstanceGuid);
      
      // Reset so outputs are written from index 0 in the order they were registered.
      paramCounter = 0;
      if (lcRes != null)
      {
        // Any CalcOrder value other than the two handled ones throws NotImplementedException.
        var force = calcOrder switch
        {
          Calculation.CalcOrder.FirstOrder => lcRes.FirstOrderForce,
          Calculation.CalcOrder.SecondOrder => lcRes.SecondOrderForce,
          _ => throw new NotImplementedException($"Calculation order of {calcOrder} is not implemented for this component!"),
        };

        // A matched result may still lack forces for the chosen order. In that case an error is
        // shown and no lists are set.
        if (force == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: no {calcOrder} force results for loadcombination {loadCombination.Name} on beam {beam.Name}");
          return;
        }

        // The parameters come from the beam result itself, while the seven force lists come from
        // the selected force set.
        DA.SetDataList(paramCounter++, res.ElementEndParameters);
        DA.SetDataList(paramCounter++, force.N);
        DA.SetDataList(paramCounter++, force.Vy);
        DA.SetDataList(paramCounter++, force.Vz);
        DA.SetDataList(paramCounter++, force.My);
        DA.SetDataList(paramCounter++, force.Mz);
        DA.SetDataList(paramCounter++, force.T);
        DA.SetDataList(paramCounter++, force.B);
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results for the specified load combination: " + beam.InstanceGuid.ToString());
        return;
      }
    }
  }
}
