/*
 * Turns a section preview from the section bank, together with a steel material, into a full
 * section. Built sections are cached per material and per preview, so repeated solves with the
 * same pair return the same object. On a cache miss, if modifyIndex still points into
 * ownedCSObjects, the previously owned section is handed to SectionBuilder.BuildSectionByMacro.
 * Otherwise the preview builds a new section through the shared macro builder instance. Every
 * section returned, cached or new, is written back to the cache and marked, together with its
 * children, as owned by this component.
 */
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static TeldaVel.Resources.Strings.Struct.Section;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Material;
using static ConSteel.ModelObjects.Sections.SectionBank;
using ConSteel.ModelObjects.General;

namespace TeldaVel.Components
{
    public class SectionFromBankComponent : CSObjectCreatorComponent<Section>
    {
        public SectionFromBankComponent()
      : base(SectionFromBankComponent_Name, SectionFromBankComponent_Nick, SectionFromBankComponent_Desc, "Pangolin", "03 | Section")
        {
        }

        protected override Bitmap Icon => Properties.Resources.SectionFromPreviewComponent;

        public override Guid ComponentGuid => new Guid("c970b504-7093-42c9-8ee4-e91d44f5e391");

        /// <summary>
        /// Outer key is the material and inner key the preview. Nothing in this class removes
        /// entries, so the cache keeps growing for as long as the component instance lives.
        /// </summary>
        Dictionary<IMaterial, Dictionary<SectionPreview, Section>> _sectionCache = new Dictionary<IMaterial, Dictionary<SectionPreview, Section>>();

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new SectionPreviewParam(), "SectionPreview", "SP", "The section preview of a section from the bank. Get and filter previews using the SectionBankPreview component. Loading excessive ammounts of sections is slow.", GH_ParamAccess.item);
            pManager.AddParameter(new CSSteelParam(), "Material", "M", "The material of the section.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "The loaded in section.", GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<Section> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int paramIndex = 0;
            SectionPreviewType sectionPreviewType = null;
            ConSteel.ModelObjects.Material.ISteel material = null;

            if (!DA.GetData(paramIndex++, ref sectionPreviewType)) return null;
            if (!DA.GetData(paramIndex++, ref material)) return null;

            // The first use of a material creates its inner dictionary, which later previews with
            // that material then share.
            if (material != null && !_sectionCache.ContainsKey(material))
                _sectionCache[material] = new Dictionary<SectionPreview, Section>();
            Dictionary<SectionPreview, Section> sectionCache = _sectionCache[material];

            var preview = sectionPreviewType.Value;
            Section section = null;
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                section = (Section)ownedCSObjects[modifyIndex];
                modifyIndex++;

                // Walks the previously owned section's tree along Roll references before the
                // section is replaced or rebuilt.
                ModelObject.VisitTree(section, o => o.InstanceGuid, eReferenceType.Roll);

                // On a cache hit, the owned section is swapped for the cached one. On a miss, the
                // builder receives the old section with the preview's macro, name, shaping method,
                // section type, thickness tolerance and origin.
                section = sectionCache.TryGetValue(preview, out var newSection) ? newSection : SectionBuilder.BuildSectionByMacro(preview.SectionMacro, material, preview.Name, preview.ShapingMethod, out var summary, section, preview.SectionType, preview.ThicknessTolerance, preview.Origin);
            }
            else
            {
                // With no owned section left to reuse, a miss builds a new section from the
                // preview with the shared SectionByMacroBuilder.
                section = sectionCache.TryGetValue(preview, out var newSection) ? newSection : preview.CreateSection(material, ConSteel.ModelObjects.Sections.SectionByMacroBuilder.Instance);
            }

            // Because this write-back happens after both branches, the first section built for a
            // material and preview pair is what later solves return for that pair.
            sectionCache[preview] = section;

            // The withChildren argument extends the owner tag to the section's child objects as
            // well.
            section.SetOwnerGuid(InstanceGuid, withChildren: true);

            return new SectionType(section);
        }
    }
}
