/*
 * Keeps a hidden Grasshopper model component with its three optional inputs (model objects, a name
 * text and a model) and one model output. Its solve step only posts an error message and sets no
 * output.
 */
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using TeldaVel.Resources.Strings.General;
using System;
using System.Drawing;

using OldComponentStrings = TeldaVel.Resources.Strings.Old.OldComponents;

namespace TeldaVel.Components.OldComponents._3._1
{
    [Obsolete]
    public class ConSteelModelComponent_3_1 : CSComponent
    {
        #region Properties
        /// <summary>
        /// These three constants supply the name, nickname and description of the text input only.
        /// </summary>
        private const string CSModelName = "Name";
        private const string Nickname = "N";
        private const string CSModelDescription = "ConSteel model name. If given, overrides the original model name";

        protected override Bitmap Icon => TeldaVel.Properties.Resources.ConsteelModelComponent;

        public override Guid ComponentGuid => ComponentGuidStatic;

        public static Guid ComponentGuidStatic => new Guid(ConsteelModel.ConSteelModelComponent_Guid_3_1);

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        #endregion

        #region Construction
        public ConSteelModelComponent_3_1() : base(
            ConsteelModel.ModelName,
            ConsteelModel.ModelNick,
            ConsteelModel.ModelDescription,
            "Pangolin",
            "06 | Model")
        {
        }

        #endregion

        #region Interface overrides
        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            inputManager.AddParameter(new CSModelObjectParam());
            // AddParameter with a bare param gives no access argument, so access and optionality
            // are set afterwards by index. Indices 0, 1 and 2 follow registration order.
            inputManager[0].Access = GH_ParamAccess.item;
            inputManager[0].Optional = true;

            inputManager.AddTextParameter(CSModelName, Nickname, CSModelDescription, GH_ParamAccess.item);
            inputManager[1].Optional = true;
            inputManager.AddParameter(new ConSteelModelParam());
            inputManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager outputManager)
        {
            outputManager.AddParameter(new ConSteelModelParam());
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No output data is set, so the model output stays empty.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, OldComponentStrings.ObsoleteComponentMessage);
        }
        #endregion
    }

}
