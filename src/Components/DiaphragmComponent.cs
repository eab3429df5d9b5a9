/*
 * Wraps an existing LoadTransferSurface as a ConSteel Diaphragm, using only a name and that
 * surface. The surface's underlying object is passed on directly. The Diaphragm is either an owned
 * object reused from modifyIndex, after a check against this component's InstanceGuid, or a newly
 * constructed one.
 */
using Grasshopper.Kernel;
using System;
using ConSteel.ModelObjects.Load;
using TeldaVel.Resources.Strings.Loads;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ConSteel.ModelObjects.Geometry;
using TeldaVel.DataTypes;
using ConSteel.ModelObjects.Structural;
using ConSteel.Constants;
using System.Linq;
using static TeldaVel.Resources.Strings.Struct.Diaphragm;
using Grasshopper.Kernel.Parameters;

namespace TeldaVel.Components
{
    public class DiaphragmComponent : CSObjectCreatorComponent<Diaphragm>
    {
        public DiaphragmComponent()
            : base(DiaphragmComponent_Name, DiaphragmNick, DiaphragmComponent_Desc, "Pangolin", "04 | Structural")
        {

        }

        public override Guid ComponentGuid => new Guid("87851575-7bf7-4df3-8ab6-dabc930cfac2");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DiaphragmComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            int index = 0;

            // The empty-string default lets Name stay unconnected; an empty name is passed through
            // unchanged.
            pManager.AddTextParameter("Name", "N", "Name of the Diaphragm object. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            index++;

            pManager.AddParameter(new CSLoadTransferSurfaceParam(), "LoadTransSurf", "L", "The Load Transfer Surface which should be treated as a structural diaphragm by ConSteel analysis.", GH_ParamAccess.item);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DiaphragmParam(), DiaphragmNick, "R", "The created ConSteel Diaphragm.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Diaphragm> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            LoadTransferSurfaceType lts = null;

            if (!DA.GetData(index++, ref name)) return null;
            // The surface input has no default, so leaving it unconnected returns null and no
            // Diaphragm is made.
            if (!DA.GetData(index++, ref lts)) return null;

            LoadTransferSurface ltsNat = lts.Value;

            Diaphragm cSObj;

            // Reusing an owned object requires its OwnerGuid to equal InstanceGuid; any mismatch
            // throws.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                { // This shouldn't ever happen.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                // The reused object gets the new name and surface, and modifyIndex advances to the
                // next owned slot.
                cSObj = (Diaphragm)ownedCSObjects[modifyIndex++];
                cSObj.Name = name;
                cSObj.LoadTransferSurface = ltsNat;
            }
            else
            {
                cSObj = new Diaphragm(ltsNat, name);
            }

            return new DiaphragmType(cSObj);
        }
    }
}
