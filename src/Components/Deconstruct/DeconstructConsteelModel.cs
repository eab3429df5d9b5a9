/*
 * Grasshopper component that takes one ConSteel model and splits its objects by type into list
 * outputs that are added and removed at runtime. SolveInstance validates the model, records its
 * object types in priority order in InputObjectTypes, then fills only the outputs whose type is
 * already in OutputObjectTypes and warns about the rest. Outputs change only through UpdateParams,
 * which drops outputs that got no data, adds one per recorded type that has a parameter in
 * TypeMaps, and re-solves. Write and Read persist OutputObjectTypes as a divider-joined string of
 * type names so the outputs are rebuilt on load.
 */
using ConSteel.ModelObjects.General;
using ConSteelObjects = ConSteel.ModelObjects.General;
using DeconstructStrings = TeldaVel.Resources.Strings.Deconstruct.DeconstructConsteelModel;
using ConSteelParameters = TeldaVel.Parameters.General;
using TeldaVel.Components.General;
using Grasshopper;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System;
using System.Linq;
using System.Collections.Generic;
using ConSteel.ModelObjects.Geometry;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI.Canvas;
using TeldaVel.DataTypes;
using TeldaVel.Resources.Strings.Deconstruct;

namespace TeldaVel.Components.Deconstruct
{
    public class DeconstructConsteelModel : CSComponent
    {
        protected override Bitmap Icon => Properties.Resources.DeconstructConsteelModelComponent;

        /// <summary>
        /// Outputs added at runtime, kept so they can be renamed when the full-name setting changes
        /// and unregistered when empty.
        /// </summary>
        private List<IGH_Param> DynamicParameters { get; } = new List<IGH_Param>();

        /// <summary>
        /// Types that currently own an output; kept in step with DynamicParameters by
        /// AddMissingParamByType and ClearEmptyDynamicParameters.
        /// </summary>
        public List<Type> OutputObjectTypes { get; } = new List<Type>();
        /// <summary>
        /// Types found in the model on the last solve, or read from a saved file; UpdateParams
        /// creates outputs from this list.
        /// </summary>
        public List<Type> InputObjectTypes { get; } = new List<Type>();
        /// <summary>
        /// Write puts this before every type name, so a saved string starts with it and Split
        /// yields a leading empty entry that Read skips.
        /// </summary>
        private readonly char divider = '!';

        public DeconstructConsteelModel()
          : base(
                DeconstructStrings.ConsteelModelName,
                DeconstructStrings.ConsteelModelNick,
                DeconstructStrings.ConsteelModelDesc,
            "Pangolin",
            "06 | Model")
        {
            // Static settings event: whenever the canvas full-name option changes, every dynamic
            // output's Name and NickName are re-checked and swapped if needed.
            CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
        }

        private void HandleCanvasFullNamesChanged()
        {
            DynamicParameters.ForEach(param => { SwapIfNecessary(param); });
        }
        public override void CreateAttributes()
        {
            m_attributes = new DeconstructConsteelModelUpdateButton(this);
        }
        public override Guid ComponentGuid => new Guid(DeconstructGuids.DeconstructModelGuid);

        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            var modelParam = new ConSteelParameters.ConSteelModelParam();
            modelParam.Access = GH_ParamAccess.item;
            inputManager.AddParameter(modelParam);
        }

        /// <summary>
        /// No fixed outputs; every output is added dynamically.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            if (!IsInputModelValid(dataAccess, out ConSteelModel inputModel))
                return;

