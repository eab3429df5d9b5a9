/*
 * Shared base for load group components that take combination factors. It registers a name and
 * three psi factor inputs at indices 0 to 3, and a single load group output; solving is left to
 * subclasses.
 */
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;

namespace TeldaVel.Components.Load
{
  public abstract class BaseCSLGVariableComponent<T> : CSObjectCreatorComponent<T> where T : LoadGroup
  {
    public BaseCSLGVariableComponent(string name, string nick, string desc, string category, string subCategory) : base(name, nick, desc, category, subCategory) { }

    /// <summary>
    /// This is not an override. A subclass calls it from its own RegisterInputParams, passing its
    /// own defaults (0.7, 0.5 and 0.3 when omitted), and appends any extra inputs after index 3.
    /// </summary>
    protected void RegisterInputParams(GH_InputParamManager pManager, double fac1 = 0.7, double fac2 = 0.5, double fac3 = 0.3)
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
      pManager.AddNumberParameter("Combination", "C", "Combination factor (psi.0)", GH_ParamAccess.item, fac1);
      pManager.AddNumberParameter("Frequent", "F", "Frequent load level factor (psi.1)", GH_ParamAccess.item, fac2);
      pManager.AddNumberParameter("Quasi", "Q", "Quasi permanent load level factor (psi.2)", GH_ParamAccess.item, fac3);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created ConSteel Load Group.", GH_ParamAccess.item);
    }
  }
}
