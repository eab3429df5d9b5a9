/*
 * Grasshopper goo wrapper around a SecDraft_EdgeStiffener, plus a static factory describing which
 * of its properties are exposed as Grasshopper inputs. Parameters looks up each property by name
 * through reflection. It pairs each one with a newly built item-access parameter labelled from the
 * edge stiffener resource strings. The wrapper itself only stores the value, duplicates it through
 * the copy constructor and refuses derived casts.
 */
using ConSteel.ModelObjects.Sections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources;

using System.Collections.Generic;

using ESTRINGS = TeldaVel.Resources.Strings.Struct.EdgeStiffener;
using GH_Strings = Grasshopper.Kernel.Types.GH_String;

namespace TeldaVel.DataTypes.Structure
{
    public class EdgeStiffenerType : BaseCSType<SecDraft_EdgeStiffener>
    {
        /// <summary>
        /// Builds a new list on each call, so every caller gets its own parameter objects; entries
        /// keep the order Type, B1, A1, R1, B2, A2, R2.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
        {
            List<ConSteelPropertyParameter> list = new List<ConSteelPropertyParameter>();

            // GetProperty returns null when no public property has the given name, so a renamed
            // property leaves a null Property in its entry instead of failing here; the enum input
            // is constructed with the EdgeStiffnerType value obtained by casting 1.
            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("Type"),
                new EnumParam<ConSteel.Constants.EdgeStiffnerType>((ConSteel.Constants.EdgeStiffnerType)1)
                {
                    Name = ESTRINGS.Type_Name,
                    NickName = ESTRINGS.Type_NickName,
                    Description = ESTRINGS.Type_Description,
                    Access = GH_ParamAccess.item
                }));

            // Every numeric dimension uses a plain Param_Number with item access, so each input
            // takes one value per solution.
            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("B1"),
                new Param_Number
                {
                    Name = ESTRINGS.B1_Name,
                    NickName = ESTRINGS.B1_NickName,
                    Description = ESTRINGS.B1_Description,
                    Access = GH_ParamAccess.item
                }));

            // A1 is labelled with the Angle1 strings and, below, A2 with the Angle2 strings; the
            // remaining numeric entries use strings matching their property names.
            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("A1"),
                new Param_Number
                {
                    Name = ESTRINGS.Angle1_Name,
                    NickName = ESTRINGS.Angle1_NickName,
                    Description = ESTRINGS.Angle1_Description,
                    Access = GH_ParamAccess.item
                }));

            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("R1"),
                new Param_Number
                {
                    Name = ESTRINGS.R1_Name,
                    NickName = ESTRINGS.R1_NickName,
                    Description = ESTRINGS.R1_Description,
                    Access = GH_ParamAccess.item
                }));

            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("B2"),
                new Param_Number
                {
                    Name = ESTRINGS.B2_Name,
                    NickName = ESTRINGS.B2_NickName,
                    Description = ESTRINGS.B2_Description,
                    Access = GH_ParamAccess.item
                }));

            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("A2"),
                new Param_Number
                {
                    Name = ESTRINGS.Angle2_Name,
                    NickName = ESTRINGS.Angle2_NickName,
                    Description = ESTRINGS.Angle2_Description,
                    Access = GH_ParamAccess.item
                }));

            list.Add(new ConSteelPropertyParameter
                (typeof(SecDraft_EdgeStiffener).GetProperty("R2"),
                new Param_Number
                {
                    Name = ESTRINGS.R2_Name,
                    NickName = ESTRINGS.R2_NickName,
                    Description = ESTRINGS.R2_Description,
                    Access = GH_ParamAccess.item
                }));

            return list;
        }

        public EdgeStiffenerType()
        {
            // The parameterless constructor leaves Value null.
            Value = null;
        }
        /// <summary>
        /// Supply a SecDraft_EdgeStiffener instance
        /// </summary>
        public EdgeStiffenerType(SecDraft_EdgeStiffener value)
        {
            Value = value;
        }
        /// <summary>
        /// Copy the value from another instance of EdgeStiffenerType
        /// </summary>
        public EdgeStiffenerType(EdgeStiffenerType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new EdgeStiffenerType(this);
        }

        /// <summary>
        /// This override reports failure for every target type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) => false;

        /// <summary>
        /// TypeName uses the nick string and TypeDescription the full name string.
        /// </summary>
        public override string TypeName
            => ESTRINGS.EdgeStiffenerNick;

        public override string TypeDescription
            => ESTRINGS.EdgeStiffenerName;
    }
}
