/*
 * Builds a PortionFolder model object from a name, a visibility flag and a list of model objects,
 * on top of CSObjectCreatorComponent. SolveInstanceDerived reads the inputs with ReadInput, which
 * keeps only items implementing IPortionFolderItem. It then rejects a missing or empty name,
 * copies everything into a new folder and checks IsValid. Any failure returns null, which the base
 * class treats as no output for that iteration.
 */
using ConSteel.ModelObjects;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConSteel.ModelObjects.General.Portions;
using System.Drawing;
using TeldaVel.Properties;
using PortionFolder = ConSteel.ModelObjects.General.Portions.PortionFolder;
using PortionFolderStrings = TeldaVel.Resources.Strings.General.PortionFolder;

namespace TeldaVel.Components.General
{
    public class PortionFolderComponent : CSObjectCreatorComponent<PortionFolder>
    {
        public PortionFolderComponent() : base(
            name: PortionFolderStrings.PortionFolder_Name,
            nickName: PortionFolderStrings.PortionFolder_Nick,
            description: PortionFolderStrings.PortionFolder_ComponentDescription,
            subCategory: "06 | Model",
            category: "Pangolin")
        { }

        protected override Bitmap Icon => Properties.Resources.PortionFolderComponent;
        public override Guid ComponentGuid => new Guid("b2de9296-1b2a-432c-9d25-09cd5ce1f0b5");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(
                PortionFolderStrings.Name_Name, 
                PortionFolderStrings.Name_NickName,
                PortionFolderStrings.Name_Description, 
                GH_ParamAccess.item);
            // Defaults to true, so an unconnected input makes the folder visible.
            pManager.AddBooleanParameter(
                PortionFolderStrings.Visible_Name,
                PortionFolderStrings.Visible_NickName,
                PortionFolderStrings.Visible_Description,
                GH_ParamAccess.item,
                true);
            pManager.AddParameter(new CSModelObjectParam(),
                PortionFolderStrings.Items_Name,
                PortionFolderStrings.Items_NickName,
                PortionFolderStrings.Items_Description,
                GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PortionFolderParam(),
                PortionFolderStrings.PortionFolder_Name,
                PortionFolderStrings.PortionFolder_NickName,
                PortionFolderStrings.PortionFolder_Desc,
                GH_ParamAccess.item);
        }

        private PortionFolderInputParameters ReadInput(IGH_DataAccess dataAccess) {
            var items = new List<CSModelObjectType>();
            var inports = false; // needed to be initialised for "visble as default"
            var name = "";
            int i = 0;
            // The single '&' runs all three reads even after one fails. Any false read returns
            // null, which ValidateInputParameters rejects without adding a message of its own.
            if (!(dataAccess.GetData(i++, ref name) & dataAccess.GetData(i++, ref inports) & dataAccess.GetDataList(i++, items))) {
                return null;
            }

            var selectionItems = new List<IPortionFolderItem>();
            // Items that cannot live in a portion folder are dropped with one error each, but the
            // folder is still built from the rest. For example, three inputs with one unsupported
            // object give a folder of two items and one error.
            foreach (var item in items) {
                var selectItem = item.Value as IPortionFolderItem;
                if (selectItem != null) {
                    selectionItems.Add(selectItem);
                }
                else {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        $"Objects of type {item.Value.GetType().Name} can not be contained in a portion folder.");
                }
            }

            return new PortionFolderInputParameters() {
                Visible = inports,
                Name = name, 
                Items = selectionItems
            };
        }

        /// <summary>
        /// Items are added one by one to the new folder's own Items collection in input order.
        /// </summary>
        private PortionFolder CreatePortionFolder(PortionFolderInputParameters inputParameters) {
            var folder = new PortionFolder()
            {
                IsVisible = inputParameters.Visible,
                Name = inputParameters.Name
            };
            foreach (var item in inputParameters.Items) {
                folder.Items.Add(item);
            }
            return folder;
        }

        /// <summary>
        /// Both checks must pass; a null input fails before NameIsGiven runs.
        /// </summary>
        private bool ValidateInputParameters(PortionFolderInputParameters inputParameters) {
            return inputParameters != null && NameIsGiven(inputParameters);
        }

        private bool NameIsGiven(PortionFolderInputParameters inputParameters) {
            // Null and empty names are treated alike. A name made only of spaces is not empty and
            // passes.
            var name = inputParameters?.Name ?? "";
            if (name == "") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Name is required!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An invalid folder makes SolveInstanceDerived return null, so no error is added for it.
        /// The base class only reports invalid results that are actually returned.
        /// </summary>
        private bool ValidatePortionFolder(PortionFolder portionFolder) {
            return portionFolder.IsValid();
        }

        protected override GH_Goo<PortionFolder> SolveInstanceDerived(IGH_DataAccess dataAccess) {
            var inputParameters = ReadInput(dataAccess);
            if (!ValidateInputParameters(inputParameters)) {
                return null;
            }

            var portionFolder = CreatePortionFolder(inputParameters);
            if (!ValidatePortionFolder(portionFolder)) {
                return null;
            }

            return new PortionFolderType(portionFolder);
        }

        /// <summary>
        /// Holds the checked input from ReadInput to CreatePortionFolder.
        /// </summary>
        private class PortionFolderInputParameters {
            public string Name { get; set; }
            public bool Visible { get; set; }
            public List<IPortionFolderItem> Items { get; set; }
        }

    }
}
