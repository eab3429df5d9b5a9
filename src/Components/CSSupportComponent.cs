/*
 * Creates or updates a ConSteel support type from a name, a geometric support type and seven
 * stiffness inputs. Negative stiffnesses become positive infinity before use, while zero and
 * positive values pass unchanged. When the component already owns a support at modifyIndex, that
 * object is changed in place instead of a new one being made.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;

namespace TeldaVel.Components

{
    public class CSSupportComponent : CSObjectCreatorComponent<ConSteel.ModelObjects.Structural.Support>
    {
        public CSSupportComponent()
          : base("Support model", "CSSupport",
              "Creates a support type in ConSteel model",
              "Pangolin", "Structural")
        {
        }

        public override Guid ComponentGuid => new Guid("ea1e37e9-d5e6-4347-8664-d17e38e56651");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SupportComponent;
        /// <summary>
        /// Holds the input index of the SupportType input, which is 1 because only Name is
        /// registered before it.
        /// </summary>
        private int supportTypeParamIndex;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Counts the inputs registered so far; it is bumped by hand after Name and passed by
            // ref to AddEnumParam.
            int paramCount = default;

            pManager.AddTextParameter("Name", "N", "Name of the support type",
                GH_ParamAccess.item, "Custom support");
            ++paramCount;

            supportTypeParamIndex = paramCount;
            AddEnumParam(pManager, ref paramCount, "SupportType", "ST", "Geometric Type of the support, eg.: point (0), edge (1) or surface (2).", GH_ParamAccess.item, ConSteel.Constants.eSupportType.PointOrNodal);

            // Every stiffness input defaults to -1, so an untouched direction is fixed.
            pManager.AddNumberParameter("X [kN/mm]", "X",
                    "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Y [kN/mm]", "Y",
                    "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Z [kN/mm]", "Z",
                    "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("XX [kNm/rad]", "XX",
                    "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("YY [kNm/rad]", "YY",
                    "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("ZZ [kNm/rad]", "ZZ",
                    "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("W [kNm2/(rad/m)", "W",
                    "Stiffnes W (warping), measured in kNm2/(rad/m). A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.",
                    GH_ParamAccess.item, -1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Parameters.CSSupportParam(), "CSSupport", "S",
                "The created ConSteel support type.",
                Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<ConSteel.ModelObjects.Structural.Support> SolveInstanceDerived(IGH_DataAccess DA)
        {
            // Input index advanced on each read; GetEnumParam takes it by ref, and the seven
            // stiffnesses follow in X, Y, Z, XX, YY, ZZ, W order, with any missing value returning
            // null.
            int iRunTime = default;
            string name = null;
            ConSteel.Constants.eSupportType supportType = default;
            double X = 0, Y = 0, Z = 0, XX = 0, YY = 0, ZZ = 0, W = 0;

            if (!DA.GetData(iRunTime++, ref name)) return null;
            if (!this.GetEnumParam<ConSteel.Constants.eSupportType>(ref iRunTime, out supportType, DA, "SupportType, ST")) return null;
            if (!DA.GetData(iRunTime++, ref X)) return null;
            if (!DA.GetData(iRunTime++, ref Y)) return null;
            if (!DA.GetData(iRunTime++, ref Z)) return null;
            if (!DA.GetData(iRunTime++, ref XX)) return null;
            if (!DA.GetData(iRunTime++, ref YY)) return null;
            if (!DA.GetData(iRunTime++, ref ZZ)) return null;
            if (!DA.GetData(iRunTime++, ref W)) return null;

            // Any negative value, even -0.001, becomes positive infinity, e.g. -1 gives infinity,
            // 0 stays 0 and 5 stays 5.
            X = X < 0 ? double.PositiveInfinity : X;
            Y = Y < 0 ? double.PositiveInfinity : Y;
            Z = Z < 0 ? double.PositiveInfinity : Z;
            XX = XX < 0 ? double.PositiveInfinity : XX;
            YY = YY < 0 ? double.PositiveInfinity : YY;
            ZZ = ZZ < 0 ? double.PositiveInfinity : ZZ;
            W = W < 0 ? double.PositiveInfinity : W;

            ConSteel.ModelObjects.Structural.Support support;
            // A reused support must belong to this component instance; every field is then
            // overwritten and modifyIndex moves on to the next owned object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                support = (ConSteel.ModelObjects.Structural.Support)ownedCSObjects[modifyIndex++];
                support.Name = name;
                support.SupportType = supportType;
                support.X = X;
                support.Y = Y;
                support.Z = Z;
                support.XX = XX;
                support.YY = YY;
                support.ZZ = ZZ;
                support.W = W;
            }
            else
                support = new ConSteel.ModelObjects.Structural.Support(name, supportType, X, Y, Z, XX, YY, ZZ, W);
            // Wraps the new or updated support in the output goo type.
            return new DataTypes.SupportType(support);
        }
    }
}
