/*
 * Wraps a load group so Grasshopper parameters can carry it. Duplicate wraps the source's Value in
 * a new wrapper, and CastToDerived offers no conversions beyond those of the base type.
 */
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;

namespace TeldaVel.DataTypes
{
	public class CSLoadGroupType : BaseCSType<LoadGroup>
	{
		public CSLoadGroupType()
		{
			Value = null;
		}

		public CSLoadGroupType(LoadGroup value)
		{
			Value = value;
		}

		public CSLoadGroupType(CSLoadGroupType source)
		{
			Value = source.Value;
		}

		public override IGH_Goo Duplicate()
		{
			return new CSLoadGroupType(this);
		}

		protected override bool CastToDerived<Q>(ref Q target)
		{
			return false;
		}

		public override string TypeName => "CSLoadGroup";

		public override string TypeDescription => "ConSteel Load Group";
	}
}
