/*
 * Exposes node loads as a Grasshopper parameter, binding DataTypes.NodeLoadType to NodeLoad
 * through the previewable base and supplying only the Guid, labels, icon and toolbar section.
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

namespace TeldaVel.Parameters
{
    public class CSNodeLoadParam : BaseCSPreviewableParam<DataTypes.NodeLoadType, NodeLoad>
    {
        /// <summary>
        /// Every parameter in this folder passes the same "Pangolin" and "00 | Parameters"
        /// literals, which keeps them together in one toolbar panel.
        /// </summary>
        public CSNodeLoadParam()
            : base(Resources.Strings.Loads.NodeLoad.NodeLoadName,
                Resources.Strings.Loads.NodeLoad.NodeLoadNick,
                Resources.Strings.Loads.NodeLoad.NodeLoadDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Stable identity used for serialization.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("751884f6-afb0-4899-9508-997b9573949b"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.NodeLoadParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
