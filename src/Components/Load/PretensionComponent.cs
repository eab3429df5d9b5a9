/*
 * Creates or updates a ConSteel pretension load on a beam from a name, load case and force in kN.
 * SolveInstanceDerived reads the four inputs by position and rejects a zero force. It then either
 * rewrites the next object this instance owns or creates a new one, and marks it as owned by this
 * instance before wrapping it for output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.Util;
using System.Drawing;
using TeldaVel.Resources.Strings.Loads;

namespace TeldaVel.Components.Load
{
    public class PretensionComponent
           : Components.General.CSObjectCreatorComponent<ConSteel.ModelObjects.Load.Pretension>
    {
        public PretensionComponent() : base(
            Pretension.PretensionComponent_Name, Pretension.PretensionNick, Pretension.PretensionComponent_Desc,
            "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.TensionForceComponent2;

        public override Guid ComponentGuid => new Guid("4db9f848-5e56-48f6-9808-107b1db9b318");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramsCount = 0;

            pManager.AddTextParameter("Name", "N", "Name of the created pretension load.", GH_ParamAccess.item, "");
            paramsCount++;

            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramsCount++;

            pManager.AddParameter(new CSBeamParam(), "Beam", "B", "The beam on which this load should act.",
                GH_ParamAccess.item);
            paramsCount++;

            // The force defaults to 0, which SolveInstanceDerived rejects, so a value must be
            // supplied; its sign is passed through unchanged.
            pManager.AddNumberParameter("F [kN]", "F", "Tension force, in kN. Positive values represent tension.",
                GH_ParamAccess.item, 0);
            paramsCount++;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PretensionParam(),
                "Pretension", "P", "The created ConSteel pretension Load.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteel.ModelObjects.Load.Pretension> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            ConSteel.ModelObjects.Load.LoadCase loadCase = null;
            ConSteel.ModelObjects.Structural.Beam beam = null;
            double d0 = 0;

            int inputIndex = 0;
            // Inputs are read in registration order, and a missing one ends the solve with null.
            if (!DA.GetData(inputIndex++, ref name)) { return null; }
            if (!DA.GetData(inputIndex++, ref loadCase)) { return null; }
            if (!DA.GetData(inputIndex++, ref beam)) { return null; }
            if (!DA.GetData(inputIndex++, ref d0)) { return null; }

            // Only exactly zero is rejected; any negative or positive force, however small,
            // passes.
            if (d0 == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            ConSteel.ModelObjects.Load.Pretension pte = null;
            // While modifyIndex is below the owned object count, the object at that index is
            // reused and the index advanced. If that object names another owner, the GUID check
            // throws instead of taking it over.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                pte = (ConSteel.ModelObjects.Load.Pretension)ownedCSObjects[modifyIndex++];
                pte.Name = name;
                pte.LoadCase = loadCase;
                pte.Beam = beam;
                // The kN value is narrowed from double to float.
                pte.Force = (float)d0;
            }
            else
            {
                pte = new ConSteel.ModelObjects.Load.Pretension
                {
                    LoadCase = loadCase,
                    Beam = beam,
                    Force = (float)d0,
                    Name = name
                };
            }
            pte.SetOwnerGuid(InstanceGuid, true);
            return new PretensionType(pte);
        }
    }
}
