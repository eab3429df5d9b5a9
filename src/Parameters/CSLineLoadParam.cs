/*
 * Exposes line loads as a Grasshopper parameter, binding DataTypes.LineLoadType to LineLoad
 * through the previewable base. Unlike the beam or plate parameters, it overrides neither viewport
 * draw method.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.Parameters
{
    public class CSLineLoadParam : BaseCSPreviewableParam<DataTypes.LineLoadType, LineLoad>
    {
        public CSLineLoadParam()
            : base(Resources.Strings.Loads.LineLoad.LineLoadName,
                Resources.Strings.Loads.LineLoad.LineLoadNick,
                Resources.Strings.Loads.LineLoad.LineLoadDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// The Guid is this parameter's persistent identity in saved definitions and must not be
        /// reused by another parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("3e6875d3-ad28-4ce6-8eb1-c153c231d4fe"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LineLoadParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
