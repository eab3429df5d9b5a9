/*
 * Persistent Grasshopper parameter for description values, shown in the sixth exposure band of the
 * parameters subcategory. Values can be stored inside the parameter itself, and both prompt
 * getters accept at once without showing any dialog.
 */
using Grasshopper;
using Grasshopper.Kernel;
using TeldaVel.DataTypes.General;
using TeldaVel.Resources.Strings.General;
using TeldaVel.Util;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TeldaVel.Parameters.General
{
    public class DescriptParam
        : GH_PersistentParam<DescriptType>
    {
        public DescriptParam()
            : base(
                Descript.DescriptName,
                Descript.DescriptNick,
                Descript.DescriptDesc,
                "Pangolin", "00 | Parameters")
        { }

        public override Guid ComponentGuid => new Guid("dcab0873-be90-4eab-be73-546418fd1db1");

        protected override Bitmap Icon => Properties.Resources.DescriptParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// Both getters return accept without changing the passed values, so the menu commands that
        /// would set data finish immediately.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<DescriptType> values) => GH_GetterResult.accept;
        protected override GH_GetterResult Prompt_Singular(ref DescriptType value) => GH_GetterResult.accept;
    }
}
