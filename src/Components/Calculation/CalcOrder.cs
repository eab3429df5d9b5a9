/*
 * Two calculation orders, first and second, numbered from zero.
 */
namespace TeldaVel.Components.Calculation
{
    public enum CalcOrder
    {
        FirstOrder = 0,
        SecondOrder,
    }
}
