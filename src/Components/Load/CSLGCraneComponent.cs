/*
 * Creates or updates a crane load group with combination, frequent and quasi-permanent factors
 * plus a safety factor. Inputs come from the shared base registration with crane defaults and one
 * extra safety factor input, and are read back in that order. The factors are narrowed to float
 * and then either written onto the next owned Crane or passed to a new one.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;

namespace TeldaVel.Components.Load
{
  public class CSLGCraneComponent : BaseCSLGVariableComponent<LoadGroup>
  {
    public CSLGCraneComponent() : base(Strings.Loads.LoadGroup.CSLGCraneComponent_Name, Strings.Loads.LoadGroup.CSLGCraneComponent_Nick, Strings.Loads.LoadGroup.CSLGCraneComponent_Desc, "Pangolin", "05 | Load")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadGroupCraneComponent;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid => new Guid("4085509b-6ea6-47f6-8d39-1fcbb4a186db");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Crane defaults are psi.0 = 1.0, psi.1 = 0.9 and psi.2 = 0. The safety factor lands at
      // index 4, after the base's four inputs.
      RegisterInputParams(pManager, 1.0, 0.9, 0);
      pManager.AddNumberParameter("SafetyFactor", "SF", "Safety factor (gamma.Q)", GH_ParamAccess.item, 1.35);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
    {
      string name = "";
      double combFac = 0;
      double freqFac = 0;
      double quasiFac = 0;
      double safetyFactor = 0;
      int paramCounter = 0;
      if (!DA.GetData(paramCounter++, ref name)) return null;
      if (!DA.GetData(paramCounter++, ref combFac)) return null;
      if (!DA.GetData(paramCounter++, ref freqFac)) return null;
      if (!DA.GetData(paramCounter++, ref quasiFac)) return null;
      if (!DA.GetData(paramCounter++, ref safetyFactor)) return null;


      float psi0 = (float)combFac;
      float psi1 = (float)freqFac;
      float psi2 = (float)quasiFac;
      // psi3 carries the safety factor, not a fourth psi value.
      float psi3 = (float)safetyFactor;

      Crane ccsLg = null;

      if (modifyIndex < ownedCSObjects.Count)
      {
        if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

        ccsLg = (Crane) ownedCSObjects[modifyIndex++];

        ccsLg.Name = name;
        ccsLg.CombinationFactor = psi0;
        ccsLg.QuasiPermanentFactor = psi2;
        ccsLg.FrequentLoadFactor = psi1;
        ccsLg.SafetyFactor = psi3;
      }
      else ccsLg = new Crane(psi3, psi0, psi1, psi2, name);

      return new LoadGroupType(ccsLg);
    }
  }
}
