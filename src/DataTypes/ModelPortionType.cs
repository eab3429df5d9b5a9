/*
 * Wraps a ConSteel ModelPortion as Grasshopper data and pairs each of its properties with a
 * Grasshopper parameter, so components can build or expose portions. Parameters() uses reflection
 * to map the Name, Visible, Items and CornerType properties to string, boolean, model-object list
 * and enum inputs with localized labels. The constructors and Duplicate share the wrapped value,
 * and casting yields only the plain ModelPortion.
 */
using ConSteel.ModelObjects.General.Portions;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TeldaVel.DataTypes
{
    public class ModelPortionType : BaseCSType<ModelPortion>
    {
        /// <summary>
        /// Public and rebuilt on each call. Items is the only entry with list access, so it carries
        /// many model objects while the other entries take a single value.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();

            parameters.Add(new ConSteelPropertyParameter(
                typeof(ModelPortion).GetProperty(nameof(ModelPortion.Name)),
                new Grasshopper.Kernel.Parameters.Param_String()
                {
                    Name = Resources.Strings.General.ModelPortion.Name_Name,
                    NickName = Resources.Strings.General.ModelPortion.Name_NickName,
                    Description = Resources.Strings.General.ModelPortion.Name_Description,
                    Access = GH_ParamAccess.item,
                }));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ModelPortion).GetProperty(nameof(ModelPortion.Visible)),
                new Grasshopper.Kernel.Parameters.Param_Boolean()
                {
                    Name = Resources.Strings.General.ModelPortion.Visible_Name,
                    NickName = Resources.Strings.General.ModelPortion.Visible_NickName,
                    Description = Resources.Strings.General.ModelPortion.Visible_Description,
                    Access = GH_ParamAccess.item,
                }));
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ModelPortion).GetProperty(nameof(ModelPortion.Items)),
                new CSModelObjectParam()
                {
                    Name = Resources.Strings.General.ModelPortion.Items_Name,
                    NickName = Resources.Strings.General.ModelPortion.Items_NickName,
                    Description = Resources.Strings.General.ModelPortion.Items_Description,
                    Access = GH_ParamAccess.list,
                }));
            // The enum parameter receives default(FrameCornerType), the zero value of the enum.
            parameters.Add(new ConSteelPropertyParameter(
                typeof(ModelPortion).GetProperty(nameof(ModelPortion.CornerType)),
                new EnumParam<FrameCornerType>(default(FrameCornerType))
                {
                    Name = Resources.Strings.General.ModelPortion.CornerType_Name,
                    NickName = Resources.Strings.General.ModelPortion.CornerType_NickName,
                    Description = Resources.Strings.General.ModelPortion.CornerType_Description,
                    Access = GH_ParamAccess.item,
                }));

            return parameters;
        }

        /// <summary>
        /// Creates an empty wrapper whose Value stays null until one is assigned.
        /// </summary>
        public ModelPortionType()
        {
            Value = null;
        }
        public ModelPortionType(ModelPortion ModelPortion)
        {
            Value = ModelPortion;
        }
        public ModelPortionType(ModelPortionType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// The copy shares this wrapper's Value rather than copying the portion itself.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new ModelPortionType(this);
        }
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Matches only when Q is exactly ModelPortion; a base class or interface of it does
            // not match here. The wrapped Value is handed back unchanged, so an empty wrapper
            // yields null with a true result.
            if (typeof(Q) == typeof(ModelPortion))
            {
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// TypeName reads the nickname resource, while TypeDescription reads the full name
        /// resource.
        /// </summary>
        public override string TypeName => Resources.Strings.General.ModelPortion.ModelPortion_Nick;
        public override string TypeDescription => Resources.Strings.General.ModelPortion.ModelPortion_Name;
    }
}
