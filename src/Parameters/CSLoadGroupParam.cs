/*
 * Exposes load groups, typed by LoadGroup from the LoadGroupData namespace, as a Grasshopper
 * parameter. The values are wrapped by DataTypes.LoadGroupType, and the class is built on
 * BaseCSParam with no preview.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load.LoadGroupData;

namespace TeldaVel.Parameters
{
    public class CSLoadGroupParam : BaseCSParam<DataTypes.LoadGroupType, LoadGroup>
    {
        public CSLoadGroupParam()
            : base(Resources.Strings.Loads.LoadGroup.LoadGroupName,
                Resources.Strings.Loads.LoadGroup.LoadGroupNick,
                Resources.Strings.Loads.LoadGroup.LoadGroupDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("54e6b478-911e-4d2e-8d4b-e72e050bb67c"); }
        }

        /// <summary>
        /// The icon comes from the compiled project resources. The image can be replaced without
        /// any code change here, as long as the resource name stays the same.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LoadGroupParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
