/*
 * Creates or updates an accidental load group from a single name input. When modifyIndex points
 * inside ownedCSObjects, the owned object there is checked against this component's InstanceGuid
 * and renamed, and modifyIndex advances. Otherwise a new Accidental is built. Either way it is
 * wrapped as a LoadGroupType for the output.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;

namespace TeldaVel.Components.Load
{
  public class CSLGAccidentalComponent : CSObjectCreatorComponent<LoadGroup>
  {
    public CSLGAccidentalComponent() : base(Strings.Loads.LoadGroup.LGAccidentalComponent_Name, Strings.Loads.LoadGroup.LGAccidentalComponent_Nick, Strings.Loads.LoadGroup.LGAccidentalComponent_Desc, "Pangolin", "05 | Load")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadGroupAccidentalComponent;
    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid => new Guid("a4285cd7-3dc6-44dd-93b0-7d8988d36af0");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created ConSteel Accidental Load Group.", GH_ParamAccess.item);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
    {
      string name = "";
      int paramCounter = 0;
      // If GetData fails for the name, null is returned and nothing is output.
      if (!DA.GetData(paramCounter++, ref name)) return null;

      Accidental ccsLg = null;


      if (modifyIndex < ownedCSObjects.Count)
      {
        // A mismatch throws, stopping the solve rather than editing an object owned by another
        // component.
        if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

        // The cast assumes the slot holds an Accidental; any other LoadGroup type there throws
        // InvalidCastException.
        ccsLg = (Accidental) ownedCSObjects[modifyIndex++];

        ccsLg.Name = name;
      }
      else ccsLg = new Accidental(name);

      return new LoadGroupType(ccsLg);
    }
  }
}
