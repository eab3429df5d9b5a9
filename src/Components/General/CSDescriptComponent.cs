/*
 * Turns a file path and a tree of "key = value" text lines into one descript output. SolveInstance
 * reads both inputs through FillInputParameters, which passes every text item to
 * PredefinedVariablesParser and merges the results into one dictionary, reporting parse problems
 * as warnings. The path and the dictionary are then copied into a DescriptInfo, checked with
 * IsValid and wrapped in a DescriptType for the single output.
 */
using ConSteel.Serialization;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TeldaVel.Resources.Strings.General;
using TeldaVel.Properties;

namespace TeldaVel.Components.General
{
    public class CSDescriptComponent : CSComponent
    {
        public CSDescriptComponent()
            : base(Descript.DescriptComponentName,
                   Descript.DescriptNick,
                   Descript.DescriptComponentDesc,
                   "Pangolin",
                   "08 | I/O") {}

        protected override Bitmap Icon => Properties.Resources.DescriptComponent;
        public override Guid ComponentGuid => new Guid(Descript.Component_Guid);

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager parameterManager)
        {
            // Item access gives one path per solve iteration, which FillInputParameters turns into
            // a FileInfo.
            parameterManager.AddTextParameter(Descript.FileNameParam_Name,
                                              Descript.FileNameParam_Nick,
                                              Descript.FileNameParam_Description,
                                              GH_ParamAccess.item);

            // Tree access with an empty-string default, so an unconnected input still supplies
            // data. That empty string splits into one empty line, which the parser skips, so the
            // result is an empty dictionary.
            parameterManager.AddTextParameter(Descript.PreDefParamName,
                                              Descript.PreDefParamNick,
                                              Descript.PreDefParamDescription,
                                              GH_ParamAccess.tree,
                                              "");
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DescriptParam(),
                                  Descript.OutParamName,
                                  Descript.OutParamNick,
                                  Descript.OutParamDescription,
                                  GH_ParamAccess.item);
        }

        private InputParameters FillInputParameters(IGH_DataAccess dataAccess){
            string filePath = "";
            int i = 0;
            // The single '|' runs both reads even when the first fails. If either read returns
            // false, an error is added and null tells SolveInstance to stop.
            if (!dataAccess.GetData<string>(i++, ref filePath) | !dataAccess.GetDataTree<GH_String>(i++, out GH_Structure<GH_String> predefinedVariables)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Descript.FileNotFoundErrorMessage);
                return null;
            }

            Dictionary<string, string> parsedPredefinedVariables = GetParsedPredefinedVariables(predefinedVariables);

            return new InputParameters {
                FilePath = new FileInfo(filePath),
                PredefinedVariables = parsedPredefinedVariables
            };
        }

        /// <summary>
        /// Merges the variables from every text item in the tree into one dictionary. A key in a
        /// later item overwrites the earlier value without a warning, because the parser only
        /// reports duplicates inside one string: items "a=1" and "a=2" give a -&gt; "2". Parser
        /// errors are gathered across all items and each becomes a warning, so bad lines do not
        /// block the output.
        /// </summary>
        private Dictionary<string, string> GetParsedPredefinedVariables(GH_Structure<GH_String> predefinedVariables) {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<string> errors = new List<string>();
            predefinedVariables.Cast<GH_String>().ToList().ForEach(inputString => {
                foreach (KeyValuePair<string, string> pair in PredefinedVariablesParser.ParsePredefinedVariables(inputString.ToString(), errors)) {
                    dictionary[pair.Key] = pair.Value;
                }
            });

            if (errors.Count > 0) {
                errors.ForEach(message => AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message));
            }

            return dictionary;
        }

        private DescriptInfo InstantiateDescript(InputParameters inputParameters) {
            return new DescriptInfo {
                FilePath = inputParameters.FilePath,
                PredefinedVariables = inputParameters.PredefinedVariables
            };
        }

        /// <summary>
        /// Steps run in order: read inputs, build the info, validate, then output. A null from
        /// FillInputParameters means an error has already been reported.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            InputParameters inputParameters = FillInputParameters(dataAccess);
            if (inputParameters == null) {
                return;
            }
            DescriptInfo descript = InstantiateDescript(inputParameters);
            if (descript == null)
            {
                return;
            }

            // An invalid descript gets an error naming the solve iteration, and no output is set
            // for it.
            if (!descript.IsValid())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Warning: created descript code  with following index is invalid: " + dataAccess.Iteration);
                return;
            }

            dataAccess.SetData(0, new DescriptType(descript));
        }

        /// <summary>
        /// Carries the parsed inputs from FillInputParameters to InstantiateDescript.
        /// </summary>
        private class InputParameters {
            public FileInfo FilePath { get; set; }
            public Dictionary<string, string> PredefinedVariables { get; set; }
        }
    }
}
