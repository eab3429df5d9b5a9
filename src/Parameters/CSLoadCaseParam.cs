/*
 * Exposes load cases as a Grasshopper parameter that binds DataTypes.LoadCaseType to LoadCase. It
 * derives from BaseCSParam, so it carries data only and defines no viewport drawing.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using System.Windows.Forms;

namespace TeldaVel.Parameters
{
    public class CSLoadCaseParam : BaseCSParam<DataTypes.LoadCaseType, LoadCase>
    {
        /// <summary>
        /// Item access means components read one load case per iteration rather than a list.
        /// </summary>
        public CSLoadCaseParam()
            : base(Resources.Strings.Loads.LoadCase.LoadCaseName,
                Resources.Strings.Loads.LoadCase.LoadCaseNick,
                Resources.Strings.Loads.LoadCase.LoadCaseDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("f7e25900-0adf-4441-8bc8-07273d75ba2f"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LoadCaseParameter;
            }
        }
        /// <summary>
        /// Fifth toolbar section, grouped with the other load-related parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
