/*
 * Extends the owner contract with a lock flag, an instance id and calls that send, report, fill,
 * register and clear the model objects an implementer owns, including filling them from a whole
 * model.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using System;
using System.Collections.Generic;

namespace TeldaVel.Util
{
    public interface IO_ModelObjectCreator : IO_ModelObjectOwner
    {
        bool Locked { get; set; }
        Guid InstanceGuid { get; }

        void SendActualCSObjects(List<IModelObject> ghDocCSObjects);
        void ReportDeletableObjects(List<IModelObject> ghDocDeletableCSObjects);
        void FillOwnedObjects(ConSteelModel model);
        void TryRegisterOwnedObject(IModelObject obj);
        void ClearOwnedObjects();
    }
}
