/*
 * Exposes load transfer surfaces as a Grasshopper parameter that binds
 * DataTypes.LoadTransferSurfaceType to LoadTransferSurface through the previewable base. Its
 * labels are taken from the LTS resource class.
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
using ConSteel.ModelObjects.Structural;
using TeldaVel.Resources.Strings.Loads;

namespace TeldaVel.Parameters
{
    public class CSLoadTransferSurfaceParam : BaseCSPreviewableParam<DataTypes.LoadTransferSurfaceType, LoadTransferSurface>
    {
        /// <summary>
        /// LTS resolves through the Loads resource namespace import, so moving those strings means
        /// updating that using directive.
        /// </summary>
        public CSLoadTransferSurfaceParam()
            : base(LTS.LoadTransferSurfaceName,
                LTS.LoadTransferSurfaceNick,
                LTS.LoadTransferSurfaceDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("87b24fb9-bb2a-40b5-aa82-3f70018c186f"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LoadTransferSurfaceParameter;
            }
        }
        /// <summary>
        /// Quinary groups it with the load parameters in the fifth toolbar section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
