/*
 * Keeps a Grasshopper load-combination component whose inputs and single output are still
 * registered, but whose solve step only posts an error message and produces no value.
 * RegisterInputParams adds ten inputs in a fixed order: name, load cases, factors, combination
 * type, five analysis switches and counts, and optional result settings. A running counter tracks
 * the index each input lands at. SolveInstanceDerived is the override of the base creator class,
 * and here it returns null instead of building a combination.
 */
using ConSteel.Constants;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using TeldaVel.Parameters.Calculation.Analysis;
using TeldaVel.Resources.Strings.Loads;
using System;
using System.Drawing;

using CSLoadCombination = ConSteel.ModelObjects.Load.LoadCombination;
using OldComponentStrings = TeldaVel.Resources.Strings.Old.OldComponents;

namespace TeldaVel.Components.OldComponents._3._1
{
    [Obsolete]
    public class CSLoadCombinationComponent_3_1 : CSObjectCreatorComponent<CSLoadCombination>
    {
        #region Public Constructor

        /// <summary>
        /// Public Constructor
        /// </summary>
        public CSLoadCombinationComponent_3_1()
            : base(LoadCombination.LoadCombinationComponent_Name,
                  LoadCombination.LoadCombinationNick,
                  LoadCombination.LoadCombinationComponent_Desc,
                  "Pangolin", "05 | Load")
        {
        }

        #endregion Public Constructor

        #region Properties

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while documents that already
        /// contain it can still place it by GUID.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// The GUID is parsed from a resource string on every access, and new Guid throws
        /// FormatException if that string is malformed. It is static so upgraders can name this
        /// component without creating an instance.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(LoadCombination.LoadCombinationComponent_Guid_3_1);

        protected override Bitmap Icon => Properties.Resources.LoadCombinationComponent;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The counter mirrors the index of the input just added, so AddEnumParam and
            // pManager[paramCount] reach the right slot. For example, it is 3 when the type enum
            // is added and 9 when result settings are marked optional.
            int paramCount = 0;
            // An empty-string default gives the name input a value even when nothing is wired to
            // it.
            pManager.AddTextParameter(LoadCombination.Name_Name, LoadCombination.Name_NickName, LoadCombination.Name_Description, GH_ParamAccess.item, "");
            paramCount++;

            pManager.AddParameter(new CSLoadCaseParam(),
                LoadCombination.LoadCases_Name, LoadCombination.LoadCases_NickName, LoadCombination.LoadCases_Description, GH_ParamAccess.list);
            paramCount++;

            pManager.AddNumberParameter(LoadCombination.Factors_Name, LoadCombination.Factors_NickName, LoadCombination.Factors_Description, GH_ParamAccess.list);
            paramCount++;

            // The combination type defaults to LoadCombinationType.ULTIMATE when left unconnected.
            AddEnumParam(pManager, paramCount, LoadCombination.Type_Name, LoadCombination.Type_NickName, LoadCombination.Type_Description, GH_ParamAccess.item, LoadCombinationType.ULTIMATE);
            paramCount++;

            pManager.AddBooleanParameter(LoadCombination.Calculate_Name, LoadCombination.Calculate_NickName, LoadCombination.Calculate_Description, GH_ParamAccess.item, true);
            paramCount++;

            pManager.AddBooleanParameter(LoadCombination.FirstOrder_Name, LoadCombination.FirstOrder_NickName, LoadCombination.FirstOrder_Description, GH_ParamAccess.item, true);
            paramCount++;

            pManager.AddBooleanParameter(LoadCombination.SecondOrder_Name, LoadCombination.SecondOrder_NickName, LoadCombination.SecondOrder_Description, GH_ParamAccess.item, false);
            paramCount++;

            // The integer input defaults to 0.
            pManager.AddIntegerParameter(LoadCombination.EigenValueNum_Name, LoadCombination.EigenValueNum_NickName, LoadCombination.EigenValueNum_Description, GH_ParamAccess.item, 0);
            paramCount++;

            pManager.AddBooleanParameter(LoadCombination.BucklingSensitivity_Name, LoadCombination.BucklingSensitivity_NickName, LoadCombination.BucklingSensitivity_Description, GH_ParamAccess.item, false);
            paramCount++;

            pManager.AddParameter(new ResultSettingsParam(),
                LoadCombination.ResultSettings_Name, LoadCombination.ResultSettings_NickName, LoadCombination.ResultSettings_Description, GH_ParamAccess.item);
            // Result settings is the only input explicitly marked optional here, so the component
            // can solve without it.
            pManager[paramCount].Optional = true;
            paramCount++;
        }

        /// <summary>
        /// Register all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadCombinationParam(),
                LoadCombination.Output_LoadCombinationName, LoadCombination.Output_LoadCombinationNickName, LoadCombination.Output_LoadCombinationDescription, GH_ParamAccess.item);
        }

        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> Fingers to grab data.</param>
        protected override GH_Goo<CSLoadCombination> SolveInstanceDerived(IGH_DataAccess DA)
        {
            // The error is raised on every solve regardless of the inputs, and none of them are
            // read.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, OldComponentStrings.ObsoleteComponentMessage);

            // Returning null leaves the output without a load combination.
            return null;
        }

        #endregion Methods
    }
}
