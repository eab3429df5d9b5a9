/*
 * A base class for load display objects. Each instance keeps the scale factor it was created with,
 * while all of them share one static ScalingFactor.
 */
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using Grasshopper.Kernel.Types;

namespace TeldaVel.DataTypes
{
    public abstract class LoadDisplayProxy
    {
        public double GlobalScalingFactorUsed { get; }

        public LoadDisplayProxy(double globalScalingFactorUsed)
        {
            GlobalScalingFactorUsed = globalScalingFactorUsed;
        }

        private static double _scalingFactor = 1;

        public static double ScalingFactor
        {
            get => _scalingFactor;
            // A zero is ignored and the previous value is kept, so 2 stays 2. Negative values are
            // accepted.
            set
            {
                if (value != 0)
                {
                    _scalingFactor = value;
                }
            }
        }
    }
}
