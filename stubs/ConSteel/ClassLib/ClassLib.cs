// Stand-in for ConSteelClassLib (object type list, error interface, serialization attributes), written from TeldaVel's callers.
using System;

namespace ConSteelClassLib.Serialization.Desc
{
    public enum ObjectType
    {
        OBJL_ALL, OBJL_LINE, OBJL_ARC, OBJL_POLYGON, OBJL_STEEL, OBJL_COATED_STEEL, OBJL_SECTION, OBJL_RELEASE, OBJL_STRUCTURAL_GROUP,
        OBJL_BEAM, OBJL_PLATE, OBJL_LINK, OBJL_RIGID_BODY, OBJL_DIAPHRAGM, OBJL_SUPPORT_MODEL, OBJL_SUPPORT_POINT, OBJL_SUPPORT_EDGE,
        OBJL_SUPPORT_PLATE, OBJL_LOAD_GROUP, OBJL_LOAD_CASE, OBJL_LOAD_COMBINATION, OBJL_NODE_LOAD, OBJL_LINE_LOAD, OBJL_SURFACE_LOAD,
        OBJL_LTS, OBJL_MASS_GROUP, OBJL_MASS_CASE, OBJL_MASS_COMBINATION, OBJL_MASS_DIRECTION
    }
}

namespace ConSteelClassLib.Serialization.Errors
{
    public interface IError { }
}

namespace ConSteelClassLib.Serialization.SerializationAtrributes
{
    // Marks a class that is not to be serialized.
    [AttributeUsage(AttributeTargets.Class)]
    public class DontSerializeAttribute : Attribute { }
}

// Namespaces that TeldaVel only imports.
namespace ConSteelClassLib.Serialization.Import { }
namespace ConSteelClassLib.Serialization.Partials { }
namespace ConSteelClassLib.Util.Other { }
