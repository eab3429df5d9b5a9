/*
 * Exposes the model object held by a data type through one read-only property.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using ConSteelClassLib.Serialization.SerializationAtrributes;

namespace TeldaVel.DataTypes.General
{
    public interface ICSModelObjectType
    {
        IModelObject CSModelObjectValue { get; }
        
    }
}
