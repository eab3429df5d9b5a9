/*
 * Sets the scaling factor for force preview arrows from one number input and stores it in the
 * document file. The factor lives in the static LoadDisplayProxy.ScalingFactor, so it is shared by
 * the whole process rather than held per component. BeforeSolveInstance counts unlocked instances
 * of this component in the document, and SolveInstance applies the input only when that count is
 * exactly one and only on the first iteration. Write saves the current static factor and Read
 * restores it when the key is present.
 */
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.General;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace TeldaVel.Components
{
    public class ConfigurationComponent : CSComponent
    {
        private int instancesInSolution = 0;
        private string forcePreviewScaleKey = "FORCEPREVIEWSCALE";

        public ConfigurationComponent() : base(Configuration.ConfigurationName, Configuration.ConfigurationNick, Configuration.ConfigurationDesc, "Pangolin", "06 | Model") { }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("067339fa-44c5-4356-b8dc-5551eb040aa6");
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PluginSettingsComponent;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(
                name: "ForcePreviewScale",
                nickname: "FPS",
                description: "Scaling factor for the force preview arrows.",
                access: GH_ParamAccess.item,
                defaultValue: 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Counts every unlocked object in the document carrying this ComponentGuid, this instance
        /// included, so two active copies give a count of 2 and both refuse to apply the scale;
        /// locked copies are not counted.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            instancesInSolution = 0;

            var doc = OnPingDocument();
            if (doc is not null)
            {
                foreach (var obj in doc.Objects)
                {
                    if (obj.ComponentGuid == ComponentGuid)
                    {
                        if ((obj as GH_Component)?.Locked == false)
                        {
                            instancesInSolution++;
                        }
                    }
                }
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Any iteration after the first, for example from a list of scale values, is ignored
            // with a remark, so only the first value is applied.
            if (DA.Iteration != 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Note: only one configuration is applicable at any given time, any more is ignored.");
                return;
            }

            if (instancesInSolution != 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Only one of these components is sensible in a single solution.");
                return;
            }

            double forcePreviewScale = 1.0;
            int i = 0;
            DA.GetData(i++, ref forcePreviewScale);

            // Writes the shared static value, so a single component changes the arrow scale for
            // every load preview.
            LoadDisplayProxy.ScalingFactor = forcePreviewScale;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Saves the static value in effect at save time, which need not be this component's
            // current input if the last solve returned early.
            writer.SetDouble(forcePreviewScaleKey, LoadDisplayProxy.ScalingFactor);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            double forcePreviewScale = 1.0;
            // When the key is missing the static factor is left as it was, not reset to 1.0.
            if (reader.TryGetDouble(forcePreviewScaleKey, ref forcePreviewScale))
            {
                LoadDisplayProxy.ScalingFactor = forcePreviewScale;
            }

            return base.Read(reader);
        }
    }
}
