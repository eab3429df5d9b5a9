/*
 * Registers a Grasshopper parameter that carries design-settings values one item at a time. Its
 * labels come from string resources, and it is shown in the sixth exposure band of the parameters
 * subcategory.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes.Calculation.Design;
using TeldaVel.Resources.Strings.Calculation;
using TeldaVel.Util;
using System;
using System.Drawing;

namespace TeldaVel.Parameters.Calculation.Design
{
    public class DesignSettingsParam
        : GH_Param<DesignSettingsType>
    {
        public DesignSettingsParam()
            : base(
                DesignSettings.DesignSettings_Name,
                DesignSettings.DesignSettings_Nick,
                DesignSettings.DesignSettings_Description,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Saved definitions refer to this parameter by this GUID, so changing it would stop them
        /// from reopening it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("df9d50f3-3174-411f-8dc5-21a25a6d2543");

        protected override Bitmap Icon => Properties.Resources.DesignSettingsParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
