/*
 * Climbs from a document to the outermost one by following each owner's document until none is
 * left; a null document returns null.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace TeldaVel.Util
{
    public static class GH_DocumentEXT
    {
        public static GH_Document GetRootDocument(this GH_Document document)
        {
            GH_Document ret = document;
            GH_Document lastRef = null;
            while (ret != null)
            {
                lastRef = ret;
                ret = ret.Owner?.OwnerDocument();
            }

            return lastRef;
        }
    }
}
