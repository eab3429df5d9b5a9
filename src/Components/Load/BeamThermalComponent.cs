/*
 * Builds or updates a beam thermal load from a name, load case, beam, three temperatures and a
 * direction. SolveInstanceDerived reads the seven inputs in registration order and rejects input
 * that has no temperature difference. It then either reuses the next object this component already
 * owns or creates a new one. Finally it stamps the component's InstanceGuid as owner and wraps the
 * load for output.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Components.Load
{
  public class BeamThermalComponent : CSObjectCreatorComponent<BeamThermal>
  {
    /// <summary>
    /// Registration and GetEnumParam both use this constant, so the enum input is looked up under
    /// the same name it was added with.
    /// </summary>
    private const string DirParamName = "Direction";

    public BeamThermalComponent() : base(Strings.Loads.BeamThermal.BeamThermalComponent_Name, Strings.Loads.BeamThermal.BeamThermalNick, Strings.Loads.BeamThermal.BeamThermalComponent_Desc, "Pangolin", "05 | Load")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamThermalLoadComponent;

    public override Guid ComponentGuid => new Guid("b86bb6d1-5331-4989-ba07-1c15ca34222b");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Counts the inputs registered so far, so AddEnumParam receives the position where the
      // direction input lands, which is 6.
      int paramCounter = 0;
      pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, ""); paramCounter++;
      pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item); paramCounter++;
      pManager.AddParameter(new CSBeamParam(), "Beam", "B", "The beam on which this load should act.", GH_ParamAccess.item); paramCounter++;
      pManager.AddNumberParameter("T1 [C]", "T1", "Top or left side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20); paramCounter++;
      pManager.AddNumberParameter("T2 [C]", "Y", "Bottom or right side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20); paramCounter++;
      pManager.AddNumberParameter("Tref [C]", "Tref", "Environment reference temperature.", GH_ParamAccess.item, 20); paramCounter++;
      AddEnumParam<ThermalDirectionUI>(pManager, paramCounter, DirParamName, "D", "Thermal direction. Top is aligned to the positive Z axis of the beam crosssection's plane, Left is aligned to the negative Y axis of the beam crosssection's plane.", GH_ParamAccess.item, ThermalDirectionUI.TopBottom); paramCounter++;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new BeamThermalParam(), "BeamThermal", "BT", "The created ConSteel beam thermal Load.", GH_ParamAccess.item);
    }

    protected override GH_Goo<BeamThermal> SolveInstanceDerived(IGH_DataAccess DA)
    {
      string name = "";
      LoadCase loadCase = null;
      Beam beam = null;
      double t1 = 0;
      double t2 = 0;
      double tref = 0;
      var direction = ThermalDirectionUI.TopBottom;

      int paramCounter = 0;
      // Indices must follow the registration order above. Any input without data ends the solve
      // with no output.
      if (!DA.GetData(paramCounter++, ref name)) return null;
      if (!DA.GetData(paramCounter++, ref loadCase)) return null;
      if (!DA.GetData(paramCounter++, ref beam)) return null;
      if (!DA.GetData(paramCounter++, ref t1)) return null;
      if (!DA.GetData(paramCounter++, ref t2)) return null;
      if (!DA.GetData(paramCounter++, ref tref)) return null;
      if (!GetEnumParam(paramCounter++, out direction, DA, DirParamName)) return null;

      // Converts by underlying integer value, so TopBottom (1) and LeftRight (2) map to the
      // ThermalDirection members with those values.
      var ccsDir = (ThermalDirection)direction;

      // This is an exact comparison. With the defaults 20, 20, 20 all three match and nothing is
      // created, while 20, 30, 20 passes.
      if (t1 == t2 && t2 == tref)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");

        return null;
      }

      BeamThermal bt = null;

      // While modifyIndex is below the count of owned objects, the existing load at that position
      // is updated in place and modifyIndex advances. Repeated solves therefore keep the same
      // objects instead of creating new ones.
      if (modifyIndex < ownedCSObjects.Count)
      {
        if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

        bt = (BeamThermal) ownedCSObjects[modifyIndex++];

        bt.Name = name;
        bt.LoadCase = loadCase;
        bt.Beam = beam;
        bt.Direction = ccsDir;
        // Temperatures are narrowed from double to float.
        bt.T1 = (float)t1;
        bt.T2 = (float)t2;
        bt.Tref = (float)tref;
      }
      else
      {
        bt = new BeamThermal
        {
          LoadCase = loadCase,
          Beam = beam,
          T1 = (float)t1,
          T2 = (float)t2,
          Tref = (float)tref,
          Direction = ccsDir,
          Name = name,
        };
      }

      // Records this component as owner, which the reuse branch checks against on later solves.
      bt.SetOwnerGuid(InstanceGuid, true);

      return new BeamThermalType(bt);
    }

    /// <summary>
    /// Direction choice shown in the UI. Its integer values feed the cast to ThermalDirection.
    /// </summary>
    public enum ThermalDirectionUI : int
    {
      TopBottom = 1,
      LeftRight = 2,
    }
  }
}
