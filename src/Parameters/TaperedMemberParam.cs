/*
 * Registers an item-access Grasshopper parameter for tapered member values. It is shown in the
 * fourth exposure band next to the haunched member parameter, and its labels come from an aliased
 * string resource class.
 */
using Grasshopper;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Resources.Strings.Struct;
using TaperedMember = TeldaVel.Resources.Strings.Struct.TaperedMember;
using TeldaVel.Util;
using System.Drawing;
using System;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Parameters
{
    public class TaperedMemberParam
        : GH_Param<TaperedMemberType>
    {
        public TaperedMemberParam()
            : base(
                TaperedMember.TaperingName,
                TaperedMember.TaperingNick,
                TaperedMember.TaperingDesc,
                "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// This GUID identifies the parameter in saved files, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e353c8b4-59f4-4eff-a81b-ab8c54cf1a46");

        protected override Bitmap Icon => Properties.Resources.TaperedBeamParameter;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
