/*
 * Groups model objects into a named ConSteel model portion with a visibility flag and a
 * frame-corner type. SolveInstanceDerived reads the inputs, maps the UI corner enum to the library
 * FrameCornerType, and keeps only items that implement IPortionable. It then either edits the next
 * owned portion from the inherited ownedCSObjects list, clearing its items, or creates a new one
 * owned by InstanceGuid. The kept items are added afterwards in both cases.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Load;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TeldaVel.Components
{
    public class ModelPortionComponent : CSObjectCreatorComponent<ModelPortion>
    {
        /// <summary>
        /// UI copy of the library corner types. SolveInstanceDerived maps each member by name, so a
        /// new member here also needs a switch case, or it falls back to NotSet.
        /// </summary>
        public enum FrameCornerTypeUI
        {
            NotSet,
            Diagonal,
            Box,
            BoxAndDiagonal
        }

        public ModelPortionComponent():
                     base(Resources.Strings.General.ModelPortion.ModelPortion_Name,
                          Resources.Strings.General.ModelPortion.ModelPortion_Nick,
                          Resources.Strings.General.ModelPortion.ModelPortionComponent_Desc, "Pangolin","06 | Model") { }

        protected override System.Drawing.Bitmap Icon
        { get { return Properties.Resources.ModelPortionComponent; } }

        public override Guid ComponentGuid { get { return new Guid("76922b47-5402-45c5-81bb-a33555a5574c"); } }

        private const string CornerTypeParamName = "CornerType";

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int ind = 0;
            pManager.AddTextParameter("Name", "N", "Name of the Model Portion", GH_ParamAccess.item);
            ind++;

            pManager.AddBooleanParameter("Visible", "V", "Should be the ModelPortion visible?", GH_ParamAccess.item, true);
            ind++;

            pManager.AddParameter(new CSModelObjectParam(), "Items", "I", "Items in this portion", GH_ParamAccess.list);
            ind++;

            // Defaults to NotSet, so a portion can be built without a corner choice.
            AddEnumParam<FrameCornerTypeUI>(pManager, ind, CornerTypeParamName, "CT",
                "If the Frame Corner Wizard is active, how should the corners be handled",
                GH_ParamAccess.item, FrameCornerTypeUI.NotSet);
            ind++;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ModelPortionParam(), "CSModelPortion", "La", "The created ConSteel ModelPortion.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ModelPortion> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int ind = 0;
            string name = "";
            bool vis = false;
            List<CSModelObjectType> items = new List<CSModelObjectType>();

            if (!DA.GetData(ind++, ref name)) return null;
            if (!DA.GetData(ind++, ref vis)) return null;
            if (!DA.GetDataList(ind++, items)) return null;

            // An empty item list is an error and yields no portion.
            if (items.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No object is added to the portion!");
                return null;
            }

            // If the enum input cannot be read, the corner type falls back to NotSet rather than
            // stopping the solve.
            if (!GetEnumParam(ind++, out FrameCornerTypeUI cornerType, DA, CornerTypeParamName)) cornerType = FrameCornerTypeUI.NotSet;
            FrameCornerType conType = FrameCornerType.NotSet;
            switch (cornerType)
            {
                case FrameCornerTypeUI.NotSet:
                    conType = FrameCornerType.NotSet;
                    break;
                case FrameCornerTypeUI.Diagonal:
                    conType = FrameCornerType.Diagonal;
                    break;
                case FrameCornerTypeUI.Box:
                    conType = FrameCornerType.Box;
                    break;
                case FrameCornerTypeUI.BoxAndDiagonal:
                    conType = FrameCornerType.BoxAndDiagonal;
                    break;
                // An unmatched value leaves conType at its initial NotSet.
                default:
                    break;
            }

            List<ConSteel.ModelObjects.IPortionable> edited = new List<ConSteel.ModelObjects.IPortionable>();

            foreach (CSModelObjectType csObj in items)
            {
                // A non-portionable item gets an error message but does not stop the solve; the
                // portion is built from the rest, e.g. three items with one rejected give a
                // two-item portion.
                if (csObj.Value is ConSteel.ModelObjects.IPortionable portionableObj)
                    edited.Add(portionableObj);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Objects of type " + csObj.Value.GetType().Name + " can not be assigned to a portion.");
            }
            //Portion
            ModelPortion modelPortion;

            // If any object already exist, pick the next one from the list to reuse. (Editing)
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Check if correct owner object was referenced.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // Edits the owned portion in place; modifyIndex is advanced so the next call takes
                // the next owned object.
                modelPortion = (ModelPortion)ownedCSObjects[modifyIndex++];
                modelPortion.Name = name;
                modelPortion.Visible = vis;
                modelPortion.CornerType = conType;
                // Clearing first makes the reused portion hold only this run's items instead of
                // adding them to the previous ones.
                modelPortion.Items.Clear();
            }
            else
            {
                modelPortion = new ModelPortion()
                {
                    Name = name,
                    Visible = vis,
                    CornerType = conType
                };
                // A new portion gets the owner GUID that the reuse branch checks on later calls.
                modelPortion.SetOwnerGuid(InstanceGuid, false);
            }

            // Both branches share this fill step, so new and reused portions receive the same
            // filtered items in input order.
            foreach (var item in edited)
            {
                modelPortion.Items.Add(item);
            }
            return new ModelPortionType(modelPortion);
        }

        
    }
}
