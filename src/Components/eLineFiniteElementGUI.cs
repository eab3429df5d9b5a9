/*
 * Three line finite element kinds, numbered from one rather than zero.
 */
namespace TeldaVel.Components
{
    public enum eLineFiniteElementGUI
    {
        Beam_column_warping = 1,
        Beam_column,
        Tension_bar,
    }
}
