/*
 * Exposes beam thermal loads as a Grasshopper parameter. It binds the wrapper
 * DataTypes.BeamThermalType to the model object BeamThermal through the generic previewable base,
 * and this class supplies only identity, labels, icon and toolbar placement.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using Rhino.Geometry.Intersect;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;
using Rhino.DocObjects;

namespace TeldaVel.Parameters
{
    public class BeamThermalParam : BaseCSPreviewableParam<DataTypes.BeamThermalType, BeamThermal>
    {
        /// <summary>
        /// The labels come from localized resources, so renaming is done there rather than here.
        /// Item access takes one value per input.
        /// </summary>
        public BeamThermalParam()
            : base(Resources.Strings.Loads.BeamThermal.BeamThermalName,
                Resources.Strings.Loads.BeamThermal.BeamThermalNick,
                Resources.Strings.Loads.BeamThermal.BeamThermalDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("a23fbc9b-6c1b-4705-9f37-9ffbcd475dce"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.BeamThermalLoadParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
