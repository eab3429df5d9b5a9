/*
 * Provides a Grasshopper component base with enum-input helpers and a document-wide lock toggle,
 * plus a component that assembles a ConSteel model. AddEnumParam registers an enum input and
 * subscribes to source changes. When a value list is wired to that input, the list is refilled
 * with the enum's member names as quoted text. GetEnumParam and GetEnumParamList later parse that
 * text back into enum values and report the valid names on failure. The model component reads its
 * inputs into a private record, adds the valid objects to a given or new model, names it,
 * optionally gathers references and outputs it.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TeldaVel.Util;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using Grasshopper.Kernel.Special;
using Grasshopper;
using Rhino.Geometry;
using TeldaVel.Util.ConSteelLibSolver;
using ConSteel.ModelObjects.General;
using Rhino.Display;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using TeldaVel.Parameters.General;
using GH_IO.Serialization;
using MessageBox = System.Windows.Forms.MessageBox;

namespace TeldaVel.Components.General
{
    public abstract class CSComponent : GH_Component, IGHDocumentRootAware
    {
        //Properties
        //=========================//
        //Plugin Release Build ID - the stream ID
        public Guid PluginVersionID => new Guid("6282041a-be24-4a88-8671-78a81bad2a5e");
        //=========================//

        protected static string PluginVersionIDKey { get; } = "PluginVersionID";

        /// <summary>
        /// Maps each enum input index to the value list last filled for it. AddEnumParam seeds a
        /// null entry, and the handler acts only on indices present here, so the same list is never
        /// refilled twice in a row.
        /// </summary>
        protected readonly Dictionary<int, GH_ValueList> lastValueListsByIndex = new Dictionary<int, GH_ValueList>();

        /// <summary>
        /// Resolves the document hosting this component through GetRootDocument on every read;
        /// nothing is cached.
        /// </summary>
        public GH_Document GH_DocumentRoot 
        {
            get 
            {
                return OnPingDocument().GetRootDocument();
            }
        }

        public CSComponent(string name, string nickName, string description,
                              string category, string subCategory) : base(name, nickName, description, category, subCategory)
        {
        }

        /// <summary>
        /// parameterIndex must equal the position the parameter receives in pManager, because the
        /// source-change handler compares it with the event's parameter index. Dictionary.Add
        /// throws if the same index is registered twice. Each call adds one more handler to
        /// ParameterSourcesChanged.
        /// </summary>
        protected void AddEnumParam<Q>(GH_InputParamManager pManager, int parameterIndex,
            string name, string nick, string desc, GH_ParamAccess access, Q defaultValue) where Q : Enum
        {
            pManager.AddParameter(new EnumParam<Q>(defaultValue), name, nick, desc, access);
            lastValueListsByIndex.Add(parameterIndex, null);

            Params.ParameterSourcesChanged += (sender, eventArgs) =>
            {
                HandleEnumParamValueList(sender, eventArgs, parameterIndex, typeof(Q));
            };
        }

        /// <summary>
        /// A newly connected value list is filled only when all of these hold: the event is for
        /// this input, the input has exactly one source, that source is a value list other than the
        /// one filled last time, and the list feeds fewer than two recipients. A list shared with
        /// other inputs therefore keeps its items.
        /// </summary>
        private void HandleEnumParamValueList(object sender, GH_ParamServerEventArgs e, int paramIndex, Type enumType)
        {
            if (e.ParameterIndex != paramIndex || e.ParameterSide != GH_ParameterSide.Input) return;
            if (e.Parameter.Sources.Count != 1) return;
            GH_ValueList vList = e.Parameter.Sources[0] as GH_ValueList;
            if (vList != null && lastValueListsByIndex.ContainsKey(paramIndex) &&
                   vList != lastValueListsByIndex[paramIndex] && vList.Recipients.Count < 2)
            {
                vList.Name = enumType.Name;
                vList.NickName = enumType.Name;

                // Items are rebuilt from Enum.GetValues. For an enum with members A and B, the
                // list gets items named A and B whose expressions are the quoted strings "A" and
                // "B". The quotes make each item yield text, which GetEnumParam parses back by
                // name.
                vList.ListItems.Clear();
                foreach (object enumItem in Enum.GetValues(enumType))
                {
                    string enumItemName = Enum.GetName(enumType, enumItem);
                    vList.ListItems.Add(new GH_ValueListItem(enumItemName, "\"" + enumItemName + "\""));
                }
                // Registers the list in the document and wires it as the input's source. It is
                // then recorded so the next source change on this input does not refill it, and
                // expiring it makes the list recompute with the new items.
                OnPingDocument().AddObject(vList, false);
                Params.Input[paramIndex].AddSource(vList);
                lastValueListsByIndex[paramIndex] = vList;
                vList.ExpireSolution(true);
            }
        }

        /// <summary>
        /// Reads the text at parameterIndex and converts it with Enum.TryParse, which matches
        /// member names case-sensitively and also accepts numeric text such as "1". On a missing
        /// value or a failed parse it adds an error listing the valid names, leaves enumParam at
        /// default and returns false.
        /// </summary>
        protected bool GetEnumParam<Q>(int parameterIndex, out Q enumParam, IGH_DataAccess DA, string paramName) where Q : struct, Enum
        {
            enumParam = default;
            string paramString = "";
            if (!DA.GetData(parameterIndex, ref paramString))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not get value for {paramName} parameter."+
                    $"{Environment.NewLine} Select a value by right clicking the parameter, or use one of the Valid values:\n"+
                    EnumUtil.GetEnumNameListing<Q>());
                return false;
            }
            if (Enum.TryParse(paramString, out Q resultParam))
            {
                enumParam = resultParam;
                return true;
            }
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                $"Invalid enumeration value: {paramString} for {paramName} parameter. " +
                $"{Environment.NewLine} Select a value by right clicking the parameter, or use one of the Valid values:\n" +
                EnumUtil.GetEnumNameListing<Q>());
            return false;
        }

        /// <summary>
        /// Parses each text item in order. The first unparseable item stops the loop with an error
        /// and false, leaving the items parsed so far in enumParamList. A failed list read reports
        /// the same error.
        /// </summary>
        protected bool GetEnumParamList<Q>(int parameterIndex, out List<Q> enumParamList, IGH_DataAccess DA, string paramName) where Q : struct, Enum
        {
            enumParamList = new List<Q>();
            List<string> paramStringList = new List<string>();
            if (DA.GetDataList(parameterIndex, paramStringList))
            {
                foreach (string paramString in paramStringList)
                {
                    if (Enum.TryParse(paramString, out Q resultParam))
                    {
                        enumParamList.Add(resultParam);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            $"Invalid enumeration value for {paramName} parameter." +
                            $"{Environment.NewLine} Select a value by right clicking the parameter, or use one of the Valid values:\n" +
                            EnumUtil.GetEnumNameListing<Q>());
                        return false;
                    }
                }
                return true;
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    $"Invalid enumeration value for {paramName} parameter." +
                    $"{Environment.NewLine} Select a value by right clicking the parameter, or use one of the Valid values:\n" +
                    EnumUtil.GetEnumNameListing<Q>());
                return false;
            }
        }
        
        //Additional Component Menu
        //=========================//
        public event EventHandler OnDisableCSComponents;
        public event EventHandler OnEnableCSComponents;

        /// <summary>
        /// Sets Locked on every CSComponent among the document's objects, including this one, and
        /// expires each so the change takes effect. sender and e are not used.
        /// </summary>
        public void a_ToggleCSComponents(object sender, EventArgs e, bool locked)
        {
            foreach (IGH_DocumentObject node in OnPingDocument().Objects)
            {
                CSComponent component = node as CSComponent;
                if (component != null)
                {
                    component.Locked = locked;
                    component.ExpireSolution(true);
                }
            }
        }

        /// <summary>
        /// Assigning the events inside the class replaces any earlier handlers rather than adding
        /// to them, so reopening the menu does not stack toggle handlers. The two items then call
        /// a_ToggleCSComponents with true or false.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            OnDisableCSComponents = (sender, args) => a_ToggleCSComponents(sender, args, true);
            OnEnableCSComponents = (sender, args) => a_ToggleCSComponents(sender, args, false);

            //Component Menu Items
            Menu_AppendItem(menu, "Disable All Pangolin components.", OnDisableCSComponents);
            Menu_AppendItem(menu, "Enable All Pangolin components.", OnEnableCSComponents);

            GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
        }
        //=========================//
    }

    public class ConSteelModelComponent : CSComponent
    {
        private const string CSModelName = "Name";
        private const string Nickname = "N";
        private const string CSModelDescription = "ConSteel model name. If given, overrides the original model name";

        protected override Bitmap Icon => Properties.Resources.ConsteelModelComponent;

        public override Guid ComponentGuid
        {
            get => ComponentGuidStatic;
        }

        public static Guid ComponentGuidStatic =>
            new Guid(Resources.Strings.General.ConsteelModel.ConSteelModelComponent_Guid);

        public ConSteelModelComponent() : base(Resources.Strings.General.ConsteelModel.ModelName,
                                               Resources.Strings.General.ConsteelModel.ModelNick,
                                               Resources.Strings.General.ConsteelModel.ModelDescription,
                                               "Pangolin", "06 | Model")

        {
        }

        /// <summary>
        /// ReadInput reads by index, so this order fixes the mapping: 0 is the model objects as a
        /// tree, 1 is the name as a tree, 2 is an optional existing model, and 3 is a flag for
        /// collecting references that defaults to true.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            inputManager.AddParameter(new CSModelObjectParam());
            inputManager[0].Access = GH_ParamAccess.tree;

            inputManager.AddTextParameter(CSModelName, Nickname, CSModelDescription, GH_ParamAccess.tree);
            inputManager.AddParameter(new ConSteelModelParam());
            inputManager[2].Optional = true;

            inputManager.AddBooleanParameter(Resources.Strings.General.ConsteelModel.ReferenceParameter_Name,
                Resources.Strings.General.ConsteelModel.ReferenceParameter_NickName,
                Resources.Strings.General.ConsteelModel.ReferenceParameter_Description, GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager outputManager)
        {
            outputManager.AddParameter(new ConSteelModelParam());
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            var input = ReadInput(dataAccess);
            var model = AddObjectsToModel(input);
            FillOutput(new ConSteelModelType(model), dataAccess);
        }

        /// <summary>
        /// Success depends only on the two tree reads; the optional model and the flag do not
        /// affect it. When a tree read fails this returns null, and AddObjectsToModel then yields
        /// an empty model.
        /// </summary>
        private InputParameters ReadInput(IGH_DataAccess dataAccess)
        {
            ConSteel.ModelObjects.General.ConSteelModel model = null;

            var success = dataAccess.GetDataTree(0, out GH_Structure<CSModelObjectType> structObjects);
            success &= dataAccess.GetDataTree(1, out GH_Structure<GH_String> names);

            dataAccess.GetData(2, ref model);
            // Without a wired model a fresh one is used, so objects are always added to some model
            // instance.
            model = model ?? new ConSteel.ModelObjects.General.ConSteelModel();

            foreach(var so in structObjects)
            {
                // Null and invalid goo entries are skipped; each valid one is added through its
                // Value cast to ModelObject.
                if(so != null && so.IsValid)
                {
                    model.Add(so.Value as ModelObject);
                }
            }

            bool collectReferences = true;
            dataAccess.GetData(3, ref collectReferences);

            var inputObjects = new List<ConSteel.ModelObjects.General.ModelObject>();

            if (success)
            {
                // The name tree must hold exactly one item, since Single throws when it is empty
                // or has several.
                return new InputParameters
                {
                    Name = names.FlattenData().Single().Value,
                    Model = model,
                    Objects = inputObjects,
                    CollectReferences = collectReferences
                };
            }

            return null;
        }

        /// <summary>
        /// Null input yields a new empty model. Otherwise the model is named from the input and
        /// receives input.Objects, then FixHangingPortionItems runs. If CollectReferences is set,
        /// ConSteelModelReferenceHandler gathers the object references.
        /// </summary>
        private ConSteel.ModelObjects.General.ConSteelModel AddObjectsToModel(InputParameters input)
        {
            if (input == null) return new ConSteel.ModelObjects.General.ConSteelModel();

            var model = input.Model ?? new ConSteel.ModelObjects.General.ConSteelModel();
            model.Name = input.Name;
            model.Add(input.Objects);
            model.FixHangingPortionItems();

            if (input.CollectReferences)
            {
                ConSteelModelReferenceHandler.CollectAndAddModelObjectReferences(model);
            }

            return model;
        }

        private void FillOutput(ConSteelModelType model,
                                IGH_DataAccess dataAccess)
        {
            dataAccess.SetData(0, model);
        }

        /// <summary>
        /// Carries values from ReadInput to AddObjectsToModel.
        /// </summary>
        private class InputParameters
        {
            public string Name { get; set; }
            public ConSteel.ModelObjects.General.ConSteelModel Model { get; set; }
            public List<ConSteel.ModelObjects.General.ModelObject> Objects { get; set; }
            public bool CollectReferences { get; set; }
        }
    }
}
