/*
 * Wraps a load combination so Grasshopper parameters can carry it. Duplicate puts the source's
 * Value into a new wrapper, and casting adds nothing beyond what the base type offers.
 */
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.DataTypes
{
	public class CSLoadCombinationType : BaseCSType<LoadCombination>
	{
		public CSLoadCombinationType()
		{
			Value = null;
		}

		public CSLoadCombinationType(LoadCombination value)
		{
			Value = value;
		}

		public CSLoadCombinationType(CSLoadCombinationType source)
		{
			Value = source.Value;
		}

		public override IGH_Goo Duplicate()
		{
			return new CSLoadCombinationType(this);
		}

		protected override bool CastToDerived<Q>(ref Q target)
		{
			return false;
		}

		public override string TypeName => "CSLoadCombination";

		public override string TypeDescription => "ConSteel Load Combination";
	}
}