            InputObjectTypes.Clear();
            // Rebuilt on each solve so a later UpdateParams works from the latest model's types.
            SortModelObjectsByPriority(inputModel).Keys.ToList().ForEach(o => InputObjectTypes.Add((Type)o));
            SetOutput(dataAccess, inputModel);
        }

        public bool IsInputModelValid(IGH_DataAccess DA, out ConSteelModel inputModel)
        {
            inputModel = null;
            if (!DA.GetData(0, ref inputModel))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, DeconstructStrings.InvalidInputError);
                return false;
            }

            if (!inputModel.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, DeconstructStrings.InvalidModelError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// OrderBy is stable, so types with equal priority, such as several unlisted types all
        /// given the fallback value, keep the model's own order.
        /// </summary>
        public IReadOnlyDictionary<Type, List<ModelObject>> SortModelObjectsByPriority(ConSteelModel model) =>
            model.AsDictionary.OrderBy(keyValuePair => keyValuePair.Key.GetPriority()).ToDictionary(
                pair => pair.Key,
                pair => pair.Value
            );

        public void SetOutput(IGH_DataAccess dataAccess, ConSteelModel inputModel)
        {
            // When there are more output types than the model has objects, the component warns and
            // writes no output at all.
            if (inputModel.AsList.Count < OutputObjectTypes.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, DeconstructStrings.OutdatedModelWarning);
                return;
            }
            foreach (KeyValuePair<Type, List<ModelObject>> modelObjectsKeyValuePair in inputModel.AsDictionary)
            {
                // For a type without an output, a warning is raised only if it is supported in
                // Grasshopper, suggesting the update button when TypeMaps has a parameter for it;
                // other types are skipped silently.
                if (OutputObjectTypes.Contains(modelObjectsKeyValuePair.Key) == false)
                {
                    if (TypeMaps.ModelObjectsSupportedInGH.Contains(modelObjectsKeyValuePair.Key))
                    {
                        String text = "Object type: " + modelObjectsKeyValuePair.Key.Name + " is not suitable.";
                        if (TypeMaps.ModelObjectParameters.ContainsKey(modelObjectsKeyValuePair.Key))
                        {
                            text += " Clik on 'Update button' or change the consteel model.";
                        }
                        else
                        {
                            text += " This object type is not supported.";
                        }
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, text);
                    }
                    continue;
                }

                // The parameter from TypeMaps is the same instance AddDynamicParameter registered,
                // so its name addresses the matching output.
                if (!TypeMaps.ModelObjectParameters.TryGetValue(
                    modelObjectsKeyValuePair.Key, out IGH_Param param))
                    continue;

                dataAccess.SetDataList(GetParamsActualName(param), TypeMaps_Helper.GetListParamObjectFromAPIObject(modelObjectsKeyValuePair.Value));
            }
        }

        public string GetParamsActualName(IGH_Param parameter)
        {
            // For a parameter whose Name is longer than its NickName, this returns that longer
            // name in both settings. Example: Name "Beams", NickName "B": with full names on they
            // have been swapped and NickName gives "Beams"; with them off no swap happens and Name
            // gives "Beams".
            return CentralSettings.CanvasFullNames ? parameter.NickName : parameter.Name;
        }

        public void UpdateParams()
        {
            // Empty outputs are removed first, so types absent from the last solve lose their
            // output before missing ones are added.
            ClearEmptyDynamicParameters();

            foreach (Type type in InputObjectTypes)
                AddMissingParamByType(type);

            // Re-solves so newly added outputs receive data.
            ExpireSolution(true);
        }

        private void AddMissingParamByType(Type type)
        {
            // Prevents a second output for the same type; types with no TypeMaps parameter get
            // none.
            if (!OutputObjectTypes.Contains(type))
            {
                if (!TypeMaps.ModelObjectParameters.TryGetValue(type, out IGH_Param param))
                    return;
                OutputObjectTypes.Add(type);
                AddDynamicParameter(param);
            }
        }

        private void AddDynamicParameter(IGH_Param param)
        {
            // Swapped before registering so the new output already matches the current full-name
            // setting.
            SwapIfNecessary(param);

            Params.RegisterOutputParam(param);
            DynamicParameters.Add(param);

            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }

        private void SwapIfNecessary(IGH_Param param)
        {
            if (IsFullNameDisplayed(param) != CentralSettings.CanvasFullNames)
                SwapNameWithNickname(param);
        }

        private bool IsFullNameDisplayed(IGH_Param param)
        {
            // Takes the longer string to be the full name, with ties counting as full. Example:
            // Name "Node", NickName "N" gives true; after a swap it gives false.
            return param.Name.Length <= param.NickName.Length;
        }

        private void SwapNameWithNickname(IGH_Param param)
        {
            string name = param.Name;
            string nickname = param.NickName;
            param.NickName = name;
            param.Name = nickname;
        }

        private void ClearEmptyDynamicParameters()
        {
            // ToList takes a snapshot because the loop removes from DynamicParameters, which would
            // otherwise break the ongoing enumeration.
            foreach (IGH_Param dynamicParam in DynamicParameters.Where(dynamicParam => dynamicParam.VolatileDataCount == 0).ToList())
            {
                Params.UnregisterOutputParameter(dynamicParam);
                DynamicParameters.Remove(dynamicParam);
                // Removing the type lets AddMissingParamByType create its output again later.
                OutputObjectTypes.Remove(TypeMaps_Helper.FindTypeByParameter(dynamicParam));
            }

            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            string keyString = "";
            if (OutputObjectTypes != null)
            {
                foreach (Type outputObject in OutputObjectTypes)
                {
                    // Example: two types give "!<name A>!<name B>", each name assembly-qualified
                    // so Type.GetType can resolve it on load.
                    keyString += divider.ToString() + outputObject.AssemblyQualifiedName;
                }
            }
            writer.SetString(DeconstructStrings.KEY_OutputObjectTypesCode, keyString);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string read = "";
            reader.TryGetString(DeconstructStrings.KEY_OutputObjectTypesCode, ref read);
            // An empty string means no output types were saved, so none are kept.
            if (read != "")
            {
                string[] typeStrings = read.Split(divider);

                foreach (var typeString in typeStrings)
                {
                    // Skips the leading empty entry produced by Split, and blank entries.
                    if (typeString.Length == 0 || typeString == " ")
                        continue;
                    InputObjectTypes.Add(Type.GetType(typeString));
                }
                // Rebuilds the outputs from the saved types before base.Read restores the rest of
                // the component's state.
                UpdateParams();
            }
            else
            {
                OutputObjectTypes.Clear();
            }
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();
            return base.Read(reader);
        }
    }

}
