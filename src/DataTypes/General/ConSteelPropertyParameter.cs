/*
 * Pairs a reflected property with a Grasshopper parameter; both are set once at construction and
 * never changed.
 */
using System.Reflection;

namespace TeldaVel.DataTypes.General
{
    public class ConSteelPropertyParameter
    {
        public Grasshopper.Kernel.IGH_Param Parameter { get; }

        public PropertyInfo Property { get; }

        public ConSteelPropertyParameter(PropertyInfo propertyInfo, Grasshopper.Kernel.IGH_Param param)
        {
            Parameter = param;
            Property = propertyInfo;
        }
    }
}
