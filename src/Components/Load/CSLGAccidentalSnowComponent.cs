/*
 * Creates or updates an accidental snow load group named by its only input. SolveInstanceDerived
 * reuses the owned object at modifyIndex when one exists: it verifies the owner GUID, renames the
 * object and advances modifyIndex. Otherwise it constructs a new AccidentalSnow. The result is
 * wrapped as a LoadGroupType.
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
  public class CSLGAccidentalSnowComponent : CSObjectCreatorComponent<LoadGroup>
  {
    public CSLGAccidentalSnowComponent() : base(Strings.Loads.LoadGroup.LGAccidentalSnowComponent_Name, Strings.Loads.LoadGroup.LGAccidentalSnowComponent_Nick, Strings.Loads.LoadGroup.LGAccidentalSnowComponent_Desc, "Pangolin", "05 | Load")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadGroupAccidentalSnowComponent;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid => new Guid("0af32c72-f8cb-4c70-9f3c-5345ab6df306");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created ConSteel AccidentalSnow Load Group.", GH_ParamAccess.item);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
    {
      string name = "";
      int paramCounter = 0;
      // Missing name data returns null, so no load group is output.
      if (!DA.GetData(paramCounter++, ref name)) return null;

      AccidentalSnow ccsLg = null;


      // Reuse keeps the same load group object across repeated solves; only its name is updated.
      if (modifyIndex < ownedCSObjects.Count)
      {
        // Throws when the owned object does not carry this component's InstanceGuid, aborting the
        // solve.
        if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

        // An owned object of another LoadGroup type at this slot makes the cast throw
        // InvalidCastException.
        ccsLg = (AccidentalSnow) ownedCSObjects[modifyIndex++];

        ccsLg.Name = name;
      }
      else ccsLg = new AccidentalSnow(name);

      return new LoadGroupType(ccsLg);
    }
  }
}
