/*
 * Previewable wrapper around a structural object, with a generic cast to other target types.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using Grasshopper.Kernel;

namespace TeldaVel.DataTypes
{
    public interface IStructuralObjectType : IGH_PreviewData
    {
        IStructuralObject Value { get; }
        bool CastTo<T>(ref T target);
    }
}
