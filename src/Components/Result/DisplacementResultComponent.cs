/*
 * Reads a beam, a load combination and a calculation order, then outputs the displacement and
 * rotation components stored for that combination on the beam's first attached result. It also
 * outputs the same data wrapped as a displacement object for building a deformed mesh. The lookup
 * runs in stages: from the beam to its result holders, from the first holder to the combination
 * result matched by InstanceGuid, and from there to the first- or second-order displacement set
 * chosen by the enum. A missing piece at any stage raises an error and returns with the outputs
 * unset. An order value with no case throws.
 */
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.Result;
using TeldaVel.Parameters;
using TeldaVel.Parameters.Result;
using System;
using System.Collections;
using System.Collections.Generic;
using static TeldaVel.Resources.Strings.Loads.LoadCombination;
using static TeldaVel.Resources.Strings.Result.DisplacementResult;
using static TeldaVel.Resources.Strings.Struct.Beam;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components.Result
{
    public class DisplacementResultComponent : CSComponent
    {
        /// <summary>
        /// This single name is used both when registering the enum input and when reading it back,
        /// so the two always agree.
        /// </summary>
        private const string calcOrderParamName = "CalcOrder";

        public override Guid ComponentGuid => new Guid("2240e0e4-1e17-4d61-b15c-021438fdacd2");

        public DisplacementResultComponent()
          : base(DisplacementResultComponent_Name,
                 DisplacementResultComponent_Nick,
                 DisplacementResultComponent_Desc,
                 "Pangolin", "07 | Calculation")
        { }

        protected override Bitmap Icon => Properties.Resources.DeformationResultsComponent;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override IEnumerable<string> Keywords => new string[] { "displacement", "displaced", "deformation", "deformed" };

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = 0;
            // Inputs 0 and 1 are the beam and the load combination. SolveInstance reads them in
            // the same order.
            pManager.AddParameter(new CSBeamParam(), Beam_Nick, "B", "Beam returned from ConSteel.", GH_ParamAccess.item);
            index++;
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item);
            index++;
            // The third input (index 2) is an enum selector that defaults to FirstOrder, so
            // leaving it unconnected gives first-order results.
            AddEnumParam<Components.Calculation.CalcOrder>(pManager, index, calcOrderParamName, "O", "First or second order calculation results.",
                GH_ParamAccess.item, Calculation.CalcOrder.FirstOrder);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The ten outputs are filled by position in SolveInstance. The first nine are number
            // lists, and the last carries the wrapped displacement.
            pManager.AddNumberParameter("Parameters", "P", "Parameters of the result point on the beam's edge.", GH_ParamAccess.list);
            pManager.AddNumberParameter("X [mm]", "X", "Displacement along global X axis, in mm.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Y [mm]", "Y", "Displacement along global Y axis, in mm.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Z [mm]", "Z", "Displacement along global Z axis, in mm.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rx [deg]", "Rx", "Rotation around global X axis, in degrees.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Ry [deg]", "Ry", "Rotation around global Y axis, in degrees.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rz [deg]", "Rz", "Rotation around global Z axis, in degrees.", GH_ParamAccess.list);
            pManager.AddNumberParameter("W [rad/m]", "W", "Warping, in rad/m.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rxx [deg]", "Rxx", "Rotation around local x axis, in degrees.", GH_ParamAccess.list);
            pManager.AddParameter(new DisplacementParam(), "Displacement", "D", "Displacement object, use this to generate a deformed mesh for the beam.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;
            Beam beam = null;
            LoadCombination loadCombination = null;
            // This starting value is replaced by GetEnumParam's out argument before it is used.
            Calculation.CalcOrder calculationOrder = Calculation.CalcOrder.FirstOrder;

            if (!DA.GetData(index++, ref beam))
                return;
            if (!DA.GetData(index++, ref loadCombination))
                return;
            // GetEnumParam fills calculationOrder from input 2. A false return stops the solve,
            // the same way the GetData checks do.
            if (!GetEnumParam(index++, out calculationOrder, DA, calcOrderParamName))
                return;

            // Collects the result objects that refer back to this beam. Zero is an error, and more
            // than one is accepted with a warning.
            var results = beam.GetBackRefHoldersWhere<ConSteel.ModelObjects.Result.BeamResult>();

            if (results.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results: " + beam.InstanceGuid.ToString());
                return;
            }
            else if (results.Count > 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");
            }

var r = results.First();

// Matches the combination by InstanceGuid. SingleOrDefault gives null when there is no match and
// throws if two entries share the GUID.
var loadCombinationResult = r.LoadCombinationResults.SingleOrDefault(lcr => lcr.LoadCombination.InstanceGuid == loadCombination.InstanceGuid);

            if (loadCombinationResult != null)
            {
                int index1 = 0;

                DisplacementResult displacementResult = null;

                // Chooses which stored displacement set to output. For example, SecondOrder reads
                // SecondOrderDisplacement. Any other enum value reaches the default branch and
                // throws, so a new CalcOrder member needs its own case here.
                switch (calculationOrder)
                {
                    case Calculation.CalcOrder.FirstOrder:
                        displacementResult = loadCombinationResult.FirstOrderDisplacement;
                        break;
                    case Calculation.CalcOrder.SecondOrder:
                        displacementResult = loadCombinationResult.SecondOrderDisplacement;
                        break;
                    default:
                        throw new NotImplementedException($"Calculation order of {calculationOrder} is not implemented for this component!");
                }

                // The chosen order's displacement set can be null even when the combination result
                // exists. The error then names the order, the combination and the beam.
                if (displacementResult == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: no {calculationOrder} displacement results for loadcombination {loadCombination.Name} on beam {beam.Name}");
                    return;
                }

                // The parameter list is taken from the result object r, while the eight component
                // lists that follow come from the selected displacement set.
                DA.SetDataList(index1++, r.Parameters);
                DA.SetDataList(index1++, displacementResult.X);
                DA.SetDataList(index1++, displacementResult.Y);
                DA.SetDataList(index1++, displacementResult.Z);
                DA.SetDataList(index1++, displacementResult.Rx);
                DA.SetDataList(index1++, displacementResult.Ry);
                DA.SetDataList(index1++, displacementResult.Rz);
                DA.SetDataList(index1++, displacementResult.W);
                DA.SetDataList(index1++, displacementResult.Rxx);
                // The whole displacement set is wrapped once in DisplacementType for the tenth
                // output.
                DA.SetData(index1++, new DisplacementType(displacementResult));

            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results for the specified load combination: " + beam.InstanceGuid.ToString());
                return;
            }
        }
    }
}
