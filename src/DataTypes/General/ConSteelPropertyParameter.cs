using System.Reflection;

namespace TeldaVel.DataTypes.General
{
    public class ConSteelPropertyParameter
    {
        public Grasshopper.Kernel.IGH_Param Parameter { get; }

        public PropertyInfo Property { get; }

        public ConSteelPropertyParameter(PropertyInfo property, Grasshopper.Kernel.IGH_Param parameter)
        {
            Parameter = parameter;
            Property = property;
        }
    }
}
