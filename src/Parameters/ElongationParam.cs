/*
 * Exposes Elongation load objects as a Grasshopper parameter that binds DataTypes.ElongationType
 * to Elongation through the previewable base, without overriding the viewport draw methods.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.Parameters
{
    public class ElongationParam : BaseCSPreviewableParam<DataTypes.ElongationType, Elongation>
    {
        public ElongationParam()
            : base(Resources.Strings.Loads.Elongation.ElongationName,
                Resources.Strings.Loads.Elongation.ElongationNick,
                Resources.Strings.Loads.Elongation.ElongationDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("96b285c0-61b9-4e50-aa23-030baef2c187"); }
        }

        /// <summary>
        /// The icon resource is named BarLengthChangeParameter rather than after the class, so
        /// search by that name when replacing it.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.BarLengthChangeParameter;
            }
        }
        /// <summary>
        /// Grouped with the loads in the fifth section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
