/*
 * Exposes steel materials as a Grasshopper parameter over BaseCSParam. Its value type is ISteel,
 * so whatever the wrapper DataTypes.SteelType holds is typed only as ISteel and not as one
 * concrete steel class.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Material;
using TeldaVel.Resources.Strings.Struct;
using Steel = TeldaVel.Resources.Strings.Struct.Steel;

namespace TeldaVel.Parameters
{
    public class CSSteelParam : BaseCSParam<DataTypes.SteelType, ISteel>
    {
        /// <summary>
        /// Steel here is the alias for the resource class, not a model type, so these values are
        /// label strings.
        /// </summary>
        public CSSteelParam()
            : base(Steel.SteelName,
                Steel.SteelNick,
                Steel.SteelDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("a4db549d-8293-48f3-97ab-83ef8ae4d13f"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.SteelParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
    }
}
