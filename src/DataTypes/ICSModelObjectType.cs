/*
 * Exposes the ConSteel model object held by a TeldaVel data type.
 */
namespace TeldaVel.DataTypes
{
    public interface ICSModelObjectType
    {
        ConSteel.ModelObjects.ICSModelObject CSModelObjectValue { get; }
    }
}
