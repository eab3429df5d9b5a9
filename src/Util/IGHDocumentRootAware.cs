/*
 * Exposes a Grasshopper document through a single read-only property.
 */
using Grasshopper.Kernel;

namespace TeldaVel.Util
{
    public interface IGHDocumentRootAware
    {
        GH_Document GH_DocumentRoot { get; }
    }
}
