/*
 * Exposes the model objects an implementer owns as a read-only enumerable.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using System.Collections.Generic;

namespace TeldaVel.Util
{
    public interface IO_ModelObjectOwner
    {
        IEnumerable<IModelObject> OwnedCSObjects { get; }
    }
}
