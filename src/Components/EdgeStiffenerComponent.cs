/*
 * Builds a single- or double-folded edge stiffener from Grasshopper inputs and outputs it wrapped
 * for use inside a section. RegisterInputParams declares seven inputs in a fixed order, and
 * SolveInstance reads them back by a counter in that same order, so reordering one method means
 * changing the other. Type then chooses which constructor receives the fold values. The second
 * fold's length, angle and radius are read in every case but are passed on only for the
 * double-folded type.
 */
using ConSteel.ModelObjects.Sections;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes.Structure;
using TeldaVel.Parameters.Structure;
using TeldaVel.Resources;
using System;
using System.Drawing;
using TeldaVel.Resources.Strings.Struct;

using Struct = ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Structural;
using static TeldaVel.Resources.Strings.Struct.EdgeStiffener;


namespace TeldaVel.Components
{
    public class EdgeStiffenerComponent : CSComponent
    {
        public EdgeStiffenerComponent()
          : base(EdgeStiffenerComponent_Name, EdgeStiffenerNick, EdgeStiffenerComponent_Desc, "Pangolin", "03 | Section")
        {
        }

        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved definitions to this component;
        /// changing it stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9a705e33-2efb-4c8e-aa63-22331fc697fa");

        protected override Bitmap Icon => Properties.Resources.EdgeStiffenerComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // AddEnumParam receives paramIndex explicitly, so the counter must rise after every
            // add to keep each input at the slot SolveInstance reads.
            int paramIndex = 0;
            // With every default left in place, the result is a single fold of 20 mm at 90 degrees
            // with a 4 mm radius.
            AddEnumParam<ConSteel.Constants.EdgeStiffnerType>(pManager, paramIndex, "Type", "T", "Single or double folded edge stiffener type specification.", GH_ParamAccess.item, ConSteel.Constants.EdgeStiffnerType.SingleFolded);
            paramIndex++;

            pManager.AddNumberParameter("B1 [mm]", "B1", "Length of the first fold in mm-s.", GH_ParamAccess.item, 20.0);
            paramIndex++;
            pManager.AddNumberParameter("Angle1 [deg]", "A1", "Angle of the first fold in degrees.", GH_ParamAccess.item, 90);
            paramIndex++;
            pManager.AddNumberParameter("R1 [mm]", "R1", "Radius of the first fold in mm-s.", GH_ParamAccess.item, 4.0);
            paramIndex++;

            // The second-fold inputs always exist, even for the single-folded type, so every input
            // index stays fixed whatever Type is set to.
            pManager.AddNumberParameter("B2 [mm]", "B2", "Length of the second fold in mm-s. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 20.0);
            paramIndex++;
            pManager.AddNumberParameter("Angle2 [deg]", "A2", "Angle of the second fold in degrees. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 90);
            paramIndex++;
            pManager.AddNumberParameter("R2 [mm]", "R2", "Radius of the second fold in mm-s. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 4.0);
            paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStiffenerParam(), EdgeStiffenerNick, "S", "The created ConSteel edge stiffener. Note: you can not send this object directly to ConSteel, it will be sent automatically as part of a section if any.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int paramIndex = 0;
            ConSteel.Constants.EdgeStiffnerType edgeStiffnerType = ConSteel.Constants.EdgeStiffnerType.SingleFolded;
            double b1 = 0.0, b2 = 0.0, a1 = 0.0, a2 = 0.0, r1 = 0.0, r2 = 0.0;
            // Reads follow the registration order Type, B1, A1, R1, B2, A2, R2. The first read
            // that fails returns at once and leaves the output unset for this solve.
            if (!GetEnumParam(paramIndex++, out edgeStiffnerType, DA, "Type, T")) return;
            if (!DA.GetData(paramIndex++, ref b1)) return;
            if (!DA.GetData(paramIndex++, ref a1)) return;
            if (!DA.GetData(paramIndex++, ref r1)) return;
            if (!DA.GetData(paramIndex++, ref b2)) return;
            if (!DA.GetData(paramIndex++, ref a2)) return;
            if (!DA.GetData(paramIndex++, ref r2)) return;

            SecDraft_EdgeStiffener edgeStiffener;
            switch (edgeStiffnerType)
            {
                case ConSteel.Constants.EdgeStiffnerType.DoubleFolded:
                    // Each double is narrowed to float for the constructor. For example, 20.0
                    // passes as 20f, and precision beyond about seven significant digits is lost.
                    edgeStiffener = new SecDraft_EdgeStiffener((float)b1, (float)a1, (float)r1, (float)b2, (float)a2, (float)r2);
                    DA.SetData(0, new EdgeStiffenerType(edgeStiffener));
                    break;
                case ConSteel.Constants.EdgeStiffnerType.SingleFolded:
                    edgeStiffener = new SecDraft_EdgeStiffener((float)b1, (float)a1, (float)r1);
                    DA.SetData(0, new EdgeStiffenerType(edgeStiffener));
                    break;
                default:
                    // Reached only for an enum value outside the two handled cases, and no output
                    // is set.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: unexpected error, edgeStiffnerType was not recognized");
                    break;
            }
        }
    }
}
