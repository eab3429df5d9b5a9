/*
 * Builds a tapered member definition from a name, start and end heights in mm, a tapering format
 * and an eccentricity adjustment, then outputs it wrapped in TaperedMemberType. SolveInstance
 * reads the five inputs in registration order and rejects non-positive heights with an error. It
 * then constructs a new member on every solve and sets the member's owner GUID to this component's
 * InstanceGuid.
 */
using ConSteel.Constants;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using System.Drawing;
using static TeldaVel.Resources.Strings.Struct.TaperedMember;

namespace TeldaVel.Components
{
    public class TaperingComponent : CSComponent
    {
        public TaperingComponent()
          : base(TaperingComponent_Name, TaperingNick, TaperingComponent_Desc, "Pangolin", "04 | Structural")
        {
        }

        protected override Bitmap Icon => Properties.Resources.TaperedBeamComponent;

        public override Guid ComponentGuid => new Guid("63b6a268-8134-419e-9d08-90d3ab1cb9f4");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = 0;
            // The five inputs are registered in the order SolveInstance reads them, and index
            // tracks the position for the two AddEnumParam calls.
            pManager.AddTextParameter("Name", "N", "Name of the Tapering", GH_ParamAccess.item, "");
            ++index;
            pManager.AddNumberParameter("Start Height [mm]", "SH", "Height of the Tapered beam at the start", GH_ParamAccess.item);
            ++index;
            pManager.AddNumberParameter("End Height [mm]", "EH", "Height of the Tapered beam at the end", GH_ParamAccess.item);
            ++index;
            // The enum inputs default to BottomPlate and None when left unconnected.
            AddEnumParam(pManager, index, "Format", "F", "Format of the Tapering, eg.: bottom, top, symmetric.", GH_ParamAccess.item, TaperingFormat.BottomPlate);
            ++index;
            AddEnumParam(pManager, index, "Eccentricity Adjustment", "EA", "How the tapering should adjust the beams eccentricity. Eg.: SecSmaller: the beam's reference edge will go through the smaller end section's centroid.", GH_ParamAccess.item, TaperedEccAdjustment.None);
            ++index;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new TaperedMemberParam(), TaperingNick, "T", "The created ConSteel tapering.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            TaperingFormat form = TaperingFormat.BottomPlate;
            TaperedEccAdjustment ecc = TaperedEccAdjustment.None;
            double start = 0, end = 0;

            // Any GetData or GetEnumParam call returning false ends the solve with no output.
            if (!DA.GetData(index++, ref name))
                return;
            if (!DA.GetData(index++, ref start))
                return;
            if (!DA.GetData(index++, ref end))
                return;
            if (!GetEnumParam(index++, out form, DA, "Format, F"))
                return;
            if (!GetEnumParam(index++, out ecc, DA, "Eccentricity Adjustment, EA"))
                return;

            // Both heights must be strictly positive. For example, a start of 300 with an end of 0
            // fails here, and no output is set.
            if (start <= 0 || end <= 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Start and end height must be larger 0");
                return;
            }

            // The heights are narrowed from double to float, and null is passed as the first
            // constructor argument.
            TaperedMember tapering = new(null, (float)start, (float)end, form, ecc, name);

            tapering.SetOwnerGuid(InstanceGuid, false);

            // The member is written to output 0, which is the only output.
            DA.SetData(0, new TaperedMemberType(tapering));
        }
    }
}
