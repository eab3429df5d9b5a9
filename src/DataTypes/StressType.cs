using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.MathObjects;

namespace TeldaVel.DataTypes {
	/// <summary>
	/// Grasshopper wrapper for a Stress. IsValid always returns true, so every held value counts as
	/// valid.
	/// </summary>
	public class StressType : GH_Goo<Stress>
	{
		public override bool IsValid
		{
			get
			{
				// Grasshopper will call this function to determine the validity of this type.
				return true;
			}
		}

		public override string TypeName
		{
			get { return "Stress"; }
		}

		public override string TypeDescription
		{
			get { return "Unit of force acting over unit of area"; }
		}

		//// To support serialization, it is mandatory to have a parameterless constructor for
		//// every Goo class. This constructor should initialize the Goo class to contain a zero stress.
		public StressType()
		{
			// Starting at zero stress instead of null gives ToString a value to format on a
			// parameterless instance.
			Value = Stress.From_N_mm2(0);
		}

		public StressType(Stress stress)
		{
			Value = stress;
		}

		// When we duplicate this object, we do not want to create a value-copy, but merely
		// fill the new Duplicate object's properties with a reference to this instance's Value
		public StressType(StressType source)
		{
			Value = source.Value;
		}

		//// The System.object.Duplicate() function is potentially useful for Grasshopper.
		//// When an object is duplicated, it will be cast to an IGH_Goo interface, which is
		//// used by Grasshopper so that the programmer does not need to handle arbitrary types.
		//// Whenever Grasshopper deems it necessary to duplicate this object, 
		//// it will use this function, so it's of utmost importance to safeguard this function.
		public override IGH_Goo Duplicate()
		{
		    return new StressType(this);
		}


		//CastTo must be overridden to deal with any input Grasshopper wants you to convert 
		//to (in this case it is any subclass of the Goo type), 
		//and return the corresponding object.
		//CastTo is not called for the same type as this class (StressType). 
		//In this case Grasshopper will just call Duplicate on the object itself.

		public override bool CastTo<Q>(ref Q target)
		{
			// Only the exact Stress type is served. Any other target leaves target untouched and
			// returns false.
			if (typeof(Q) == typeof(Stress))
			{
				object ret = Value;
				target = (Q)ret;
				return true;
			}
			else
			{
			return false;

			}
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}
}
