/*
 * Exposes Release objects as a Grasshopper parameter through BaseCSParam, with ReleaseType as the
 * wrapper. It has no viewport drawing and supplies only identity, labels, icon and placement.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Parameters
{
    public class CSReleaseParam : BaseCSParam<ReleaseType, Release>
    {

        public CSReleaseParam()
            : base(Resources.Strings.Struct.Release.ReleaseName,
                Resources.Strings.Struct.Release.ReleaseNick,
                Resources.Strings.Struct.Release.ReleaseDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("782c991e-0bf5-46d6-a27c-dbc40c7374f5"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReleaseParameter;
            }
        }
        /// <summary>
        /// Quarternary puts it in the fourth section with the beam, plate and support parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
