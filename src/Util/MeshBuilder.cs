/*
 * Stitches two rings of vertex indices into a closed band of quad faces.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace TeldaVel.Util
{
    public static class MeshBuilder
    {
        public static void AddWalls(IList<int> start, IList<int> end, Mesh mesh)
        {
            for (int i = 0; i < start.Count; i++)
            {
                // The modulo wraps the last face back to the first index: with four indices, i = 3
                // gives start[3], end[3], end[0], start[0]; end needs at least start.Count
                // entries.
                mesh.Faces.AddFace(start[i], end[i], end[(i + 1) % start.Count], start[(i + 1) % start.Count]);
            }
        }
    }
}
