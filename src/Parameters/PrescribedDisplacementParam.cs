/*
 * Exposes prescribed displacements as a Grasshopper parameter that binds
 * DataTypes.PrescribedDisplacementType to PrescribedDisplacement through the previewable base. It
 * overrides neither viewport draw method.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using Rhino.Geometry.Intersect;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Parameters
{
    public class PrescribedDisplacementParam : BaseCSPreviewableParam<DataTypes.PrescribedDisplacementType, PrescribedDisplacement>
    {
        /// <summary>
        /// The labels live under the Loads.PrescribedDisplacement resources, so they are kept with
        /// the load strings.
        /// </summary>
        public PrescribedDisplacementParam()
            : base(Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementName,
                Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementNick,
                Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Persistent Guid, so keep it unchanged.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("1466f3e0-e492-470b-b1c4-fdaebfdcdad0"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.PrescribedDisplacementParameter;
            }
        }
        /// <summary>
        /// Quinary keeps it in the fifth section with the loads.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
