/*
 * Exposes Pretension load objects as a Grasshopper parameter that binds DataTypes.PretensionType
 * to Pretension through the previewable base. It supplies only identity, labels, icon and toolbar
 * section.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Parameters
{
    public class PretensionParam : BaseCSPreviewableParam<DataTypes.PretensionType, Pretension>
    {
        public PretensionParam()
            : base(Resources.Strings.Loads.Pretension.PretensionName,
                Resources.Strings.Loads.Pretension.PretensionNick,
                Resources.Strings.Loads.Pretension.PretensionDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("1e16b233-47f0-43dd-a994-ec9a988b1d3f"); }
        }

        /// <summary>
        /// The icon resource is TensionForceParameter2, a name that does not match the class, so
        /// look for that name when updating the artwork.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.TensionForceParameter2;
            }
        }
        /// <summary>
        /// Fifth toolbar section, with the other loads.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
