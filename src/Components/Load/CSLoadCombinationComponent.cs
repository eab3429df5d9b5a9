/*
 * Builds a load combination object from Grasshopper inputs: a name, a list of load cases with a
 * matching list of factors, a combination type, several analysis flags and optional result
 * settings. RegisterInputParams fixes the input order, and SolveInstanceDerived reads the inputs
 * back by index, so the two must change together. On each solve the inputs are checked first. If
 * an owned object remains at modifyIndex it is reused and its old case items are detached;
 * otherwise a new combination is made. Each case is then paired with the factor at the same
 * position, the owner GUID is set and the result is wrapped for output.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Calculation.Analysis;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using ConSteel.ModelObjects.Load;
using System.Collections.Generic;
using System;
using TeldaVel.Parameters.Calculation.Analysis;
using TeldaVel.Util;
using LoadCombination = TeldaVel.Resources.Strings.Loads.LoadCombination;
using ConSteel.Constants;

namespace TeldaVel.Components.Load
{
    /// <summary>
    /// Produces ConSteel LoadCombination objects; modifyIndex, ownedCSObjects and the enum
    /// parameter helpers used below come from the inherited creator component.
    /// </summary>
    public class CSLoadCombinationComponent : CSObjectCreatorComponent<ConSteel.ModelObjects.Load.LoadCombination>
    {
        public CSLoadCombinationComponent() : base(LoadCombination.LoadCombinationComponent_Name,
                                                    LoadCombination.LoadCombinationNick, 
                                                    LoadCombination.LoadCombinationComponent_Desc, 
                                                    "Pangolin",
                                                    "05 | Load")
        {
        }

        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// Builds the GUID from a resource string on each access; ComponentGuid returns this same
        /// value, so the identity can be read without an instance.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(LoadCombination.LoadCombinationComponent_Guid);

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadCombinationComponent;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // i counts the inputs registered so far, so it is the index of the next one:
            // AddEnumParam gets 3 for Type, and pManager[i] at the end marks index 9,
            // ResultSettings, as optional.
            int i = 0;


            pManager.AddTextParameter(LoadCombination.Name_Name, LoadCombination.Name_NickName,
                                           LoadCombination.Name_Description, GH_ParamAccess.item, "");
            i++;

            pManager.AddParameter(new CSLoadCaseParam(), LoadCombination.LoadCases_Name, LoadCombination.LoadCases_NickName,
                                                         LoadCombination.LoadCases_Description, GH_ParamAccess.list);
            i++;

            pManager.AddNumberParameter(LoadCombination.Factors_Name, LoadCombination.Factors_NickName,
                                                                      LoadCombination.Factors_Description, GH_ParamAccess.list);
            i++;

            AddEnumParam<LoadCombinationType>(pManager, i, LoadCombination.Type_Name, LoadCombination.Type_NickName, LoadCombination.Type_Description, GH_ParamAccess.item, LoadCombinationType.eStd);
            i++;

            pManager.AddBooleanParameter(LoadCombination.Calculate_Name, LoadCombination.Calculate_NickName, LoadCombination.Calculate_Description, GH_ParamAccess.item, true);
            i++;

            pManager.AddBooleanParameter(LoadCombination.FirstOrder_Name, LoadCombination.FirstOrder_NickName, LoadCombination.FirstOrder_Description, GH_ParamAccess.item, true);
            i++;

            pManager.AddBooleanParameter(LoadCombination.SecondOrder_Name, LoadCombination.SecondOrder_NickName, LoadCombination.SecondOrder_Description, GH_ParamAccess.item, false);
            i++;

            pManager.AddIntegerParameter(LoadCombination.EigenValueNum_Name, LoadCombination.EigenValueNum_NickName, LoadCombination.EigenValueNum_Description, GH_ParamAccess.item, 0);
            i++;

            pManager.AddBooleanParameter(LoadCombination.BucklingSensitivity_Name, LoadCombination.BucklingSensitivity_NickName, LoadCombination.BucklingSensitivity_Description, GH_ParamAccess.item, false);
            i++;

            pManager.AddParameter(new ResultSettingsParam(), LoadCombination.ResultSettings_Name, LoadCombination.ResultSettings_NickName, LoadCombination.ResultSettings_Description, GH_ParamAccess.item);
            pManager[i].Optional = true;
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombination.Output_LoadCombinationName, LoadCombination.Output_LoadCombinationNickName, LoadCombination.Output_LoadCombinationDescription, GH_ParamAccess.item);
        }
        protected override GH_Goo<ConSteel.ModelObjects.Load.LoadCombination> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            List<TeldaVel.DataTypes.LoadCaseType> cases = new List<TeldaVel.DataTypes.LoadCaseType>();
            List<double> factors = new List<double>();
            LoadCombinationType type;
            bool calculate = true;
            bool firstOrder = true;
            bool secondOrder = false;
            int eigenValueNum = 0;
            bool buckling = false;
            ResultSettings resultSettings = null;

            {
                int paramIndex = 0;

                // paramIndex advances in the same order as the registrations; any required input
                // that yields no data makes the solve return null, with no object built or
                // modified.
                if (!DA.GetData(paramIndex++, ref name)) return null;
                if (!DA.GetDataList(paramIndex++, cases)) return null;
                if (!DA.GetDataList(paramIndex++, factors)) return null;
                if (!GetEnumParam(paramIndex++, out type, DA, "Type")) return null;
                if (!DA.GetData(paramIndex++, ref calculate)) return null;
                if (!DA.GetData(paramIndex++, ref firstOrder)) return null;
                if (!DA.GetData(paramIndex++, ref secondOrder)) return null;
                if (!DA.GetData(paramIndex++, ref eigenValueNum)) return null;
                if (!DA.GetData(paramIndex++, ref buckling)) return null;
                // The result is not checked because ResultSettings is optional; when nothing
                // arrives, resultSettings stays null and a default is made below.
                DA.GetData(paramIndex++, ref resultSettings);

                // Cases and factors must have equal lengths because the loop below indexes factors
                // by the case index; for example, 3 cases with 2 factors stop here with an error
                // instead of reaching factors[2].
                if (cases.Count != factors.Count)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, LoadCombination.NumberErrorMessage);
                    return null;
                }

                // A negative count only raises a warning; the value is still written to the
                // combination.
                if (eigenValueNum < 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, LoadCombination.NegativeEigenValueWarningMessage);
                }

                if (resultSettings == null)
                {
                    resultSettings = new ResultSettings();
                    ((ModelObject)resultSettings).SetOwnerGuid(InstanceGuid);
                }
            }

            ConSteel.ModelObjects.Load.LoadCombination csOut;

            // While earlier-created objects remain at modifyIndex, one is reused and modifyIndex
            // is advanced; otherwise a new combination is constructed with the same settings.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    // A reused object must belong to this component instance; any other owner is
                    // treated as a hard failure.
                    throw new Exception(LoadCombination.MismatchGuidExceptionMessage);
                }
                csOut = (ConSteel.ModelObjects.Load.LoadCombination)ownedCSObjects[modifyIndex++];
                csOut.Name = name;
                csOut.Type = type;
                csOut.Calculate = calculate;
                csOut.FirstOrder = firstOrder;
                csOut.SecondOrder = secondOrder;
                csOut.EigenValueNum = eigenValueNum;
                csOut.BucklingSensitivity = buckling;
                csOut.ResultSettings = resultSettings;
                // Each LoadCombItem that refers back to this combination through a CombBase
                // reference has its combination and case cleared, so only the items rebuilt in the
                // loop below stay linked to it.
                foreach (var cmbItem in ((ModelObject)csOut).GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.CombBase))
                {
                    cmbItem.LoadCombination = null;
                    cmbItem.LoadCase = null;
                }
            }
            else
            {
                csOut = new ConSteel.ModelObjects.Load.LoadCombination(name, type)
                {
                    Calculate = calculate,
                    FirstOrder = firstOrder,
                    SecondOrder = secondOrder,
                    EigenValueNum = eigenValueNum,
                    BucklingSensitivity = buckling,
                    ResultSettings = resultSettings
                };
            }

            for (int i = 0; i < cases.Count; i++)
            {
                // The item is not stored here; factors[i] goes with cases[i], so cases A, B with
                // factors 1.35, 1.5 give the items A with 1.35 and B with 1.5.
                new LoadCombItem(csOut, cases[i].Value, factors[i]);
            }

            ((ModelObject)csOut).SetOwnerGuid(InstanceGuid, true);

            return new TeldaVel.DataTypes.LoadCombinationType(csOut);
        }
    }
}
