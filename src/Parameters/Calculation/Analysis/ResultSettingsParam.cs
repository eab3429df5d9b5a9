/*
 * Registers a Grasshopper parameter that carries analysis result-settings values one item at a
 * time. Its name, nickname and description come from string resources, and it is placed in the
 * sixth exposure band of the parameters subcategory.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes.Calculation.Analysis;
using TeldaVel.Resources.Strings.Calculation;
using TeldaVel.Util;
using System.Drawing;
using System;

namespace TeldaVel.Parameters.Calculation.Analysis
{
    public class ResultSettingsParam
        : GH_Param<ResultSettingsType>
    {
        public ResultSettingsParam()
            : base(
                ResultSettings.AnalysisResultSettings_Name,
                ResultSettings.AnalysisResultSettings_Nick,
                ResultSettings.AnalysisResultSettings_Description,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Grasshopper uses this GUID to find the parameter in saved definitions, so it must stay
        /// fixed and unique.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d66cef6c-59f8-48bd-b7ad-de6413944b53");

        protected override Bitmap Icon => Properties.Resources.AnalysisResultsSettingsParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
