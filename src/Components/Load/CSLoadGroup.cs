/*
 * Grasshopper components that each build or update one ConSteel load group of a single kind: fire,
 * meteorological, snow, variable, permanent or wind. Each SolveInstanceDerived reads its inputs by
 * position and returns null as soon as one read fails. It then either overwrites an object it
 * already owns or builds a new one, and wraps the result in a LoadGroupType for the output. The
 * owned object is taken from the inherited ownedCSObjects list at modifyIndex, after checking that
 * its OwnerGuid matches this component's InstanceGuid. The components that derive from
 * BaseCSLGVariableComponent get the name and three factor inputs from the base registration, each
 * passing its own default values.
 */
#region MVP Components

using System;
using System.Drawing;
using ConSteel.Constants;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load.LoadGroupData;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace TeldaVel.Components.Load
{
    /// <summary>
    /// Fire load group component: inputs are a name, an enum Q1 factor and a thermal-expansion
    /// flag. It derives from CSObjectCreatorComponent directly, so it also registers its own
    /// output.
    /// </summary>
    public class CSLGFireComponent : CSObjectCreatorComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupFireComponent;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public override Guid ComponentGuid => new Guid("47fe8537-2573-4644-a6b4-dba3bc631b1b");
        public CSLGFireComponent()
            : base(
                Resources.Strings.Loads.LoadGroup.LGFireComponent_Name,
                Resources.Strings.Loads.LoadGroup.LGFireComponent_Nick,
                Resources.Strings.Loads.LoadGroup.LGFireComponent_Desc,
                "Pangolin", "05 | Load")
        { }
        /// <summary>
        /// Inputs are registered as Name at 0, Q1 factor at 1 and FireExpansion at 2.
        /// SolveInstanceDerived reads them by those same positions, so any reordering here must be
        /// mirrored there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
            index++;

            // AddEnumParam takes the running index explicitly. It must equal the position this
            // parameter actually gets, which is 1 after the Name input.
            AddEnumParam<eFireCombinationFacQ1>(pManager, index, "Q1 factor", "Q", "Factor for representative value of Q1 variable action.", GH_ParamAccess.item, eFireCombinationFacQ1.g6_1_c);

            index++;
            pManager.AddBooleanParameter("FireExpansion", "FE", "Consider indirect actions caused by thermal expansion", GH_ParamAccess.item, false);

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(item: new CSLoadGroupParam(), name: "CSLoadGroup", nickname: "LG", description: "The created ConSteel Fire Load Group.", access: GH_ParamAccess.item);
        }
        /// <summary>
        /// Reads the three inputs in registration order. It reuses the next owned Fire object if
        /// one remains, otherwise it constructs a new one.
        /// </summary>
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            bool fireExpansion = false;

            int index = 0;
            // Post-increment passes 0 here and leaves index at 1, so each following read takes the
            // next position.
            if (!DA.GetData(index++, ref name)) return null;
            // GetEnumParam reports through its return value whether the enum could be obtained;
            // false aborts the solve with a null result, as with the plain GetData calls.
            if (!GetEnumParam(index++, out eFireCombinationFacQ1 Facq1, DA, "Q1 factor")) return null;

            if (!DA.GetData(index++, ref fireExpansion)) return null;

            Fire fire = null;
            // modifyIndex advances only when an owned object is reused. For example, with two
            // owned objects and modifyIndex at 0, this call reuses entry 0 and leaves modifyIndex
            // at 1; once modifyIndex reaches Count, new objects are created instead.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Stops with an exception rather than editing an object whose recorded owner is a
                // different component instance.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The direct cast throws InvalidCastException if the owned object at this position
                // is not a Fire.
                fire = (Fire)ownedCSObjects[modifyIndex++];
                fire.Name = name;
                fire.FireCombinationFacQ1 = Facq1;
                fire.Fire_Expansion = fireExpansion;
            }
            else
            {
                // The constructor takes its arguments as expansion flag, Q1 factor, name, which is
                // a different order from the inputs.
                fire = new Fire(fireExpansion, Facq1, name);
            }

            return new LoadGroupType(fire);
        }
    }


    /// <summary>
    /// Meteorological load group component. Name and the three factors come from the base
    /// registration at positions 0–3, and CombinableCases is added at 4.
    /// </summary>
    public class CSLGMeteorologicalComponent : BaseCSLGVariableComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupMeteorologicalComponent;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public override Guid ComponentGuid => new Guid("b517decd-beaf-4277-b99d-4b3ee72065f3");
        public CSLGMeteorologicalComponent()
            : base(
                Resources.Strings.Loads.LoadGroup.CSLGMeteorologicalComponent_Name,
                Resources.Strings.Loads.LoadGroup.CSLGMeteorologicalComponent_Nick,
                Resources.Strings.Loads.LoadGroup.CSLGMeteorologicalComponent_Desc,
                "Pangolin", "05 | Load")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The base registration receives the defaults 0.7, 0.5 and 0.3; the boolean added next
            // must come after the base inputs because it is read at index 4.
            RegisterInputParams(pManager, 0.7, 0.5, 0.3);
            pManager.AddBooleanParameter("CombinableCases", "CC", "The load cases can be applied along with each other.", GH_ParamAccess.item, false);
        }
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double combinationFactor = 0;
            double freqLoadFactor = 0;
            double quasiPermanentFactor = 0;
            bool combinableCases = false;

            int index = 0;
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref combinationFactor)) return null;
            if (!DA.GetData(index++, ref freqLoadFactor)) return null;
            if (!DA.GetData(index++, ref quasiPermanentFactor)) return null;
            // A failed read of the boolean also returns null, so every one of the five inputs must
            // resolve for any output.
            if (!DA.GetData(index++, ref combinableCases)) return null;

            // Inputs arrive as double but the load group stores float, so values are narrowed. For
            // example, 0.7 becomes the nearest float, about 0.699999988.
            float ScombinationFactor = (float)combinationFactor;
            float SfreqLoadFactor = (float)freqLoadFactor;
            float SquasiPermanentFactor = (float)quasiPermanentFactor;

            Meteorological meteorological = null;
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Same ownership guard as the other components: the reused object must record this
                // instance as its owner.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast throws if the object at this position is not a Meteorological.
                meteorological = (Meteorological)ownedCSObjects[modifyIndex++];
                meteorological.Name = name;
                meteorological.CombinationFactor = ScombinationFactor;
                meteorological.QuasiPermanentFactor = SquasiPermanentFactor;
                meteorological.FrequentLoadFactor = SfreqLoadFactor;
                meteorological.CombinableCases = combinableCases;
            }
            else
            {
                // The constructor order is combination, frequent, quasi-permanent, combinable,
                // name. The reuse branch sets the same values by property, in a different order.
                meteorological = new Meteorological(ScombinationFactor, SfreqLoadFactor, SquasiPermanentFactor, combinableCases, name);
            }

            return new LoadGroupType(meteorological);
        }
    }


    /// <summary>
    /// Snow load group component: name and three factors only, with no combinable-cases input, so
    /// it has four inputs at positions 0–3.
    /// </summary>
    public class CSLGSnowComponent : BaseCSLGVariableComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupSnowComponent;
        public override Guid ComponentGuid => new Guid("1161d64e-640e-4c9c-a38c-f74845af46de");
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public CSLGSnowComponent()
            : base(
                Resources.Strings.Loads.LoadGroup.CSLGSnowComponent_Name,
                Resources.Strings.Loads.LoadGroup.CSLGVariableComponent_Nick,
                Resources.Strings.Loads.LoadGroup.CSLGSnowComponent_Desc,
                "Pangolin", "05 | Load")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Snow passes 0.5, 0.2 and 0 as the factor defaults to the shared registration.
            RegisterInputParams(pManager, 0.5, 0.2, 0);
        }
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double combinationFactor = 0;
            double freqLoadFactor = 0;
            double quasiPermanentFactor = 0;

            int index = 0;
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref combinationFactor)) return null;
            if (!DA.GetData(index++, ref freqLoadFactor)) return null;
            if (!DA.GetData(index++, ref quasiPermanentFactor)) return null;

            // Same double-to-float narrowing as in the other factor-based components.
            float ScombinationFactor = (float)combinationFactor;
            float SfreqLoadFactor = (float)freqLoadFactor;
            float SquasiPermanentFactor = (float)quasiPermanentFactor;

            Snow snow = null;
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast throws if the owned object at this position is not a Snow.
                snow = (Snow)ownedCSObjects[modifyIndex++];
                snow.Name = name;
                snow.CombinationFactor = ScombinationFactor;
                snow.QuasiPermanentFactor = SquasiPermanentFactor;
                snow.FrequentLoadFactor = SfreqLoadFactor;
            }
            else
            {
                // The constructor takes the three factors then the name, with no combinable flag.
                snow = new Snow(ScombinationFactor, SfreqLoadFactor, SquasiPermanentFactor, name);
            }

            return new LoadGroupType(snow);
        }
    }


    /// <summary>
    /// Generic variable load group component, with the same five inputs and defaults as the
    /// meteorological one but producing a Variable.
    /// </summary>
    public class CSLGVariableComponent : BaseCSLGVariableComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupVariableComponent;
        public override Guid ComponentGuid => new Guid("ca12b183-ae6c-4fc4-bfe8-8d56158068a0");
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public CSLGVariableComponent()
                : base(
                    Resources.Strings.Loads.LoadGroup.CSLGVariableComponent_Name,
                    Resources.Strings.Loads.LoadGroup.CSLGVariableComponent_Nick,
                    Resources.Strings.Loads.LoadGroup.CSLGVariableComponent_Desc,
                    "Pangolin", "05 | Load")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterInputParams(pManager, 0.7, 0.5, 0.3);
            // CombinableCases is added after the base inputs so it lands at index 4, matching the
            // last read in SolveInstanceDerived.
            pManager.AddBooleanParameter("CombinableCases", "CC", "The load cases can be applied along with each other.", GH_ParamAccess.item, false);
        }
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double combinationFactor = 0;
            double freqLoadFactor = 0;
            double quasiPermanentFactor = 0;
            bool combinableCases = false;

            int index = 0;
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref combinationFactor)) return null;
            if (!DA.GetData(index++, ref freqLoadFactor)) return null;
            if (!DA.GetData(index++, ref quasiPermanentFactor)) return null;
            if (!DA.GetData(index++, ref combinableCases)) return null;

            float ScombinationFactor = (float)combinationFactor;
            float SfreqLoadFactor = (float)freqLoadFactor;
            float SquasiPermanentFactor = (float)quasiPermanentFactor;

            Variable variable = null;
            // Reuse of an owned Variable is decided by the same modifyIndex and Count comparison
            // as in the other components.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast throws if the owned object is not a Variable.
                variable = (Variable)ownedCSObjects[modifyIndex++];
                variable.Name = name;
                variable.CombinationFactor = ScombinationFactor;
                variable.QuasiPermanentFactor = SquasiPermanentFactor;
                variable.FrequentLoadFactor = SfreqLoadFactor;
                variable.CombinableCases = combinableCases;
            }
            else
            {
                // The constructor order matches Meteorological: three factors, combinable flag,
                // name.
                variable = new Variable(ScombinationFactor, SfreqLoadFactor, SquasiPermanentFactor, combinableCases, name);
            }

            return new LoadGroupType(variable);
        }
    }


    /// <summary>
    /// Permanent load group component: its only input is a name, and it registers its own output
    /// like the fire component.
    /// </summary>
    public class CSLGPermanentComponent : CSObjectCreatorComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupPermanentComponent;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public override Guid ComponentGuid => new Guid("5b12a412-f8a3-4298-8c26-66a163ce0222");
        public CSLGPermanentComponent()
            : base(
                Resources.Strings.Loads.LoadGroup.LGPermanentComponent_Name,
                Resources.Strings.Loads.LoadGroup.LGPermanentComponent_Nick,
                Resources.Strings.Loads.LoadGroup.LGPermanentComponent_Desc,
                "Pangolin", "05 | Load")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The single Name input is read at index 0 in SolveInstanceDerived.
            pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(item: new CSLoadGroupParam(), name: "CSLoadGroup", nickname: "LG", description: "The created ConSteel Permanent Load Group.", access: GH_ParamAccess.item);
        }
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";

            int index = 0;
            if (!DA.GetData(index++, ref name)) return null;

            Permanent permLG = null;
            // When an owned Permanent remains, only its name is overwritten; otherwise a new one
            // is created from the name.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // The ownership guard throws before the cast if another instance owns the object.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast throws if the owned object is not a Permanent.
                permLG = (Permanent)ownedCSObjects[modifyIndex++];
                permLG.Name = name;
            }
            else
            {
                permLG = new Permanent(name);
            }

            return new LoadGroupType(permLG);
        }
    }


    /// <summary>
    /// Wind load group component: name and three factors, no combinable-cases input.
    /// </summary>
    public class CSLGWindComponent : BaseCSLGVariableComponent<LoadGroup>
    {
        protected override Bitmap Icon => Properties.Resources.LoadGroupWindComponent;
        public override Guid ComponentGuid => new Guid("4b12bb5a-5941-4c9d-a214-9fe8c1e31cac");
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public CSLGWindComponent()
            : base(
                Resources.Strings.Loads.LoadGroup.CSLGWindComponent_Name,
                Resources.Strings.Loads.LoadGroup.CSLGWindComponent_Nick,
                Resources.Strings.Loads.LoadGroup.CSLGWindComponent_Desc,
                "Pangolin", "05 | Load")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Wind passes 0.6, 0.2 and 0.0 as the factor defaults.
            RegisterInputParams(pManager, 0.6, 0.2, 0.0);
        }
        protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double combinationFactor = 0;
            double freqLoadFactor = 0;
            double quasiPermanentFactor = 0;

            int index = 0;
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref combinationFactor)) return null;
            if (!DA.GetData(index++, ref freqLoadFactor)) return null;
            if (!DA.GetData(index++, ref quasiPermanentFactor)) return null;

            float ScombinationFactor = (float)combinationFactor;
            float SfreqLoadFactor = (float)freqLoadFactor;
            float SquasiPermanentFactor = (float)quasiPermanentFactor;

            Wind wind = null;
            // The reuse path runs while owned objects remain; past the end of the list a new Wind
            // is built instead.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast throws if the owned object at this position is not a Wind.
                wind = (Wind)ownedCSObjects[modifyIndex++];
                wind.Name = name;
                wind.CombinationFactor = ScombinationFactor;
                wind.QuasiPermanentFactor = SquasiPermanentFactor;
                wind.FrequentLoadFactor = SfreqLoadFactor;
            }
            else
            {
                // The constructor takes the three narrowed factors then the name.
                wind = new Wind(ScombinationFactor, SfreqLoadFactor, SquasiPermanentFactor, name);
            }

            return new LoadGroupType(wind);
        }
    }
}
#endregion
