/*
 * Wraps a ConSteel steel material, held through ISteel, as Grasshopper data so it can pass between
 * components and be cast back to the material interface. Parameters() lists the material
 * properties a component exposes, each read from the concrete Steel class by reflection and paired
 * with a Grasshopper parameter. The constructors and Duplicate only set or share the wrapped
 * reference, and CastToDerived is the single way back to the raw ISteel.
 */
using System.Collections.Generic;
using System.Reflection;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using TeldaVel.DataTypes.General;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using PolygonTyle = ConSteel.ModelObjects.Geometry.Polygon;
using Steel = ConSteel.ModelObjects.Material.Steel;

namespace TeldaVel.DataTypes {
    public class SteelType : BaseCSType<ISteel> {
        /// <summary>
        /// Builds a new list on each call with one entry per material property: the name as text
        /// and the rest as numbers. All entries use item access because a material holds one value
        /// of each. Property lookups go through the concrete Steel class, while Value is typed as
        /// ISteel.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters() {
            var ret = new List<ConSteelPropertyParameter>();
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Name)), new Param_String { Name = Resources.Strings.Struct.Steel.Name_Name, NickName = Resources.Strings.Struct.Steel.Name_NickName, Description = Resources.Strings.Struct.Steel.Name_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Density)), new Param_Number { Name = Resources.Strings.Struct.Steel.Density_Name, NickName = Resources.Strings.Struct.Steel.Density_NickName, Description = Resources.Strings.Struct.Steel.Density_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Elasticity)), new Param_Number { Name = Resources.Strings.Struct.Steel.Elasticity_Name, NickName = Resources.Strings.Struct.Steel.Elasticity_NickName, Description = Resources.Strings.Struct.Steel.Elasticity_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Poisson)), new Param_Number { Name = Resources.Strings.Struct.Steel.Poisson_Name, NickName = Resources.Strings.Struct.Steel.Poisson_NickName, Description = Resources.Strings.Struct.Steel.Poisson_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Thermal)), new Param_Number { Name = Resources.Strings.Struct.Steel.Thermal_Name, NickName = Resources.Strings.Struct.Steel.Thermal_NickName, Description = Resources.Strings.Struct.Steel.Thermal_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.ThermalFire)), new Param_Number { Name = Resources.Strings.Struct.Steel.ThermalFire_Name, NickName = Resources.Strings.Struct.Steel.ThermalFire_NickName, Description = Resources.Strings.Struct.Steel.ThermalFire_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Fy1)), new Param_Number { Name = Resources.Strings.Struct.Steel.Fy1_Name, NickName = Resources.Strings.Struct.Steel.Fy1_NickName, Description = Resources.Strings.Struct.Steel.Fy1_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Fy2)), new Param_Number { Name = Resources.Strings.Struct.Steel.Fy2_Name, NickName = Resources.Strings.Struct.Steel.Fy2_NickName, Description = Resources.Strings.Struct.Steel.Fy2_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Fu1)), new Param_Number { Name = Resources.Strings.Struct.Steel.Fu1_Name, NickName = Resources.Strings.Struct.Steel.Fu1_NickName, Description = Resources.Strings.Struct.Steel.Fu1_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.Fu2)), new Param_Number { Name = Resources.Strings.Struct.Steel.Fu2_Name, NickName = Resources.Strings.Struct.Steel.Fu2_NickName, Description = Resources.Strings.Struct.Steel.Fu2_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.ThicknessY)), new Param_Number { Name = Resources.Strings.Struct.Steel.ThicknessY_Name, NickName = Resources.Strings.Struct.Steel.ThicknessY_NickName, Description = Resources.Strings.Struct.Steel.ThicknessY_Description, Access = GH_ParamAccess.item }));
            ret.Add(new(typeof(Steel).GetProperty(nameof(Steel.ThicknessU)), new Param_Number { Name = Resources.Strings.Struct.Steel.ThicknessU_Name, NickName = Resources.Strings.Struct.Steel.ThicknessU_NickName, Description = Resources.Strings.Struct.Steel.ThicknessU_Description, Access = GH_ParamAccess.item }));
            return ret;
        }

        /// <summary>
        /// Leaves Value null; CastToDerived still succeeds for ISteel and yields null.
        /// </summary>
        public SteelType() {
            Value = null;
        }

        public SteelType(ISteel CSSteel) {
            Value = CSSteel;
        }

        /// <summary>
        /// Shares source's Value and makes no copy of the material, so Duplicate returns a second
        /// wrapper over the same Value.
        /// </summary>
        public SteelType(SteelType source) {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate() {
            return new SteelType(this);
        }

        /// <summary>
        /// Matches only the exact ISteel type, so asking for Steel or any other type returns false
        /// even when Value is a Steel.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) {
            if (typeof(Q) == typeof(ISteel)) {
                // The cast goes through object because Q is a generic parameter and the compiler
                // cannot convert ISteel to it directly.
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both labels come from localized resources, with the nickname string serving as the type
        /// name.
        /// </summary>
        public override string TypeName => Resources.Strings.Struct.Steel.SteelNick;

        public override string TypeDescription => Resources.Strings.Struct.Steel.SteelName;
    }
}
