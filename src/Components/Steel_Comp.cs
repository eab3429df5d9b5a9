/*
 * Creates or updates a steel material from a name and eleven numbers: density, elastic modulus,
 * Poisson factor, two thermal expansion coefficients, yield and ultimate strengths below and above
 * a thickness limit, and the two thickness limits. Inputs are read in registration order, and a
 * missing one ends the solve with null. Every number must be strictly positive, or the component
 * reports an error and outputs nothing. The component reuses the next object it owns when one is
 * available and otherwise builds a new material.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

using TeldaVel.Parameters;

using ConSteel;
using ConSteelModel = ConSteel.ModelObjects;
using ConTr = ConSteel.Constants;
using ConSteelMath = ConSteel.MathObjects;
using TeldaVel.DataTypes;
using TeldaVel.Util;

namespace TeldaVel.Components {
    public class CSSteelComponent : CSObjectCreatorComponent<ConSteelModel.Structural.ISteel> {
        public CSSteelComponent()
          : base("Create Steel", "CSSteel", "Creates a steel material object in ConSteel model", "Pangolin", "Structural") {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.SteelComponent;

        public override Guid ComponentGuid => new Guid("72ecdda8-91ad-43f7-8943-5e61dd294476");
        
        /// <summary>
        /// The name has no default and must be wired. The numeric defaults let a material be made
        /// from a name alone, for example a yield strength of 235 N/mm2 up to the 40 mm limit and
        /// 215 N/mm2 above it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddTextParameter("Name", "N", "Name of the steel material", GH_ParamAccess.item);
            pManager.AddNumberParameter("Density [kg/m3]", "D", "Density, in kg/m3", GH_ParamAccess.item, 7850.0);
            pManager.AddNumberParameter("ElasticModulus [N/mm2]", "E", "Elastic modulus, in N/mm2", GH_ParamAccess.item, 210000.0);
            pManager.AddNumberParameter("PoissonFactor", "V", "Poisson factor", GH_ParamAccess.item, 0.3);
            pManager.AddNumberParameter("ThermalExp [1/°C]", "TE", "Thermal expansion coefficient, in 1/°C", GH_ParamAccess.item, 0.000012);
            pManager.AddNumberParameter("ThermalExpFire [1/°C]", "TEF", "Thermal expansion coefficient in fire situation, in 1/°C", GH_ParamAccess.item, 0.000014);
            pManager.AddNumberParameter("Fy1 [N/mm2]", "Fy1", "Yield strength, under thickness limit, in N/mm2", GH_ParamAccess.item, 235.0);
            pManager.AddNumberParameter("Fy2 [N/mm2]", "Fy2", "Yield strength, over thickness limit, in N/mm2", GH_ParamAccess.item, 215.0);
            pManager.AddNumberParameter("Fu1 [N/mm2]", "Fu1", "Ultimate strength, under thickness limit, in N/mm2", GH_ParamAccess.item, 360.0);
            pManager.AddNumberParameter("Fu2 [N/mm2]", "Fu2", "Ultimate strength, over thickness limit, in N/mm2", GH_ParamAccess.item, 360.0);
            pManager.AddNumberParameter("ThicknessY [mm]", "TY", "Thickness limit for yield strength, in mm", GH_ParamAccess.item, 40.0);
            pManager.AddNumberParameter("ThicknessU [mm]", "TU", "Thickness limit for ultimate strength, in mm", GH_ParamAccess.item, 40.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSSteelParam(), "CSSteel", "S", "The created ConSteel steel material.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteelModel.Structural.ISteel> SolveInstanceDerived(IGH_DataAccess DA) {
            // Each read moves the index on, so the order below must match RegisterInputParams
            // exactly.
            int nextInput = 0;

            string _name = null;
            // This one chained assignment sets every numeric local to 0, so all of them are
            // definitely assigned before they are passed by ref.
            double _density = 0, _elasticity, _poisson, _thermal = 0, _thermalFire = 0, _fy1, _fy2, _fu1, _fu2, _thicknessY, _thicknessU = _thicknessY = _fu2 = _fu1 = _fy2 = _fy1 = _thermalFire = _thermal = _poisson = _elasticity = _density;


            // The name is read first, and because it has no default, an unwired name stops the
            // solve here.
            if (!DA.GetData<string>(nextInput++, ref _name)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _density)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _elasticity)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _poisson)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _thermal)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _thermalFire)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fy1)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fy2)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fu1)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fu2)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _thicknessY)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _thicknessU)) {
                return null;
            }

            // A zero or negative value in any field rejects the whole material. For example, a
            // Poisson factor of 0 fails here even when the other ten values are valid.
            if (_density <= 0 ||
                _elasticity <= 0 ||
                _poisson <= 0 ||
                _thermal <= 0 ||
                _thermalFire <= 0 ||
                _fy1 <= 0 ||
                _fy2 <= 0 ||
                _fu1 <= 0 ||
                _fu2 <= 0 ||
                _thicknessY <= 0 ||
                _thicknessU <= 0)

            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All parameters must be greater than 0 to make sense!");
                return null;
            }




            ConSteelModel.Structural.Steel cSObject;

            // Reuse path: after the owner GUID check, the owned object at modifyIndex is updated
            // field by field, and the index moves on so the next iteration takes the next owned
            // object.
            if (modifyIndex < ownedCSObjects.Count) {
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                cSObject = (ConSteelModel.Structural.Steel)ownedCSObjects[modifyIndex++];
                cSObject.Name = _name;
                cSObject.Name = _name;
                cSObject.Elasticity = _elasticity;
                cSObject.Poisson = _poisson;
                cSObject.Thermal = _thermal;
                cSObject.ThermalFire = _thermalFire;
                cSObject.Density = _density;
                cSObject.Fy1 = _fy1;
                cSObject.Fy2 = _fy2;
                cSObject.Fu1 = _fu1;
                cSObject.Fu2 = _fu2;
                cSObject.ThicknessY = _thicknessY;
                cSObject.ThicknessU = _thicknessU;
            }
            else {
                // Density is passed here after the two thermal coefficients, not second as it is
                // read, so this argument list keeps its own order rather than the input order.
                cSObject = new ConSteelModel.Structural.Steel(
                    _name,
                    _elasticity,
                    _poisson,
                    _thermal,
                    _thermalFire,
                    _density,
                    _fy1,
                    _fy2,
                    _fu1,
                    _fu2,
                    _thicknessY,
                    _thicknessU);
            }
            // The concrete Steel is wrapped as the output value, which the generic signature
            // exposes as ISteel.
            return new CSSteelType(cSObject);
        }
    }
    }
