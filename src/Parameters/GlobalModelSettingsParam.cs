/*
 * Exposes GlobalSettingsObject values as a Grasshopper parameter over BaseCSParam, bound to the
 * GlobalModelSettingsType wrapper. Its labels come from the GlobalModelSettings resource class,
 * and it has no viewport drawing.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using System;
using System.Drawing;

using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using ConSteel.ModelObjects.General;
using TeldaVel.Resources.Strings.General;
using GH_IO.Serialization;
using ConSteel.ModelObjects;
using Rhino.Geometry;

namespace TeldaVel.Parameters
{
    public class GlobalModelSettingsParam : BaseCSParam<GlobalModelSettingsType, GlobalSettingsObject>
    {
        /// <summary>
        /// GlobalModelSettings here is the imported resource class, so these values are label
        /// strings, not settings values.
        /// </summary>
        public GlobalModelSettingsParam()
            : base(GlobalModelSettings.GlobalModelSettings_Name,
                GlobalModelSettings.GlobalModelSettings_Nick,
                GlobalModelSettings.GlobalModelSettings_Description,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Fixed identity used when saved files reload this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("0805c325-289f-4abf-b5a8-ca52beb571ac"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.GlobalModelSettingsParameter;
            }
        }
        /// <summary>
        /// Sixth toolbar section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
