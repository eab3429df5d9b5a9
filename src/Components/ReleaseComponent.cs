/*
 * Builds a ConSteel release type from a name and seven stiffness values and outputs it wrapped in
 * a ReleaseType. Three values are translational (kN/mm), three are rotational and one is warping
 * (kNm/rad). Stiffness follows a sign convention: negative means fixed, zero means free and
 * positive means semi-rigid. The solve turns each negative value into positive infinity before
 * storing it. When this instance already owns a next release, its fields are overwritten;
 * otherwise a new Release is constructed.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ConSteelClassLib;

using GH_IO.Serialization;

using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects;

using TeldaVel.Components.General;
using TeldaVel.Util;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Parameters;

using Rs = TeldaVel.Resources.Strings.Struct.Release;

namespace TeldaVel.Components
{
    public class ReleaseComponent : CSObjectCreatorComponent<Release>
    {
        public ReleaseComponent() : base(Rs.ReleaseComponent_Name, Rs.ReleaseNick, Rs.ReleaseComponent_Desc, "Pangolin", "04 | Structural")
        { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReleaseComponent;
        public override Guid ComponentGuid => new Guid("25005cd1-425b-49ff-b6e3-9c97e0e14de4");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The name defaults to "Custom release", so this input never blocks the solve when it
            // is left unconnected.
            pManager.AddTextParameter("Name", "N", "Name of the release type", GH_ParamAccess.item, "Custom release");
            // Every stiffness input defaults to -1, so any unconnected direction is treated as
            // fixed.
            pManager.AddNumberParameter("X", "X", "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Y", "Y", "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Z", "Z", "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("XX", "XX", "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("YY", "YY", "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("ZZ", "ZZ", "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("W", "W", "Stiffnes W (warping), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSReleaseParam(), Rs.ReleaseNick, "R", "The created ConSteel release type.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Inputs are read in registration order through a running index. The first GetData call
        /// that fails aborts the solve with null, and the later inputs stay unread.
        /// </summary>
        protected override GH_Goo<Release> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;

            string relName = default;

            double xData = default;
            double yData = default;
            double zData = default;

            double xxData = default;
            double yyData = default;
            double zzData = default;
            double wData = default;

            if (!DA.GetData(index++, ref relName)) return null;

            if (!DA.GetData(index++, ref xData)) return null;
            if (!DA.GetData(index++, ref yData)) return null;
            if (!DA.GetData(index++, ref zData)) return null;

            if (!DA.GetData(index++, ref xxData)) return null;
            if (!DA.GetData(index++, ref yyData)) return null;
            if (!DA.GetData(index++, ref zzData)) return null;

            if (!DA.GetData(index++, ref wData)) return null;

            // A negative stiffness means fixed and is stored as infinite stiffness, while 0 and
            // positive values pass through unchanged. For example, X = -1 becomes +∞, X = 0 stays
            // 0 (free), and X = 2.5 stays 2.5 kN/mm (semi-rigid).
            xData = xData < 0 ? double.PositiveInfinity : xData;
            yData = yData < 0 ? double.PositiveInfinity : yData;
            zData = zData < 0 ? double.PositiveInfinity : zData;
            xxData = xxData < 0 ? double.PositiveInfinity : xxData;
            yyData = yyData < 0 ? double.PositiveInfinity : yyData;
            zzData = zzData < 0 ? double.PositiveInfinity : zzData;
            wData = wData < 0 ? double.PositiveInfinity : wData;

            //Create the Release object, either initialize a new, or overwrite the existing one.
            Release consrel;
            // if the object exists, overwrite its fields:
            if (modifyIndex < ownedCSObjects.Count)
            {
                // If an owned object's OwnerGuid differs from this instance's GUID, the solve
                // stops with an exception instead of overwriting an object that belongs elsewhere.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                // modifyIndex advances only after the ownership check passes, so the next solve
                // iteration looks at the following owned object.
                consrel = ownedCSObjects[modifyIndex++] as Release;

                consrel.Name = relName;

                consrel.X = xData;
                consrel.Y = yData;
                consrel.Z = zData;
                consrel.XX = xxData;
                consrel.YY = yyData;
                consrel.ZZ = zzData;
                consrel.W = wData;
            }
            // otherwise create a new one:
            else consrel = new Release(relName, xData, yData, zData, xxData, yyData, zzData, wData);

            // The release, whether reused or new, is wrapped in a ReleaseType so it can travel
            // through the CSReleaseParam output.
            ReleaseType rType = new ReleaseType(consrel);
            return rType;
        }
    }
}
