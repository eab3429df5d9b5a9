using ConSteel.Serialization;
using ConSteel.Resources;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel.Types;
using ConSteel.Algorithms.Structural;
using ConSteel.ModelObjects.Sections.Generators;
using ConSteel.Algorithms.Sections.SectionPropCalc;
using Rhino.Geometry;

namespace TeldaVel.DataTypes
{
	/// <summary>
	/// Grasshopper goo wrapper around an ISteel value.
	/// </summary>
	public class CSSteelType : BaseCSType<ISteel>
	{
		#region Constructors

		public CSSteelType()
		{
			Value = null;
		}
		public CSSteelType(ISteel CSSteel)
		{
			Value = CSSteel;
		}
		public CSSteelType(CSSteelType source)
		{
			// Copies the reference, so a duplicate and its source share one ISteel instance.
			Value = source.Value;
		}

		#endregion

		/// <summary>
		///     Creates a Duplicate of the instance as an IGH_Goo
		/// </summary>
		/// <returns> CSSteel wrapped as IGH_Goo</returns>
		public override IGH_Goo Duplicate()
		{
			return new CSSteelType(this);
		}

		/// <summary>
		///     Attempts to cast / convert underlying Value to type T
		/// </summary>
		/// <param name="target"> Target value (pointer)</param>
		/// <typeparam name="T"> Target casting style. </typeparam>
		/// <returns> Cast success, if any cast was possible.</returns>
		protected override bool CastToDerived<T>(ref T target)
		{
            // Only an exact ISteel target succeeds. A null Value still returns true, with target
            // set to null.
            if(typeof(T) == typeof(ISteel))
            {
                target = (T)(object)Value;
				return true;
            }
            return false;
		}

		public override string TypeName { get { return "CSSteel"; } }

		public override string TypeDescription { get { return "ConSteel Steel"; } }
	}
}
