/*
 * Reads the public Value property of any goo by reflection, or null when its runtime type has
 * none.
 */
namespace TeldaVel.DataTypes.General
{
    public static class IGH_Goo_Extensions
    {
        public static object GetValue(this Grasshopper.Kernel.Types.IGH_Goo @object)
        {
            return @object.GetType().GetProperty("Value")?.GetValue(@object);
        }
    }
}
