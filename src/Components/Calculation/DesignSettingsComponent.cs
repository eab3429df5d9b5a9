/*
 * Builds one design-settings object from a name and a design-order choice. The inputs are a text
 * name that defaults to empty and an enum input that defaults to first order. SolveInstance reads
 * both in registration order and returns with no output if either read fails. Otherwise it sets
 * both on a new settings object, gives it this component's instance guid as owner and outputs it
 * wrapped in the design-settings type.
 */
using System;
using System.Drawing;
using DesignSettingsStrings = TeldaVel.Resources.Strings.Calculation.DesignSettings;
using Grasshopper.Kernel;
using TeldaVel.Parameters.Calculation.Design;
using TeldaVel.DataTypes.Calculation.Design;
using TeldaVel.Components.General;
using ModelObjects = ConSteel.ModelObjects.Calculation.Design;

namespace TeldaVel.Components.Calculation
{
    public class DesignSettingsComponent : CSComponent
    {
        public override Guid ComponentGuid => ComponentGuidStatic;
        public static Guid ComponentGuidStatic => new Guid(DesignSettingsStrings.DesignSettingsComponent_Guid);
        public DesignSettingsComponent() : base(
            DesignSettingsStrings.DesignSettings_Name,
            DesignSettingsStrings.DesignSettings_Nick,
            DesignSettingsStrings.DesignSettings_Description,
            "Pangolin",
            "07 | Calculation")
        {
        }
        protected override Bitmap Icon => Properties.Resources.DesignSettingsParameter;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the design settings", GH_ParamAccess.item, "");
            AddEnumParam(pManager, 1, DesignSettingsStrings.CalcOrder_Name, DesignSettingsStrings.CalcOrder_NickName, DesignSettingsStrings.CalcOrder_Description,
                GH_ParamAccess.item, ModelObjects.DesignOrder.FirstOrder);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DesignSettingsParam(),
                DesignSettingsStrings.DesignSettings_Name,
                DesignSettingsStrings.DesignSettings_Nick,
                DesignSettingsStrings.DesignSettings_Description,
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            ModelObjects.DesignOrder designOrder;

            // The counter ties each read to the order in RegisterInputParams: 0 is the name and 1
            // is the design order. An input inserted there must be read at the same place here.
            int index = 0;
            if (!DA.GetData(index++, ref name)) { return; }
            if (!GetEnumParam(index++, out designOrder, DA, DesignSettingsStrings.CalcOrder_Name)) { return; }

            var result = new ModelObjects.DesignSettings()
            {
                Name = name,
                DesignOrder = designOrder,
            };
            // The result is given this component's instance guid as owner, so each placed copy of
            // the component tags its settings with its own guid.
            result.SetOwnerGuid(InstanceGuid, false);
            DA.SetData(0, new DesignSettingsType(result));
        }
    }
}
