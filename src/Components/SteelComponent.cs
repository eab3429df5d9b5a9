/*
 * Builds a ConSteel steel material from a name and eleven numeric properties and outputs it
 * wrapped in a SteelType. The numeric inputs have defaults, such as 7850 kg/m3 density, 210000
 * N/mm2 elastic modulus and 235/215 N/mm2 yield strengths, but the name has none. After all inputs
 * are read, each numeric value must be strictly positive; otherwise an error is shown and nothing
 * is output. Values that pass either overwrite the next steel this instance owns or go into a new
 * Steel.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ConSteelClassLib;

using GH_IO.Serialization;

using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects;

using TeldaVel.Components.General;
using TeldaVel.Util;

using Ss = TeldaVel.Resources.Strings.Struct.Steel;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;

namespace TeldaVel.Components
{
    public class SteelComponent : CSObjectCreatorComponent<ISteel>
    {
        public SteelComponent() : base(Ss.SteelComponent_Name, Ss.SteelNick, Ss.SteelComponent_Desc, "Pangolin", "02 | Material")
        { }
        /// <summary>
        /// Secondary exposure places the component in the second group of its Grasshopper ribbon
        /// section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.SteelComponent;
        public override Guid ComponentGuid => new Guid("72ecdda8-91ad-43f7-8943-5e61dd294476");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The name has no default, so when it is unconnected GetData fails and the solve
            // returns null.
            pManager.AddTextParameter("Name", "N", "Name of the steel material", GH_ParamAccess.item);
            pManager.AddNumberParameter("Density [kg/m3]", "D", "Density, in kg/m3", GH_ParamAccess.item, 7850);
            pManager.AddNumberParameter("ElasticModulus [N/mm2]", "E", "Elastic modulus, in N/mm2", GH_ParamAccess.item, 210000);
            pManager.AddNumberParameter("PoissonFactor", "V", "Poisson factor", GH_ParamAccess.item, 0.3);
            pManager.AddNumberParameter("ThermalExp [1/°C]", "TE", "Thermal expansion coefficient, in 1/°C", GH_ParamAccess.item, 0.000012);
            pManager.AddNumberParameter("ThermalExpFire [1/°C]", "TEF", "Thermal expansion coefficient in fire situation, in 1/°C", GH_ParamAccess.item, 0.000014);
            // Fy1 applies below the ThicknessY limit and Fy2 above it, and Fu1 and Fu2 pair with
            // ThicknessU in the same way.
            pManager.AddNumberParameter("Fy1 [N/mm2]", "Fy1", "Yield strength, under thickness limit, in N/mm2", GH_ParamAccess.item, 235);
            pManager.AddNumberParameter("Fy2 [N/mm2]", "Fy2", "Yield strength, over thickness limit, in N/mm2", GH_ParamAccess.item, 215);
            pManager.AddNumberParameter("Fu1 [N/mm2]", "Fu1", "Ultimate strength, under thickness limit, in N/mm2", GH_ParamAccess.item, 360);
            pManager.AddNumberParameter("Fu2 [N/mm2]", "Fu2", "Ultimate strength, over thickness limit, in N/mm2", GH_ParamAccess.item, 360);
            pManager.AddNumberParameter("ThicknessY [mm]", "TY", "Thickness limit for yield strength, in mm", GH_ParamAccess.item, 40);
            pManager.AddNumberParameter("ThicknessU [mm]", "TU", "Thickness limit for ultimate strength, in mm", GH_ParamAccess.item, 40);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSteelParam(), Ss.SteelNick, "S", "The created ConSteel steel material.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ISteel> SolveInstanceDerived(IGH_DataAccess DA)
        {
            //Read the input parameters:
            #region input params read
            int index = 0;

            string sName = default;

            double dens = default;
            double emod = default;
            double psn = default;
            double temp = default;
            double tempF = default;
            double fY1 = default;
            double fY2 = default;
            double fU1 = default;
            double fU2 = default;
            double thY = default;
            double thU = default;

            // Inputs are read in registration order, and the first failed read ends the solve with
            // null before any validation runs.
            if (!DA.GetData(index++, ref sName)) { return null; }

            if (!DA.GetData(index++, ref dens)) return null;
            if (!DA.GetData(index++, ref emod)) return null;
            if (!DA.GetData(index++, ref psn)) return null;
            if (!DA.GetData(index++, ref temp)) return null;
            if (!DA.GetData(index++, ref tempF)) return null;
            if (!DA.GetData(index++, ref fY1)) return null;
            if (!DA.GetData(index++, ref fY2)) return null;
            if (!DA.GetData(index++, ref fU1)) return null;
            if (!DA.GetData(index++, ref fU2)) return null;
            if (!DA.GetData(index++, ref thY)) return null;
            if (!DA.GetData(index++, ref thU)) return null;
            #endregion
            // A value of zero or below in any field rejects the whole material, including the
            // Poisson factor and both thermal coefficients. For example, Poisson 0 with every
            // other value at its default gives the error and null output, while Poisson 0.3
            // passes.
            if (dens <= 0 || emod <= 0 || psn <= 0 || temp <= 0 || tempF <= 0 || fY1 <= 0 || fY2 <= 0 || fU1 <= 0 || fU2 <= 0 || thY <= 0 || thU <= 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All parameters must be greater than 0 to make sense!");
                return null;
            }

            //Create the Steel object, either initialize a new, or overwrite the existing one.
            Steel css;
            // if the object exists, overwrite its fields:
            if (modifyIndex < ownedCSObjects.Count)
            {
                // If an owned object's OwnerGuid differs from this instance's GUID, the solve
                // throws instead of overwriting that object.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                // The cast to Steel gives the setters below access to the concrete properties, and
                // modifyIndex moves on to the next owned object.
                css = ownedCSObjects[modifyIndex++] as Steel;
                css.Name = sName;

                css.Name = sName;
                css.Elasticity = emod;
                css.Poisson = psn;
                css.Thermal = temp;
                css.ThermalFire = tempF;
                css.Density = dens;
                css.Fy1 = fY1;
                css.Fy2 = fY2;
                css.Fu1 = fU1;
                css.Fu2 = fU2;
                css.ThicknessY = thY;
                css.ThicknessU = thU;
            }
            // otherwise create a new one:
            else css = new Steel(sName, emod, psn, temp, tempF, dens, fY1, fY2, fU1, fU2, thY, thU);

            // The steel, whether reused or new, is wrapped in a SteelType so it can travel through
            // the CSSteelParam output.
            return new DataTypes.SteelType(css);
        }
    }
}
