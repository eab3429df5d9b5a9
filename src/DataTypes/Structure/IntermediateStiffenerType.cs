/*
 * Grasshopper goo wrapper around a SecDraft_IntermediateStiffener, together with a private static
 * table of the properties it maps to Grasshopper inputs. The Parameters getter looks up each
 * property by name through reflection. It pairs each one with a new item-access parameter whose
 * labels come from the intermediate stiffener resource strings. Apart from that table, the type
 * stores the value, duplicates it through the copy constructor and refuses derived casts.
 */
using ConSteel.ModelObjects.Sections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using TeldaVel.DataTypes.General;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources;

using System.Collections.Generic;

using ISTRINGS = TeldaVel.Resources.Strings.Struct.IntermediateStiffener;

namespace TeldaVel.DataTypes.Structure
{
    public class IntermediateStiffenerType : BaseCSType<SecDraft_IntermediateStiffener>
    {
        /// <summary>
        /// Although this is a property getter rather than a method, it still builds a complete new
        /// list on every read, so two reads never share parameter objects.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                // Ten entries are added in this order: Type, Length1, Radius, Height, Diameter,
                // Alpha, PlateSide, DistanceFrom, IsDouble, SecondPlateSide.
                List<ConSteelPropertyParameter> list = new List<ConSteelPropertyParameter>();

                // Type is exposed as free text through Param_String, unlike the edge stiffener's
                // enum input, so no choice list constrains it here.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Type"),
                    new Param_String
                    {
                        Name = ISTRINGS.Type_Name,
                        NickName = ISTRINGS.Type_NickName,
                        Description = ISTRINGS.Type_Description,
                        Access = GH_ParamAccess.item
                    }));

                // The Length1 property carries the Length labels.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Length1"),
                    new Param_Number
                    {
                        Name = ISTRINGS.Length_Name,
                        NickName = ISTRINGS.Length_NickName,
                        Description = ISTRINGS.Length_Description,
                        Access = GH_ParamAccess.item
                    }));

                // Radius, Height, Diameter and Alpha each take a single number per solution; this
                // table imposes no range on any of them.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Radius"),
                    new Param_Number
                    {
                        Name = ISTRINGS.Radius_Name,
                        NickName = ISTRINGS.Radius_NickName,
                        Description = ISTRINGS.Radius_Description,
                        Access = GH_ParamAccess.item
                    }));

                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Height"),
                    new Param_Number
                    {
                        Name = ISTRINGS.Height_Name,
                        NickName = ISTRINGS.Height_NickName,
                        Description = ISTRINGS.Height_Description,
                        Access = GH_ParamAccess.item
                    }));

                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Diameter"),
                    new Param_Number
                    {
                        Name = ISTRINGS.Diameter_Name,
                        NickName = ISTRINGS.Diameter_NickName,
                        Description = ISTRINGS.Diameter_Description,
                        Access = GH_ParamAccess.item
                    }));

                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("Alpha"),
                    new Param_Number
                    {
                        Name = ISTRINGS.Alpha_Name,
                        NickName = ISTRINGS.Alpha_NickName,
                        Description = ISTRINGS.Alpha_Description,
                        Access = GH_ParamAccess.item
                    }));

                // PlateSide is created with LeftPlate passed to the enum parameter's constructor,
                // the same argument SecondPlateSide gets below.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("PlateSide"),
                    new EnumParam<ConSteel.Constants.PlateSide>(ConSteel.Constants.PlateSide.LeftPlate)
                    {
                        Name = ISTRINGS.PlateSide_Name,
                        NickName = ISTRINGS.PlateSide_NickName,
                        Description = ISTRINGS.PlateSide_Description,
                        Access = GH_ParamAccess.item
                    }));

                // DistanceFrom is typed by the eEnd enum and constructed with Base.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("DistanceFrom"),
                    new EnumParam<ConSteel.Constants.eEnd>(ConSteel.Constants.eEnd.Base)
                    {
                        Name = ISTRINGS.DistanceFrom_Name,
                        NickName = ISTRINGS.DistanceFrom_NickName,
                        Description = ISTRINGS.DistanceFrom_Description,
                        Access = GH_ParamAccess.item
                    }));

                // IsDouble is the only boolean input in the table.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("IsDouble"),
                    new Param_Boolean
                    {
                        Name = ISTRINGS.IsDouble_Name,
                        NickName = ISTRINGS.IsDouble_NickName,
                        Description = ISTRINGS.IsDouble_Description,
                        Access = GH_ParamAccess.item
                    }));

                // SecondPlateSide reuses the PlateSide enum but has its own labels and its own
                // parameter instance.
                list.Add(new ConSteelPropertyParameter
                    (typeof(SecDraft_IntermediateStiffener).GetProperty("SecondPlateSide"),
                    new EnumParam<ConSteel.Constants.PlateSide>(ConSteel.Constants.PlateSide.LeftPlate)
                    {
                        Name = ISTRINGS.SecondPlateSide_Name,
                        NickName = ISTRINGS.SecondPlateSide_NickName,
                        Description = ISTRINGS.SecondPlateSide_Description,
                        Access = GH_ParamAccess.item
                    }));

                // The list is returned through IReadOnlyList, which offers no Add or Remove.
                return list;
            }
        }

        public IntermediateStiffenerType()
        {
            // The parameterless constructor leaves Value null.
            Value = null;
        }
        /// <summary>
        /// Supply a SecDraft_IntermediateStiffener instance
        /// </summary>
        public IntermediateStiffenerType(SecDraft_IntermediateStiffener value)
        {
            Value = value;
        }
        /// <summary>
        /// Copy the value from another instance of IntermediateStiffenerType
        /// </summary>
        public IntermediateStiffenerType(IntermediateStiffenerType source)
        {
            // The copy constructor assigns the source's Value directly, with no cloning step.
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new IntermediateStiffenerType(this);
        }

        /// <summary>
        /// This override reports failure for every target type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) => false;

        /// <summary>
        /// TypeName uses the nick string and TypeDescription the full name string.
        /// </summary>
        public override string TypeName
            => ISTRINGS.IntermediateStiffenerNick;

        public override string TypeDescription
            => ISTRINGS.IntermediateStiffenerName;
    }
}
