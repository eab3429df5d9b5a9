/*
 * Wraps a load case so Grasshopper parameters can carry it. Duplicate wraps the source's Value in
 * a new wrapper, and no conversions are added beyond those of the base type.
 */
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.DataTypes
{
	public class CSLoadCaseType : BaseCSType<LoadCase>
	{
		public CSLoadCaseType()
		{
			Value = null;
		}

		public CSLoadCaseType(LoadCase value)
		{
			Value = value;
		}

		public CSLoadCaseType(CSLoadCaseType source)
		{
			Value = source.Value;
		}

		public override IGH_Goo Duplicate()
		{
			return new CSLoadCaseType(this);
		}

		protected override bool CastToDerived<Q>(ref Q target)
		{
			return false;
		}

		public override string TypeName => "CSLoadCase";

		public override string TypeDescription => "ConSteel Load Case";
	}
}
