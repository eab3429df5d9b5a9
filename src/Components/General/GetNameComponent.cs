/*
 * Reads one model object and outputs its name when the object implements IName; otherwise it
 * reports an error and sets no output.
 */
using System;
using System.Drawing;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.General;
using Grasshopper.Kernel;
using TeldaVel.Properties;

namespace TeldaVel.Components.General  {
    public class GetNameComponent : CSComponent {
        
        public GetNameComponent() : base(
            name: GetName.GetNameComponent_Name,
            nickName: GetName.GetNameComponent_Nick,
            description: GetName.GetNameComponent_Desc,
            subCategory: "09 | Other",
            category: "Pangolin") { }

        public override Guid ComponentGuid => new Guid("920402bb-2a57-46a0-99bb-9384f1bfed9d");
        protected override Bitmap Icon => Properties.Resources.GetNameComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new CSModelObjectParam (), "ModelObject", "O", 
                                  "Consteel model object with name attribute",
                                  GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddTextParameter("Name", "N", 
                                      "Name of the given object. Note: unlike GUIDs, names are not forced to be unique in Consteel.",
                                      GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns without a message when no object arrives on the input.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) {
            var obj = default(IModelObject);
            if (!DA.GetData(0, ref obj)) {
                return;
            }

            // The as-cast gives null for objects without IName. Those objects fall through to an
            // error naming their runtime type, for example "Object type X is not a named consteel
            // object.", and no name is output. Names need not be unique, so the output cannot
            // identify an object the way a GUID does.
            var named = obj as IName;
            if (named != null) {
                DA.SetData(0, named.Name);
                return;
            }

            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Object type {obj.GetType().Name} is not a named consteel object.");
        }
    }
}
