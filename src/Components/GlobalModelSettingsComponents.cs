/*
 * Builds a global settings object for a ConSteel model from an optional self-weight load case and
 * an upper eigenvalue limit for buckling. Unlike the creator components, it makes a new
 * GlobalSettingsObject on every solve rather than editing an owned one. Each new object is stamped
 * with this component's InstanceGuid as its owner.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;

namespace TeldaVel.Components
{
    public class GlobalModelSettingsComponents : CSComponent
    {

        public GlobalModelSettingsComponents():
                     base(Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Name,
                          Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Nick,
                          Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_ComponentDescription, "Pangolin","06 | Model") { }

        protected override System.Drawing.Bitmap Icon
        { get { return Properties.Resources.GlobalModelSettingsComponent; } }

        public override Guid ComponentGuid { get { return new Guid("29eeb669-e49f-4a44-b761-a78402638aba"); } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // index follows the parameter just added, so Optional is set on the load case input at
            // position 0.
            int index = 0;
            pManager.AddParameter(new CSLoadCaseParam(), "SelfWeightCase", "SWC", "Load case that should contain auto generated self weight of structural objects.", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index++;
            pManager.AddNumberParameter("EigenValUpperLimit", "EL", "The upper limit of relevant eigenvalues during buckling calculation.", GH_ParamAccess.item, 10);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GlobalModelSettingsParam(), "GlobalModelSettings", "GMS", "Global settings in a ConSteel model.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LoadCase selfWeightCase = null;
            // The locals start at null and 10, matching the optional case input and the number
            // input's default; the GetData return values are not checked.
            double eigenValLimit = 10;

            int paramIndex = 0;
            DA.GetData(paramIndex++, ref selfWeightCase);
            DA.GetData(paramIndex++, ref eigenValLimit);

            var settings = new GlobalSettingsObject()
            {
                SelfWeightCase = selfWeightCase,
                EigenValueLimit = eigenValLimit
            };
            // Records this component's InstanceGuid as the owner of the new settings object.
            settings.SetOwnerGuid(InstanceGuid,false);

            paramIndex = 0;
            DA.SetData(paramIndex++, new GlobalModelSettingsType(settings));
        }
    }
}
