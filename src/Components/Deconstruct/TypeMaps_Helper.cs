/*
 * Converts values read from model objects into Grasshopper goo for single or list outputs, using
 * lookup tables keyed by exact runtime type. It also finds a model object type that matches a
 * Grasshopper parameter. Lists are unpacked with the enumerable helpers, and each element goes
 * through the single-value path, so unmapped elements become null entries.
 */
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TeldaVel.Components.Deconstruct
{
    public static class TypeMaps_Helper
    {
        public static IGH_Goo GetSingleParamObjectFromAPIObject(object @object)
        {
            // Checked first because enums are value types and would otherwise go to the value-type
            // table; the argument must not be null, since GetType would throw.
            if (@object is Enum)
                return new GH_String(@object.ToString());

            if (@object.GetType().IsValueType || @object.GetType() == typeof(string))
                return GetSingleParamObjectFromValueTypeObject(@object);

            if (@object is ConSteel.ModelObjects.General.ModelObject baseModelObject)
                return CreateNewGHObjectFromModelObject(baseModelObject);

            return null;
        }

        public static IReadOnlyList<IGH_Goo> GetListParamObjectFromAPIObject(object @object)
        {
            if (IsIEnumerable(@object))
            {
                Type storedType = StoredType(@object);

                // Only the runtime type's own generic arguments count: an int[] or a dictionary
                // yields no stored type, and the method returns null.
                if (storedType != null &&
                    (typeof(ConSteel.ModelObjects.IModelObject).IsAssignableFrom(storedType) ||
                    typeof(string) == storedType ||
                    storedType.IsValueType))
                {
                    List<IGH_Goo> result = new List<IGH_Goo>();
                    foreach (var item in ConvertObjectToObjectList(@object))
                    {
                        result.Add(GetSingleParamObjectFromAPIObject(item));
                    }
                    return result;
                }
                
                // A surface list already holds goo and is returned as it is; it reaches this point
                // because GH_Surface passes none of the element-type tests above.
                if (@object is List<GH_Surface> gH_Surfaces)
                    return gH_Surfaces;
            }

            return null;
        }

        public static IGH_Goo CreateNewGHObjectFromModelObject(ConSteel.ModelObjects.General.ModelObject baseModelObject)
        {
            // The lookup uses the exact runtime type, so a subclass without its own entry gives
            // null.
            if(TypeMaps.ModelObject2IGHGoos.TryGetValue(baseModelObject.GetType(), out var constructor))
                return constructor(baseModelObject);
            else
                return null;
        }

        public static IGH_Goo GetSingleParamObjectFromValueTypeObject(object @object)
        {
            if (TypeMaps.ValueTypeObject2IGHGoos.TryGetValue(@object.GetType(), out var constructor))
                return constructor(@object);
            else
                return null;
        }

        /// <summary>
        /// Strings are excluded even though they enumerate their characters.
        /// </summary>
        public static bool IsIEnumerable(object @object) =>
            @object.GetType().GetInterfaces().ToList().Contains(typeof(IEnumerable)) &&
            @object.GetType() != typeof(string);

        public static Type StoredType(object iEnumarbleAsObject)
        {
            if (IsIEnumerable(iEnumarbleAsObject))
            {
                var genericArguments = iEnumarbleAsObject.GetType().GetGenericArguments();
                return genericArguments.Count() != 1 ? null : genericArguments.First();
            }
            return null;
        }

        public static IReadOnlyList<object> ConvertObjectToObjectList(object @object)
        {
            if(IsIEnumerable(@object))
            {
                List<object> result = new List<object>();
                foreach (var item in @object as IEnumerable)
                {
                    result.Add(item);
                }
                return result;
            }

            return null;
        }
    
        public static Type FindTypeByParameter(IGH_Param param)
        {
            // Candidates are the types whose registered parameter has the same data type as the
            // given parameter.
            var possibleTypes = TypeMaps.ModelObjectParameters
                .Where(pair => pair.Value.Type == param.Type)
                .Select(pair => pair.Key)
                .ToList();

            // With zero or several candidates, the first one whose registered name equals the
            // parameter's Name or NickName wins; if none matches, the result is null.
            if (possibleTypes.Count() != 1)
            {
                foreach (var type in possibleTypes)
                {
                    if(TypeMaps.ModelObjectParameters.TryGetValue(type, out var p))
                    {
                        if (p.Name == param.Name || p.Name == param.NickName)
                            return type;
                    }
                }

                return null;
            }

            return possibleTypes.FirstOrDefault();
        }
    }
}
