// Stand-in for ConSteel's section bank (ConSteel.ModelObjects.Sections.SectionBank and its SectionPreview), written from TeldaVel's callers.
// The bank is the plain file sectionBank.sb: one section a line, "name;origin;macro code;parameter=value;...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ConSteel.Constants;
using ConSteel.ModelObjects.Material;

namespace ConSteel.ModelObjects.Sections
{
    public static class SectionBank
    {
        public static List<SectionPreview> SectionPreviews { get; private set; } = new List<SectionPreview>();

        public static void LoadSectionPreviews(string path)
        {
            if (!File.Exists(path)) path = path.Replace('\\', Path.DirectorySeparatorChar);
            SectionPreviews = File.ReadAllLines(path)
                .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(';').Select(f => f.Trim()).ToArray())
                .Select(f => new SectionPreview
                {
                    Name = f[0],
                    Origin = f[1],
                    MacroCode = (SectionMacroCode)Enum.Parse(typeof(SectionMacroCode), f[2]),
                    Parameters = f.Skip(3).Select(p => p.Split('=')).ToDictionary(p => p[0], p => double.Parse(p[1], CultureInfo.InvariantCulture)),
                }).ToList();
        }

        public class SectionPreview
        {
            public string Name { get; set; }
            public string Origin { get; set; }
            public SectionMacroCode MacroCode { get; set; }
            internal Dictionary<string, double> Parameters { get; set; } = new Dictionary<string, double>();
            public string SectionType => SectionMacro is SectionMacro m ? m.SectionTypeName : null;
            public eShapingMethod ShapingMethod => eShapingMethod.Undefined;
            public double ThicknessTolerance => 0;

            // a new macro, with this section's dimensions, each time it is read
            public SectionMacro SectionMacro
            {
                get
                {
                    if (!SectionMacroDescriptor.Instance.Macros.TryGetValue(MacroCode, out var desc)) return null;
                    var macro = (SectionMacro)desc.Constructor.Invoke(null);
                    foreach (var p in desc.Params)
                        if (Parameters.TryGetValue(p.MacroParamAttribute.Name, out var v)) p.Setter(macro, v);
                    return macro;
                }
            }

            public Section CreateSection(ISteel steel, SectionByMacroBuilder builder) =>
                SectionBuilder.BuildSectionByMacro(SectionMacro, steel, Name, ShapingMethod, out _, null, SectionType, ThicknessTolerance, Origin);

            public override string ToString() => $"{Name} ({Origin})";
        }
    }
}
