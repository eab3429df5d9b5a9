/*
 * Wraps a ConSteel Concrete material as Grasshopper goo so it can be passed between components,
 * and describes which Concrete properties map to which Grasshopper inputs. A private static
 * Parameters list pairs each reflected Concrete property with a configured Grasshopper parameter
 * whose labels come from the string resources. The constructors and Duplicate only move the Value
 * reference between wrappers. TypeName and TypeDescription supply the resource strings Grasshopper
 * shows for this data type.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using TeldaVel.Util;
using ConSteel.ModelObjects.Material;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Holds a Concrete in Value, which is null when built with the parameterless constructor or
    /// when null is passed to the Concrete constructor.
    /// </summary>
    public class ConcreteType : BaseCSType<Concrete>
    {
        /// <summary>
        /// Each read allocates a fresh list of 16 entries. Every entry pairs the PropertyInfo
        /// looked up on Concrete with a Grasshopper parameter set to item access and labelled from
        /// resources. The order of the Add calls fixes the entry order: name first, then the
        /// numeric material constants, the model type, the strain values and the exponent last.
        /// Because the property names are taken with nameof, renaming a Concrete property breaks
        /// compilation here rather than producing a null PropertyInfo at run time.
        /// </summary>
        private static IReadOnlyList<General.ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<General.ConSteelPropertyParameter> parameters = new List<General.ConSteelPropertyParameter>();
                // Name is the only text input; every other entry except ModelType is a
                // Param_Number.
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Name)),
                    new Grasshopper.Kernel.Parameters.Param_String()
                    {
                        Name = Resources.Strings.Struct.Concrete.Name_Name,
                        NickName = Resources.Strings.Struct.Concrete.Name_NickName,
                        Description = Resources.Strings.Struct.Concrete.Name_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Density)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Density_Name,
                        NickName = Resources.Strings.Struct.Concrete.Density_NickName,
                        Description = Resources.Strings.Struct.Concrete.Density_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Elasticity)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Elasticity_Name,
                        NickName = Resources.Strings.Struct.Concrete.Elasticity_NickName,
                        Description = Resources.Strings.Struct.Concrete.Elasticity_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Poisson)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Poisson_Name,
                        NickName = Resources.Strings.Struct.Concrete.Poisson_NickName,
                        Description = Resources.Strings.Struct.Concrete.Poisson_Description,
                        Access = GH_ParamAccess.item
                    }));
                // The Concrete property is Thermal while its labels use the ThermalExp resource
                // keys, so a resource search by property name will not find them.
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Thermal)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.ThermalExp_Name,
                        NickName = Resources.Strings.Struct.Concrete.ThermalExp_NickName,
                        Description = Resources.Strings.Struct.Concrete.ThermalExp_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Fck)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Fck_Name,
                        NickName = Resources.Strings.Struct.Concrete.Fck_NickName,
                        Description = Resources.Strings.Struct.Concrete.Fck_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Fctk)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Fctk_Name,
                        NickName = Resources.Strings.Struct.Concrete.Fctk_NickName,
                        Description = Resources.Strings.Struct.Concrete.Fctk_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.FinalCreep)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.FinalCreep_Name,
                        NickName = Resources.Strings.Struct.Concrete.FinalCreep_NickName,
                        Description = Resources.Strings.Struct.Concrete.FinalCreep_Description,
                        Access = GH_ParamAccess.item
                    }));
                // ModelType uses the enum parameter typed to ConcreteMaterialModelType, seeded
                // with default(ConcreteMaterialModelType), which is the member whose underlying
                // value is 0.
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.ModelType)),
                    new TeldaVel.Parameters.EnumParameters.EnumParam<ConcreteMaterialModelType>(default(ConcreteMaterialModelType))
                    {
                        Name = Resources.Strings.Struct.Concrete.ModelType_Name,
                        NickName = Resources.Strings.Struct.Concrete.ModelType_NickName,
                        Description = Resources.Strings.Struct.Concrete.ModelType_Description,
                        Access = GH_ParamAccess.item
                    }));
                // The strain entries come as three pairs, EpsC1 with EpsCu1, EpsC2 with EpsCu2 and
                // EpsC3 with EpsCu3, added in that order.
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsC1)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsC1_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsC1_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsC1_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsCu1)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsCu1_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsCu1_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsCu1_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsC2)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsC2_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsC2_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsC2_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsCu2)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsCu2_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsCu2_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsCu2_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsC3)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsC3_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsC3_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsC3_Description,
                        Access = GH_ParamAccess.item
                    }));
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.EpsCu3)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.EpsCu3_Name,
                        NickName = Resources.Strings.Struct.Concrete.EpsCu3_NickName,
                        Description = Resources.Strings.Struct.Concrete.EpsCu3_Description,
                        Access = GH_ParamAccess.item
                    }));
                // Exponent is the last of the 16 entries.
                parameters.Add(new General.ConSteelPropertyParameter(typeof(Concrete).GetProperty(nameof(Concrete.Exponent)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Struct.Concrete.Exponent_Name,
                        NickName = Resources.Strings.Struct.Concrete.Exponent_NickName,
                        Description = Resources.Strings.Struct.Concrete.Exponent_Description,
                        Access = GH_ParamAccess.item
                    }));

                // Exposed as IReadOnlyList, but the object is a plain List built for this read
                // only, so no caller shares it with another.
                return parameters;
            }

        }

        /// <summary>
        /// Leaves Value null, so any code reading Value must cope with an empty wrapper.
        /// </summary>
        public ConcreteType() : base()
        {
            this.Value = null;
        }
        /// <summary>
        /// Stores the given Concrete as is; passing null gives the same empty state as the
        /// parameterless constructor.
        /// </summary>
        public ConcreteType(Concrete CSConcrete) : base()
        {
            this.Value = CSConcrete;
        }

        /// <summary>
        /// Copies only the reference held in source.Value, so both wrappers refer to the same
        /// Concrete and a change to its properties shows through both. A null source throws a
        /// NullReferenceException.
        /// </summary>
        public ConcreteType(ConcreteType source) : base()
        {
            this.Value = source.Value;
        }

        /// <summary>
        /// The duplicate is a new wrapper built with the copy constructor, so it shares the same
        /// Concrete rather than holding a separate copy.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new ConcreteType(this);
        }

        /// <summary>
        /// TypeName returns the short ConcreteNick string, while TypeDescription below returns the
        /// longer ConcreteName string.
        /// </summary>
        public override string TypeName => Resources.Strings.Struct.Concrete.ConcreteNick;

        public override string TypeDescription => Resources.Strings.Struct.Concrete.ConcreteName;
    }
}
