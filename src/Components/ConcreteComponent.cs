/*
 * Creates or updates a ConSteel concrete material from seventeen inputs: a name, eight numeric
 * properties, a material model enum, and seven strain and exponent values. SolveInstanceDerived
 * reads them with a running index that must follow the registration order. It rejects the solve if
 * any number is zero or negative, and then either edits the next owned material in place or builds
 * a new one. The enum input is registered and read through base-class helpers that share
 * materialModelParamName.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Linq;
using static TeldaVel.Resources.Strings.Struct.Concrete;
using TeldaVel.Resources.Strings.Loads;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Load;
using Rhino.Geometry;
using ConSteel.ModelObjects.Material;
using ConSteel.Constants;
using ConSteel;

namespace TeldaVel.Components
{
    public class ConcreteComponent : CSObjectCreatorComponent<Concrete>
    {
        public ConcreteComponent()
          : base(ConcreteComponent_Name, ConcreteNick, ConcreteComponent_Desc, "Pangolin", "02 | Material")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ConcreteComponent;

        public override Guid ComponentGuid => new Guid("eebac71c-3b94-4129-a792-35437db55396");

        /// <summary>
        /// This name is passed both to AddEnumParam when registering and to GetEnumParam when
        /// reading, so both calls refer to the same input.
        /// </summary>
        private const string materialModelParamName = "MaterialModel";

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The counter tracks positions only because AddEnumParam needs an explicit index. The
            // numeric inputs are added in order without it.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the concrete material", GH_ParamAccess.item);
            index++;

            // Every numeric input has a positive default, so an untouched component passes the
            // positivity check in the solve.
            pManager.AddNumberParameter("Density [kg/m3]", "D", "Density, in kg/m3", GH_ParamAccess.item, 2500.0);
            index++;

            pManager.AddNumberParameter("ElasticModulus [N/mm2]", "Ecm", "Secant Elastic modulus, in N/mm2", GH_ParamAccess.item, 27085.0);
            index++;

            pManager.AddNumberParameter("ElasticSafetyFactor", "GcE", "Elastic safety factor, gamma.cE, in N/mm2", GH_ParamAccess.item, 1.2);
            index++;

            pManager.AddNumberParameter("PoissonFactor", "V", "Poisson factor", GH_ParamAccess.item, 0.2);
            index++;

            pManager.AddNumberParameter("ThermalExp [1/°C]", "TE", "Thermal expansion coefficient, in 1/°C", GH_ParamAccess.item, 0.00001);
            index++;

            pManager.AddNumberParameter("Fck [N/mm2]", "Fck", "Compression strength, in N/mm2", GH_ParamAccess.item, 12.0);
            index++;

            pManager.AddNumberParameter("Fctk [N/mm2]", "Fctk", "Tension strength, in N/mm2", GH_ParamAccess.item, 1.1);
            index++;

            pManager.AddNumberParameter("FinalCreep", "FCreep", "Final creep", GH_ParamAccess.item, 2.1);
            index++;

            // The enum input sits at slot 9, between the strength values and the strain values.
            // The solve reads it at the same slot, so moving it means moving the read as well.
            AddEnumParam<ConcreteMaterialModelType>(pManager, index, materialModelParamName, "MM", "Material model type", GH_ParamAccess.item, ConcreteMaterialModelType.Linear);
            index++;

            // The strain defaults, such as 0.0007 and 0.0035, are handed to the EpsC and EpsCu
            // properties as given, with no scaling applied in this class.
            pManager.AddNumberParameter("YieldStrain1 [1/1000]", "Ec1", "Yield strain #1, in 1/1000", GH_ParamAccess.item, 0.0007);
            index++;

            pManager.AddNumberParameter("UltimateStrain1 [1/1000]", "Ecu1", "Ultimate strain #1, in 1/1000", GH_ParamAccess.item, 0.0035);
            index++;

            pManager.AddNumberParameter("YieldStrain2 [1/1000]", "Ec2", "Yield strain #2, in 1/1000", GH_ParamAccess.item, 0.0007);
            index++;

            pManager.AddNumberParameter("UltimateStrain2 [1/1000]", "Ecu2", "Ultimate strain #2, in 1/1000", GH_ParamAccess.item, 0.0035);
            index++;

            pManager.AddNumberParameter("YieldStrain3 [1/1000]", "Ec3", "Yield strain #3, in 1/1000", GH_ParamAccess.item, 0.0007);
            index++;

            pManager.AddNumberParameter("UltimateStrain3 [1/1000]", "Ecu3", "Ultimate strain #3, in 1/1000", GH_ParamAccess.item, 0.0035);
            index++;

            pManager.AddNumberParameter("Exponent", "Ex", "Exponent", GH_ParamAccess.item, 2.0);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSConcreteParam(), ConcreteNick, "C", "The created ConSteel concrete material.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Concrete> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            double density = 0, elastMod = 0, elastSafety = 0,
                                  poisson = 0, themal = 0, 
                                  fck = 0, fctk = 0, creep = 0,
                                  eC1 = 0, eCu1 = 0,
                                  eC2 = 0, eCu2 = 0,
                                  eC3 = 0, eCu3 = 0,
                                  exponent = 0;

            // The reads follow the registration order. Because each input has a default except
            // Name, in practice a null return comes mostly from an unwired name or a cleared
            // input.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref density)) return null;
            if (!DA.GetData(index++, ref elastMod)) return null;
            if (!DA.GetData(index++, ref elastSafety)) return null;
            if (!DA.GetData(index++, ref poisson)) return null;
            if (!DA.GetData(index++, ref themal)) return null;
            if (!DA.GetData(index++, ref fck)) return null;
            if (!DA.GetData(index++, ref fctk)) return null;
            if (!DA.GetData(index++, ref creep)) return null;

            // The enum arrives through an out value rather than a ref read, and a false return
            // ends the solve just like a missing numeric item.
            if (!GetEnumParam(index++, out ConcreteMaterialModelType materialModelType, DA, materialModelParamName))
            {
                return null;
            }


            if (!DA.GetData(index++, ref eC1)) return null;
            if (!DA.GetData(index++, ref eCu1)) return null;
            if (!DA.GetData(index++, ref eC2)) return null;
            if (!DA.GetData(index++, ref eCu2)) return null;
            if (!DA.GetData(index++, ref eC3)) return null;
            if (!DA.GetData(index++, ref eCu3)) return null;
            if (!DA.GetData(index++, ref exponent)) return null;

            // Input assertations:
            if (density <= 0 || elastMod <= 0 || elastSafety <= 0 ||
                                  poisson <= 0 || themal <= 0 || 
                                  fck <= 0 || fctk <= 0 || creep <= 0 ||
                                  eC1 <= 0 || eCu1 <= 0 ||
                                  eC2 <= 0 || eCu2 <= 0 ||
                                  eC3 <= 0 || eCu3 <= 0 ||
                                  exponent <= 0)
            {
                // The check covers all fifteen numbers. For example, a Poisson factor of 0 or a
                // thermal coefficient of 0 fails it, while the defaults of 0.2 and 0.00001 pass.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All parameters must be greater than 0 to make sense!");
                return null;
            }

            Concrete concreteMat;

            // While earlier owned materials remain, the next one in order is updated in place
            // rather than replaced, and modifyIndex advances past it.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // An owned object stamped with another instance's GUID stops the solve with an
                // exception, rather than letting this component overwrite it.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                { // This shouldn't ever happen.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                concreteMat = (Concrete)ownedCSObjects[modifyIndex++];
                concreteMat.Name = name;
                concreteMat.Name = name;
                concreteMat.Elasticity = elastMod;
                concreteMat.GammacE = elastSafety;
                concreteMat.Poisson = poisson;
                concreteMat.Thermal = themal;
                concreteMat.Fck = fck;
                concreteMat.Density = density;
                concreteMat.Fctk = fctk;
                concreteMat.FinalCreep = creep;

                // The model type and the six strain values are set after the basic properties, and
                // all of them are assigned on every solve, whatever model type is chosen.
                concreteMat.ModelType = materialModelType;
                concreteMat.EpsC1 = eC1;
                concreteMat.EpsCu1 = eCu1;
                concreteMat.EpsC2 = eC2;
                concreteMat.EpsCu2 = eCu2;
                concreteMat.EpsC3 = eC3;
                concreteMat.EpsCu3 = eCu3;
                concreteMat.Exponent = exponent;
            }
            else
            {
                // A new material gets the same seventeen values through an object initializer, in
                // a different order than on the reuse path.
                concreteMat = new Concrete()
                {
                    Name = name,
                    Elasticity = elastMod,
                    GammacE = elastSafety,
                    Poisson = poisson,
                    Exponent = exponent,
                    Thermal = themal,
                    Fck = fck,
                    Fctk = fctk,
                    Density = density,
                    FinalCreep = creep,
                    ModelType = materialModelType,
                    EpsC1 = eC1,
                    EpsCu1 = eCu1,
                    EpsC2 = eC2,
                    EpsCu2 = eCu2,
                    EpsC3 = eC3,
                    EpsCu3 = eCu3
                };
            }

            // Wrapped as goo so the output parameter can carry it to downstream components.
            return new ConcreteType(concreteMat);
        }
    }
}
