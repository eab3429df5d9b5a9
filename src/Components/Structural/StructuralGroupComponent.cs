/*
 * Creates or updates a structural group with the given name and outputs it wrapped in
 * StructuralGroupType. When modifyIndex is still below the count of ownedCSObjects,
 * SolveInstanceDerived reuses the owned object at that index. It checks that object's owner,
 * renames it in place and advances modifyIndex. Otherwise it builds a new group. In both cases the
 * group's owner GUID is then set to this component's InstanceGuid.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Drawing;
using static TeldaVel.Resources.Strings.Struct.StructuralGroup;

namespace TeldaVel.Components.Structural
{
    public class StructuralGroupComponent : CSObjectCreatorComponent<StructuralGroup>
    {
        public StructuralGroupComponent()
          : base(StructuralGroupComponent_Name, StructuralGroupNick, StructuralGroupComponent_Desc, "Pangolin", "06 | Model")
        {        }

        public override Guid ComponentGuid => new Guid("5034f609-1b3d-436d-b755-f4f84dc7c216");

        protected override Bitmap Icon => Properties.Resources.StructuralGroupComponent;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Name defaults to an empty string, so an unconnected name input still produces a
            // group.
            pManager.AddTextParameter("Name", "N", "Name of the created Structural Group", GH_ParamAccess.item, "");
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new StructuralGroupParam(), "CSStructuralGroup", "SG", "The created ConSteel Structural Group.", GH_ParamAccess.item);
        }

        protected override GH_Goo<StructuralGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string _name = "";
            int index = 0;

            // Returning null ends the solve without a group when the name cannot be read.
            if (!DA.GetData(index++, ref _name))
                return null;

            StructuralGroup _structuralGroup;

            /// If not all CS object is create, then modify object
            if (modifyIndex < ownedCSObjects.Count)
            {
                // A reused object must be owned by this component instance. A mismatch throws
                // rather than renaming an object owned by something else.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // The post-increment moves modifyIndex on, so the next solve on this pass takes
                // the next owned object.
                _structuralGroup = (StructuralGroup)ownedCSObjects[modifyIndex++];
                _structuralGroup.Name = _name;
            }
            else
            {
                _structuralGroup = new StructuralGroup(_name);
            }       

            _structuralGroup.SetOwnerGuid(InstanceGuid, true);

            return new StructuralGroupType(_structuralGroup);
        }
    }
}
