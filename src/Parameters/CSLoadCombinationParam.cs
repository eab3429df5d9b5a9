/*
 * Exposes load combinations as a Grasshopper parameter that binds DataTypes.LoadCombinationType to
 * LoadCombination through BaseCSParam. The class adds only identity, labels, icon and toolbar
 * placement.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.Parameters
{
    public class CSLoadCombinationParam : BaseCSParam<DataTypes.LoadCombinationType, LoadCombination>
    {
        public CSLoadCombinationParam()
            : base(Resources.Strings.Loads.LoadCombination.LoadCombinationName,
                Resources.Strings.Loads.LoadCombination.LoadCombinationNick,
                Resources.Strings.Loads.LoadCombination.LoadCombinationDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// A new Guid object is built on each call but always from the same literal, so the
        /// identity stays constant. If you edit it, saved files lose this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("d6b23a2c-f65d-4d87-9b90-17407ad33913"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.LoadCombinationParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
