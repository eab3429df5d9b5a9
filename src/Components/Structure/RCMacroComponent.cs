/*
 * Builds a reinforced-concrete section from one of the section macros whose type implements
 * IRCSelfBuild and is not hidden. The inputs are read by a running index: name, concrete material,
 * elasticity mode and creep ratio first, then one value per macro parameter and one stiffener per
 * macro stiffener slot. Those values are assigned into a freshly constructed macro through its
 * descriptor setters. BuildSection then either updates the section this component already owns at
 * modifyIndex or creates a new one. The result is stamped with this instance's GUID and returned
 * as a SectionType.
 */
using System;
using System.Collections.Generic;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.Structure;
using System.Linq;
using SectionStrings = TeldaVel.Resources.Strings.Struct.Section;

namespace TeldaVel.Components.Structure {
    public class RCMacroComponent : BaseMacroComponent {
        /// <summary>
        /// Re-evaluated on every access, filtering the shared macro descriptor table each time it
        /// is read.
        /// </summary>
        private static IReadOnlyDictionary<SectionMacroCode, MacroDesc> RCMacroTypes
            => SectionMacroDescriptor.Instance.Macros
                .Where(kv => typeof(IRCSelfBuild).IsAssignableFrom(kv.Value.SectionMacroType) && !kv.Value.MacroAttribute.Hidden)
                .ToDictionary(kv => kv.Key, kv => kv.Value);

        public RCMacroComponent()
            : base(SectionStrings.RCMacroComponent_Name, SectionStrings.SectionNick, SectionStrings.RCMacroComponent_Desc, "Pangolin", "03 | Section", RCMacroTypes) {
        }

        public override Guid ComponentGuid => new Guid("95843547-4ed7-48b5-8d37-159b9258cfc0");

        /// <summary>
        /// The same name is used when registering the enum input and when reading it back in
        /// SolveInstanceMacro.
        /// </summary>
        string appliedElasticityParamName = "AppliedElasticity";

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            // The counter tracks each input's position: Name is 0, Material 1, the elasticity enum
            // 2 and CreepRatio 3.
            int counter = 0;
            pManager.AddTextParameter("Name", "N", "Name of the section.", GH_ParamAccess.item); counter++;
            pManager.AddParameter(new CSConcreteParam(), "Material", "M", "ConSteel Concrete Material of section", GH_ParamAccess.item); counter++;
            AddEnumParam<AppliedElasticity>(pManager, counter, appliedElasticityParamName, "AE", "Applied expected value of elasticity modulus", GH_ParamAccess.item, AppliedElasticity.Ecm); counter++;

            // If nothing is connected, the creep ratio defaults to 2.
            pManager.AddNumberParameter("CreepRatio", "CR", "Creep ratio (fi.ef) for calculating Effective Elastic modulus", GH_ParamAccess.item, 2); counter++;            
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "The created ConSteel Section.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Section> SolveInstanceMacro(IGH_DataAccess DA) {
            List<double> paramList = new List<double>();
            List<SecDraft_Stiffener> stiffenerList = new List<SecDraft_Stiffener>();

            string name = null;
            ConSteel.ModelObjects.Material.Concrete concrete = null;

            // Must advance in the same order as the inputs were registered; the macro parameters
            // start at index 4, followed by the stiffeners.
            int indexCounter = 0;
            //CreepRatio
            double inputCreepRatio = 0d; //fi.ef

            // A failed read on any required input ends the solve with no section.
            if (!DA.GetData(indexCounter++, ref name)) return null;
            if (!DA.GetData(indexCounter++, ref concrete)) return null;


            AppliedElasticity AppliedElasticity;
            if (!GetEnumParam<AppliedElasticity>(indexCounter++, out AppliedElasticity, DA, appliedElasticityParamName)) return null;

            if (!DA.GetData(indexCounter++, ref inputCreepRatio)) return null;

