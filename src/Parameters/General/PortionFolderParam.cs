/*
 * Grasshopper parameter for portion folders, built on the shared base parameter that is generic
 * over the wrapper type and the wrapped model type. This class only supplies its labels,
 * identifier, icon and exposure band. Data handling comes from that base.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources.Strings.General;
using System;
using System.Drawing;

namespace TeldaVel.Parameters.General
{
    public class PortionFolderParam
      : BaseCSParam<PortionFolderType, ConSteel.ModelObjects.General.Portions.PortionFolder>
    {

        public PortionFolderParam()
            : base(
                  name: PortionFolder.PortionFolder_Name,
                  nickname: PortionFolder.PortionFolder_Nick,
                  description: PortionFolder.PortionFolder_Description,
                  category: "Pangolin",
                  subCategory: "00 | Parameters")
        { }

        /// <summary>
        /// This GUID identifies the parameter in saved definitions and must stay unique among the
        /// plug-in's objects.
        /// </summary>
        public override Guid ComponentGuid => new Guid("155eaaf2-7c65-46c2-b201-b6c6a546b41d");

        protected override Bitmap Icon => Properties.Resources.PortionFolderParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
