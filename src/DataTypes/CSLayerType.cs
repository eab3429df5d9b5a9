/*
 * Wraps a model layer as a Grasshopper value and describes which of its properties can be exposed
 * as Grasshopper parameters. Parameters pairs each reflected Layer property with a ready-made
 * item-access parameter. The type itself casts only back to the raw Layer.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TeldaVel.DataTypes
{
    public class CSLayerType : BaseCSType<Layer>
    {

        /// <summary>
        /// Builds a fresh list on each call with four entries in a fixed order: Name as a string
        /// parameter, then Visible, Locked and UseTypeStyle as boolean parameters. Each entry
        /// couples the PropertyInfo found by reflection with a parameter labelled from the layer
        /// resources, so every property travels with the parameter that represents it.
        /// </summary>
        public static IReadOnlyList<General.ConSteelPropertyParameter> Parameters()
        {
            var list = new List<General.ConSteelPropertyParameter>();
            // nameof ties the looked-up name to the Layer member at compile time, so renaming that
            // property keeps this reflection lookup in step.
            list.Add(new General.ConSteelPropertyParameter(typeof(Layer).GetProperty(nameof(Layer.Name)),
                   new Grasshopper.Kernel.Parameters.Param_String
                   {
                       Name = Resources.Strings.General.Layer.Name_Name,
                       NickName = Resources.Strings.General.Layer.Name_NickName,
                       Description = Resources.Strings.General.Layer.Name_Description,
                       Access = Grasshopper.Kernel.GH_ParamAccess.item
                   }));

            list.Add(new General.ConSteelPropertyParameter(typeof(Layer).GetProperty(nameof(Layer.Visible)),
                  new Grasshopper.Kernel.Parameters.Param_Boolean
                  {
                      Name = Resources.Strings.General.Layer.V_Name,
                      NickName = Resources.Strings.General.Layer.V_Nickname,
                      Description = Resources.Strings.General.Layer.V_Description,
                      Access = Grasshopper.Kernel.GH_ParamAccess.item
                  }));

            list.Add(new General.ConSteelPropertyParameter(typeof(Layer).GetProperty(nameof(Layer.Locked)),
                 new Grasshopper.Kernel.Parameters.Param_Boolean
                 {
                     Name = Resources.Strings.General.Layer.L_Name,
                     NickName = Resources.Strings.General.Layer.L_NickName,
                     Description = Resources.Strings.General.Layer.L_Description,
                     Access = Grasshopper.Kernel.GH_ParamAccess.item
                 }));
            list.Add(new General.ConSteelPropertyParameter(typeof(Layer).GetProperty(nameof(Layer.UseTypeStyle)),
                 new Grasshopper.Kernel.Parameters.Param_Boolean
                 {
                     Name = Resources.Strings.General.Layer.U_Name,
                     NickName = Resources.Strings.General.Layer.U_NickName,
                     Description = Resources.Strings.General.Layer.U_Description,
                     Access = Grasshopper.Kernel.GH_ParamAccess.item
                 }));

            return list;
        }

        #region Constructors

        public CSLayerType()
        {
            Value = null;
        }

        public CSLayerType(Layer layer)
        {
            Value = layer;
        }

        /// <summary>
        /// Duplicate relies on this constructor to give the copy the same Value as the source.
        /// </summary>
        public CSLayerType(CSLayerType source)
        {
            Value = source.Value;
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new CSLayerType(this);
        }
        /// <summary>
        /// Only a Layer target is supported, and the stored Layer is returned through an object
        /// cast. Every other target type reports false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Layer))
            {
                target = (Q)(object)Value;
                return true;
            }
            return false;
        }
        #endregion

        public override string TypeName
        {
            get
            {
                return Resources.Strings.General.Layer.Layer_Nick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.General.Layer.Layer_Name;
            }
        }
    }
}