            var macroType0 = MacroTypes[SectionMacroCode];
            foreach (var item in macroType0.Params) {
                double value0 = 0;
                // Boolean parameters are stored as 1 or 0, because every macro parameter is
                // collected in a list of doubles.
                if (item.MacroParamAttribute.Unit == "boolean") {
                    bool boolValue = false;

                    if (!DA.GetData<bool>(indexCounter++, ref boolValue)) return null;

                    value0 = boolValue ? 1 : 0;
                }
                else {
                    if (!DA.GetData<double>(indexCounter++, ref value0)) return null;
                }
                paramList.Add(value0);
            }

            var macroType00 = MacroTypes[SectionMacroCode];
            foreach (var item in macroType00.Stiffeners) {
                Grasshopper.Kernel.Types.IGH_Goo goo = null;
                // The success flag is ignored; if the read fails, goo stays null, both casts fail
                // and null is added.
                DA.GetData<Grasshopper.Kernel.Types.IGH_Goo>(indexCounter++, ref goo);

                var edgeStiffGoo = goo as EdgeStiffenerType;
                if (edgeStiffGoo != null) {
                    stiffenerList.Add(edgeStiffGoo.Value);
                    continue;
                }

                var intermedStiffGoo = goo as IntermediateStiffenerType;
                if (intermedStiffGoo != null) {
                    stiffenerList.Add(intermedStiffGoo.Value);
                    continue;
                }
                // Adding null for unmatched input keeps stiffenerList aligned with the stiffener
                // descriptors by position.
                stiffenerList.Add(null);
            }

            var macroType1 = MacroTypes[SectionMacroCode];
            //parameters from input section
            var macroInstance = (SectionMacro)macroType1.Constructor.Invoke(null);
            var macroType2 = MacroTypes[SectionMacroCode];
            var paramDescList = macroType2.Params;
            // The values are paired by index with paramList, which was filled from the same Params
            // list in the same order.
            for (int i = 0; i < paramDescList.Count; i++) {
                paramDescList[i].Setter(macroInstance, paramList[i]);
            }

            var macroType3 = MacroTypes[SectionMacroCode];
            var stiffDescList = macroType3.Stiffeners;
            for (int i = 0; i < stiffDescList.Count; i++) {
                stiffDescList[i].Setter(macroInstance, stiffenerList[i]);
            }

            Section section;
            // If this component already owns an object at modifyIndex, that object is passed to
            // BuildSection for updating; otherwise null is passed and a new section is requested.
            if (modifyIndex < ownedCSObjects.Count) {
                // The ownership stamp applied by SetOwnerGuid on an earlier solve must match this
                // instance, or an exception is thrown.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                section = (Section)ownedCSObjects[modifyIndex++];
                if (macroInstance is IRCSelfBuild buildableSection) { // Ha kibővített öszvér szelfbuild szerkesztható keresztmetszet
                    // The creep ratio is narrowed from double to float for BuildSection.
                    section = buildableSection.BuildSection(concrete, name, AppliedElasticity, (float)inputCreepRatio, section, "", "", "", "API");
                }
                else {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not build section macro:" + macroInstance.GetType());
                    return null;
                }
            }
            else {
                if (macroInstance is IRCSelfBuild buildableSection) { // Ha kibővített öszvér szelfbuild szerkesztható keresztmetszet
                    section = buildableSection.BuildSection(concrete, name, AppliedElasticity, (float)inputCreepRatio, (Section) null, "", "", "", "API");
                }

                else {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not build section macro:" + macroInstance.GetType());
                    return null;
                }
            }

            // BuildSection may return null for parameter combinations that do not form a valid
            // section.
            if (section == null) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided parameters resulted in invalid section!");
                return null;
            }

            // Stamps the section with this instance's GUID, which the ownership check above relies
            // on during later solves.
            section.SetOwnerGuid(InstanceGuid, true);

            return new SectionType(section);
        }
    }
}
