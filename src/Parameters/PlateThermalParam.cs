/*
 * Exposes plate thermal loads as a Grasshopper parameter that binds DataTypes.PlateThermalType to
 * PlateThermal through the previewable base. It matches the beam thermal parameter apart from its
 * labels, Guid and icon.
 */
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace TeldaVel.Parameters
{
    public class PlateThermalParam : BaseCSPreviewableParam<DataTypes.PlateThermalType, PlateThermal>
    {
        public PlateThermalParam()
            : base(Resources.Strings.Loads.PlateThermal.PlateThermalName,
                Resources.Strings.Loads.PlateThermal.PlateThermalNick,
                Resources.Strings.Loads.PlateThermal.PlateThermalDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Must differ from the beam thermal Guid, because each parameter type is registered under
        /// its own.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("ec77d3ac-79e5-436e-90fb-dc50f1243b72"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PlateThermalLoadParameter;
            }
        }
        /// <summary>
        /// Fifth section, beside the beam thermal load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
