/*
 * Registers a Grasshopper parameter that carries displacement result values one item at a time. It
 * has its own icon and sits in the sixth exposure band of the parameters subcategory.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using TeldaVel.DataTypes.Result;
using TeldaVel.Util;
using TeldaVel.Resources.Strings.Result;

namespace TeldaVel.Parameters.Result
{
    public class DisplacementParam
        : GH_Param<DisplacementType>
    {
        public DisplacementParam()
            : base(
                DisplacementResult.Displacement_Name,
                DisplacementResult.Displacement_Nick,
                DisplacementResult.Displacement_Description,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// The GUID is how saved definitions find this parameter again, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b58df8ed-a9ab-4e7e-acde-785c6aeaa8df");

        protected override Bitmap Icon => Properties.Resources.DeformationResultsParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
