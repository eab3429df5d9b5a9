/*
 * Creates or updates the frame corner wizard settings object, which holds an on/off flag and the
 * model portions the wizard should consider. A portion input that yields no model portion value is
 * reported as an error and skipped, and the other portions are still used. Objects from earlier
 * solves are reached through ownedCSObjects and the modifyIndex cursor. If the cursor still points
 * into that list, the wizard found there is updated in place. Otherwise a new wizard is made and
 * tagged with this component's instance GUID.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Struct;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components
{
    public class FrameCornerWizardComponent : CSObjectCreatorComponent<ConSteel.ModelObjects.IModelObject>
    {
        public FrameCornerWizardComponent()
          : base(FrameCornerWizard.FrameCornerWizard_Name, FrameCornerWizard.FrameCornerWizard_Nick, FrameCornerWizard.FrameCornerWizard_ComponentDescription, "Pangolin", "06 | Model")
        {
        }

        protected override Bitmap Icon => Properties.Resources.FrameCornerSettingsComponent;

        public override Guid ComponentGuid => new Guid("1623fcdd-b72a-49fb-b09a-1353d4b62c37");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramIndex = 0;
            pManager.AddBooleanParameter("On", "O", "Should be the FrameCornerWizard be on or off?", GH_ParamAccess.item, true); paramIndex++;
            pManager.AddParameter(new ModelPortionParam(), "Portions", "P", "Which model portions should be considered by the wizard.", GH_ParamAccess.list); paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSModelObjectParam(), "FrameCornerWizard", "F", "The created ConSteel FrameCornerWizard settings. Note: there can be only one frame corner wizard object in a consteel modell.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteel.ModelObjects.IModelObject> SolveInstanceDerived(IGH_DataAccess DA)
        {
            var paramIndex = 0;
            bool on = false;
            List<ModelPortionType> portionObjects = new List<ModelPortionType>();

            // If either read fails, the method returns null instead of a wrapped wizard.
            if (!DA.GetData(paramIndex++, ref on)) return null;
            if (!DA.GetDataList(paramIndex++, portionObjects)) return null;

            var portionObjs = new List<ModelPortion>();
            foreach (var portionType in portionObjects)
            {
                // Value is null when the wrapped item holds no model portion. The error names the
                // item's type so the wrong input can be traced.
                var portion = portionType.Value;
                if (portion != null)
                    portionObjs.Add(portion);
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Objects of type {portionType.TypeName} can not be assigned as a portion.");
            }

            ConSteel.ModelObjects.Structural.FrameCornerWizard obj;
            if (modifyIndex < ownedCSObjects.Count)
            {
                // This owner check runs before the cast below, so an object owned by a different
                // component instance throws instead of being changed.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                obj = (ConSteel.ModelObjects.Structural.FrameCornerWizard)ownedCSObjects[modifyIndex];
                modifyIndex++;

                // The cursor has already advanced past this object, so the next reuse in the same
                // run looks at the following owned object.
                obj.On = on;
                // Clearing first stops portions from an earlier solve from staying on the reused
                // wizard alongside the new ones.
                obj.Portions.Clear();
            }
            else
            {
                obj = new ConSteel.ModelObjects.Structural.FrameCornerWizard()
                {
                    On = on,
                };

                // The GUID set here is the one the owner check above compares against when this
                // object is reused later.
                obj.SetOwnerGuid(this.InstanceGuid, false);
            }

            // Both branches share this filling step. If every portion input was invalid, the
            // wizard ends up with an empty portion list.
            foreach (var portion in portionObjs)
                obj.Portions.Add(portion);

            return new CSModelObjectType(obj);
        }
    }
}
