/*
 * Creates or updates a Support from a name, a support-type enum and seven stiffness numbers.
 * Negative stiffness inputs become positive infinity, while zero and positive values pass through
 * unchanged, which matches the fix/free/semi-rigid rule given in the input descriptions. When an
 * owned object is available at modifyIndex, it is checked for ownership and updated in place;
 * otherwise a new Support is built.
 */
using System;
using System.Drawing;
using ConSteel.Constants;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using SupportStrings = TeldaVel.Resources.Strings.Struct.Support;

namespace TeldaVel.Components
{
	/// <summary>
	/// Component for creating new Support
	/// </summary>
	public class SupportComponent : CSObjectCreatorComponent<Support>
	{
		/// <summary>
		/// Set to 1 during registration, the slot of the SupportType input.
		/// </summary>
		private int supportTypeParamIndex;

		public SupportComponent() : base(SupportStrings.SupportComponent_Name, SupportStrings.SupportNick, SupportStrings.SupportComponent_Desc, "Pangolin", "04 | Structural")
		{
		}
		public override Guid ComponentGuid => new Guid("ea1e37e9-d5e6-4347-8664-d17e38e56651");

		protected override Bitmap Icon => Properties.Resources.SupportComponent;

		/// <summary>
		/// SolveInstanceDerived reads the inputs in this exact order: name, type, then X, Y, Z, XX,
		/// YY, ZZ and W. Every input has a default, so an unconnected component yields a point
		/// support named "Custom support" that is fixed in all seven directions, since -1 becomes
		/// infinity.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			var nextIndex = 0;
			pManager.AddTextParameter("Name", "N", "Name of the support type", GH_ParamAccess.item, "Custom support");
			nextIndex++;
			supportTypeParamIndex = nextIndex;
			AddEnumParam(pManager, nextIndex, "SupportType", "ST", "Geometric Type of the support, eg.: point (0), edge (1) or surface (2).", GH_ParamAccess.item, eSupportType.Point);
			nextIndex++;
			pManager.AddNumberParameter("X [kN/mm]", "X", "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("Y [kN/mm]", "Y", "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("Z [kN/mm]", "Z", "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("XX [kNm/rad]", "XX", "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("YY [kNm/rad]", "YY", "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("ZZ [kNm/rad]", "ZZ", "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("W [kNm2/(rad/m)", "W", "Stiffnes W (warping), measured in kNm2/(rad/m). A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			var param = new CSSupportParam();
			pManager.AddParameter(
				param,
				SupportStrings.SupportNick,
				"S",
				"The created ConSteel support type.",
				GH_ParamAccess.item
				);
		}

		protected override GH_Goo<Support> SolveInstanceDerived(IGH_DataAccess DA)
		{
			var nextInput = 0;

			string name = null;
			double x = 0.0;
			double y = 0.0;
			double z = 0.0;
			double xx = 0.0;
			double yy = 0.0;
			double zz = 0.0;
			double w = 0.0;
			eSupportType supportType = eSupportType.Point;

			// If any input cannot be read, the method returns null and no support is produced.
			if (!DA.GetData(nextInput++, ref name)) return null;
			if (!GetEnumParam(nextInput++, out supportType, DA, "SupportType, ST")) return null;
			if (!DA.GetData(nextInput++, ref x)) return null;
			if (!DA.GetData(nextInput++, ref y)) return null;
			if (!DA.GetData(nextInput++, ref z)) return null;
			if (!DA.GetData(nextInput++, ref xx)) return null;
			if (!DA.GetData(nextInput++, ref yy)) return null;
			if (!DA.GetData(nextInput++, ref zz)) return null;
			if (!DA.GetData(nextInput++, ref w)) return null;

			// A negative value means fixed. For example, X = -1 becomes PositiveInfinity, X = 0
			// stays 0 (free), and X = 5 stays 5 kN/mm (semi-rigid). NaN is not less than 0, so it
			// passes through unchanged.
			x = x < 0 ? double.PositiveInfinity : x;
			y = y < 0 ? double.PositiveInfinity : y;
			z = z < 0 ? double.PositiveInfinity : z;
			xx = xx < 0 ? double.PositiveInfinity : xx;
			yy = yy < 0 ? double.PositiveInfinity : yy;
			zz = zz < 0 ? double.PositiveInfinity : zz;
			w = w < 0 ? double.PositiveInfinity : w;

			Support support;

			// Update instance objects if any
			if (modifyIndex < ownedCSObjects.Count)
			{
				// Before reuse, the owned object must belong to this instance; a different
				// OwnerGuid throws instead of overwriting another component's object.
				var obj = ownedCSObjects[modifyIndex];
				if (obj.OwnerGuid != InstanceGuid)
					throw new Exception("Component instance-object owner object GUID mismatch!");

				// Overwrites every field of the reused support and advances modifyIndex, so the
				// next iteration takes the next owned object.
				support = (Support)ownedCSObjects[modifyIndex++];
				support.Name = name;
				support.SupportType = supportType;
				support.X = x;
				support.Y = y;
				support.Z = z;
				support.XX = xx;
				support.YY = yy;
				support.ZZ = zz;
				support.W = w;
			}
			else
			{
				support = new Support(name, supportType, x, y, z, xx, yy, zz, w);
			}

			// Wrapped in SupportType to match the CSSupportParam output.
			return new SupportType(support);
		}
	}
}
