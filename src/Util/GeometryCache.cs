/*
 * Memoizes geometry derived from sections in static dictionaries that last for the whole process.
 * Area mass properties and bounding boxes are keyed by the Section, and tapered sections are keyed
 * by a text signature. Nothing is evicted except by ClearCaches, so a section whose shape changes
 * after its first lookup keeps returning its old entry until the caches are cleared.
 */
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TeldaVel.Util
{
    public static class GeometryCache
    {
        static Dictionary<Section, Rhino.Geometry.AreaMassProperties> _areaMassProperties = new Dictionary<Section, Rhino.Geometry.AreaMassProperties>();
        static Dictionary<Section, Rhino.Geometry.BoundingBox> _boundingBoxes = new Dictionary<Section, Rhino.Geometry.BoundingBox>();
        static Dictionary<string, ConSteel.ModelObjects.Sections.Section> _taperedSections = new Dictionary<string, Section>();

        /// <summary>
        /// On a miss, computes the value through a SectionType wrapper, stores it and returns it;
        /// later calls return the stored value. A null section throws from the dictionary lookup.
        /// </summary>
        public static Rhino.Geometry.AreaMassProperties GetAreaMassProperty(Section section)
        {
            if (!_areaMassProperties.ContainsKey(section))
            {
                TeldaVel.DataTypes.SectionType st = new TeldaVel.DataTypes.SectionType(section);
                Rhino.Geometry.AreaMassProperties amp = st.AreaMassProperties;
                _areaMassProperties.Add(section, amp);
                return amp;
            }
            else
                return _areaMassProperties[section];
        }

        public static Rhino.Geometry.BoundingBox GetBoundingBox(Section section)
        {
            if (!_boundingBoxes.ContainsKey(section))
            {
                TeldaVel.DataTypes.SectionType st = new TeldaVel.DataTypes.SectionType(section);
                Rhino.Geometry.BoundingBox box = st.Boundingbox;
                _boundingBoxes.Add(section, box);
                return box;
            }
            else
                return _boundingBoxes[section];
        }

        /// <summary>
        /// Needs the beam's section to be referenced by a SectionMacro with data; otherwise section
        /// is null and the result is false.
        /// </summary>
        public static bool TryGetModifiedSectionCached(this TaperedMember tapering, out Section section, float parameter)
        {
            SectionMacro sm = tapering.Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(ConSteel.ModelObjects.General.eReferenceType.Section)?.FirstOrDefault();
            var macroData = sm?.Data;
            if (macroData != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // The key is one line per value: the taper dimensions, format, eccentricity
                // adjustment, parameter and macro code, then each macro data value. Two taperings
                // that agree on all of these share one cached Section.
                sb.AppendLine(tapering.StartHeight.ToString())
                    .AppendLine(tapering.EndHeight.ToString())
                    .AppendLine(tapering.DStart.ToString())
                    .AppendLine(tapering.DEnd.ToString())
                    .AppendLine(tapering.Format.ToString())
                    .AppendLine(tapering.EccentricityAdjustment.ToString())
                    .AppendLine(parameter.ToString())
                    .AppendLine(sm.SectionMacroCode.ToString());

                foreach (var d in macroData)
                    sb.AppendLine(d.ToString());

                string key = sb.ToString();
                // Only successful builds are cached, so a failing tapering is rebuilt on every
                // call. The builder receives section as null from the failed lookup.
                if (!_taperedSections.TryGetValue(key, out section))
                {
                    if (ConSteel.ModelObjects.Sections.SectionBuilder.TryGetModifiedSection(tapering, ref section, parameter, true))
                    {
                        _taperedSections.Add(key, section);
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return true;
            }
            else
            {
                section = null;
                return false;
            }
        }

        /// <summary>
        /// Empties all three caches together, so that the next lookups recompute from the current
        /// sections.
        /// </summary>
        public static void ClearCaches()
        {
            _areaMassProperties.Clear();
            _boundingBoxes.Clear();
            _taperedSections.Clear();
        }
    }
}
