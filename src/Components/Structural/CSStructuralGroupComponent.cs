/*
 * Grasshopper component that turns a name input into a ConSteel StructuralGroup and outputs it
 * wrapped in StructuralGroupType. SolveInstanceDerived does not always create a new group. It
 * first reuses the groups this component instance already owns, walking them with modifyIndex,
 * renaming the reused group and advancing the index. Only when those run out does it construct a
 * new group. Every returned group is stamped with this instance's GUID as its owner.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using GH_IO.Serialization;
using TeldaVel.DataTypes;

using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects;

namespace TeldaVel.Components.Structural
{
    public class CSStructuralGroupComponent : CSObjectCreatorComponent<StructuralGroup>
    {
        #region Constructor
        public CSStructuralGroupComponent() : base("Structural Group", "CSStructuralGroup",
            "Creates a Structural Group in ConSteel model",
            "Pangolin", "Structural")
        {
        }
        #endregion
        #region IDs
        public override Guid ComponentGuid
        {
            get { return new Guid("5034f609-1b3d-436d-b755-f4f84dc7c216"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StructuralGroupComponent; }
        }
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.secondary;
            }
        }
        #endregion
        #region Input and output
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The empty-string default lets the component run when no name is connected.
            pManager.AddTextParameter("Name", "N", "Name of the created Structural Group", GH_ParamAccess.item, "");
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Parameters.StructuralGroupParam(),
                "CSStructuralGroup", "SG", "The created ConSteel Structural Group.", GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<StructuralGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";

            int i = 0;
            // When the name cannot be read, the method returns null and produces no group.
            if (!DA.GetData(i++, ref name)) return null;

            StructuralGroup group = null;
            // A reused object must carry this instance's GUID; on a mismatch the method throws
            // rather than renaming an object with a different owner.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                group = (StructuralGroup)this.ownedCSObjects[modifyIndex++];
                group.Name = name;
            }
            else
                group = new StructuralGroup(name);
            // Applied to both reused and new groups, giving each one the owner GUID that the reuse
            // branch above checks for.
            group.SetOwnerGuid(InstanceGuid, true);
            return new StructuralGroupType(group);
        }
        #endregion
    }
}
