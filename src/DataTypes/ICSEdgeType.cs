/*
 * Previewable wrapper around an edge, with a generic cast to other target types.
 */
using ConSteel.ModelObjects.Geometry;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;

namespace TeldaVel.DataTypes
{
    public interface ICSEdgeType : IGH_PreviewData
    {
        IEdge Value { get; }
        bool CastTo<T>(ref T target);
    }
}
