/*
 * Wraps a section so that its geometry, its macro parameter names and a few basic attributes can
 * be read as plain properties. The wrapped section is passed to the base constructor and also
 * kept, because these lookups read from it.
 */
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.General;
using TeldaVel.DataTypes;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using ConSteelClassLib.Serialization.SerializationAtrributes;

namespace TeldaVel.Components.Deconstruct
{
    [DontSerialize]
    public class SectionGrasshopperProxy : Section
    {
        private Section Section { get; set; }

        public SectionGrasshopperProxy(Section section)
            : base(section)
        {
            Section = section;
        }

        public List<GH_Surface> Surfaces
        {
            // Built anew on each read, with one surface for each brep returned by a section-type
            // wrapper.
            get => GetSurfaces();
        }

        /// <summary>
        /// Collects every macro that back-references the section with this reference type and
        /// flattens their parameter names into one list.
        /// </summary>
        public List<string> ParametersForGrasshopperProxy { get =>
            Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.SectionMacroWithoutCurveDivision)
                .SelectMany(macro => SectionMacroParameterHelper.GetParameterList(macro, param => param.MacroParamAttribute.Name)).ToList(); }

        public List<string> Attributes => GetAttributes();


        #region implementation
        private List<GH_Surface> GetSurfaces()
        {
            List<GH_Surface> gH_Surfaces = new List<GH_Surface>();
            TeldaVel.DataTypes.SectionType sectionTypeWrap = new TeldaVel.DataTypes.SectionType(Section);
            foreach (Brep brep in sectionTypeWrap.GetBreps())
            {
                gH_Surfaces.Add(new GH_Surface(brep));
            }
            return gH_Surfaces;
        }

        /// <summary>
        /// Four Key=value strings in a fixed order; each value is the string form of the section
        /// member.
        /// </summary>
        private List<string> GetAttributes() =>
            new List<string>()
            {
                "Name=" + Section.Name,
                "SectionType=" + Section.SectionType.ToString(),
                "SubType=" + Section.SubType,
                "Origin=" + Section.Origin
            };
        #endregion
    }
}
