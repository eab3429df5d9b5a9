/*
 * Assembles an intermediate stiffener from twelve Grasshopper inputs, all with defaults, and
 * outputs it wrapped for use as part of a section. Every value goes to a single constructor
 * whatever the type, so inputs that suit only some types, such as R, D and Alpha, are still sent
 * for the others. One PositionFrom setting governs how both X and X2 are read, and X2 with
 * PlateSide2 concern only a doubled stiffener. The only checks here are whether each input could
 * be read; the component itself applies no range limits.
 */
using ConSteel.ModelObjects.Sections;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.Parameters.Structure;
using TeldaVel.Resources.Strings.Struct;
using System;
using System.Drawing;
using System.Linq;
using ConSteel;
using Constants = ConSteel.Constants;

namespace TeldaVel.Components
{
    public class IntermediateStiffenerComponent : CSComponent
    {
        public IntermediateStiffenerComponent()
          : base(IntermediateStiffener.IntermediateStiffenerComponent_Name, IntermediateStiffener.IntermediateStiffenerNick, IntermediateStiffener.IntermediateStiffenerComponent_Desc, "Pangolin", "03 | Section")
        {
        }

        public override Guid ComponentGuid => new Guid("b271cae4-5260-414c-a80a-61f8c47c9a61");

        protected override Bitmap Icon => Properties.Resources.IntermedierStiffenerComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // AddEnumParam takes paramIndex explicitly, so the counter must rise after every add,
            // numeric inputs included, for the enum inputs to land on the slots SolveInstance
            // reads.
            int paramIndex = 0;
            // The default is Rounded. With all defaults the result is a single rounded stiffener
            // at the middle of the segment, facing the POS side.
            AddEnumParam<ConSteel.Constants.IntermediateStiffnerType>(pManager, paramIndex, "Type", "T", "Rounded, triangle or plated intermediate stiffener type specification.", GH_ParamAccess.item, Constants.IntermediateStiffnerType.Rounded);
            paramIndex++;

            pManager.AddNumberParameter("L [mm]", "L", "Length of the intermediate stiffener, as measured along the stiffened plate segments axis, in mm-s.", GH_ParamAccess.item, 6);
            paramIndex++;
            pManager.AddNumberParameter("R [mm]", "R", "Radius of the stiffener, if rounded type, in mm-s.", GH_ParamAccess.item, 2);
            paramIndex++;
            pManager.AddNumberParameter("H [mm]", "H", "Height of the stiffener, in mm-s.", GH_ParamAccess.item, 6);
            paramIndex++;
            pManager.AddNumberParameter("D [mm]", "D", "Diameter of the stiffener, if rounded type, mm-s.", GH_ParamAccess.item, 6);
            paramIndex++;
            pManager.AddNumberParameter("Alpha [deg]", "A", "Angle of the plates if plated type, in degrees.", GH_ParamAccess.item, 15);
            paramIndex++;
            AddEnumParam<ConSteel.Constants.PlateSide>(pManager, paramIndex, "PlateSide", "PS", "Specifies which side of the plate the stiffener should face.", GH_ParamAccess.item, ConSteel.Constants.PlateSide.POS);
            paramIndex++;
            // The constructor takes a single PositionFrom value, so X and X2 cannot be interpreted
            // in different ways.
            AddEnumParam<ConSteel.Constants.eEnd>(pManager, paramIndex, "PositionFrom", "PF", "Specifies how to interpret the following position value. Relative expects a value between 0.0 and 1.0, with 0 meaning at the start, 0.5 meaning halfway, etc. Otherwise in mm-s.", GH_ParamAccess.item, ConSteel.Constants.eEnd.Relative);
            paramIndex++;
            pManager.AddNumberParameter("X [mm or ratio]", "X", "Position of the stiffener's center along the stiffened plate segment's axis. The PositionFrom parameter specifies how to interpret the value.", GH_ParamAccess.item, 0.5);
            paramIndex++;
            pManager.AddBooleanParameter("Doubled", "Do", "Set to true, if you wish to create a double intermediate stiffener.", GH_ParamAccess.item, false);
            paramIndex++;
            // X2 keeps a default even when Doubled is false, so its read still succeeds and the
            // value is passed along unchanged.
            pManager.AddNumberParameter("X2 [mm or ratio]", "X2", "Position of the optional second stiffener's center along the stiffened plate segment's axis if this is a double stiffener. The PositionFrom parameter specifies how to interpret the value, but this value always understood from the first stiffener, not from the segment point.", GH_ParamAccess.item, 0.25);
            paramIndex++;
            AddEnumParam<ConSteel.Constants.PlateSide>(pManager, paramIndex, "PlateSide2", "PS2", "Specifies which side of the plate the optional second stiffener should face, if this is a double stiffener.", GH_ParamAccess.item, ConSteel.Constants.PlateSide.POS);
            paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new IntermediateStiffenerParam(), IntermediateStiffener.IntermediateStiffenerNick, "S", "The created ConSteel intermediate stiffener. Note: you can not send this object directly to ConSteel, it will be sent automatically as part of a section if any.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int paramIndex = 0;
            // These initial values only satisfy definite assignment. Each one is replaced by a
            // successful read, or the solve returns before it is used.
            double l = 0.0, r = 0.0, d = 0.0, x = 0.0, h = 0.0, angle = 0.0, x2 = 0.0;
            bool doubleStiffener = false;
            ConSteel.Constants.IntermediateStiffnerType type = Constants.IntermediateStiffnerType.Rounded;
            ConSteel.Constants.eEnd positionFrom = ConSteel.Constants.eEnd.Relative;
            ConSteel.Constants.PlateSide plateSide = ConSteel.Constants.PlateSide.POS;
            ConSteel.Constants.PlateSide plateSide2 = ConSteel.Constants.PlateSide.POS;

            // Reads mirror registration: Type, L, R, H, D, Alpha, PlateSide, PositionFrom, X,
            // Doubled, X2, PlateSide2. Any failure returns and leaves the output unset.
            if (!GetEnumParam(paramIndex++, out type, DA, "Type, T")) return;
            if (!DA.GetData(paramIndex++, ref l)) return;
            if (!DA.GetData(paramIndex++, ref r)) return;
            if (!DA.GetData(paramIndex++, ref h)) return;
            if (!DA.GetData(paramIndex++, ref d)) return;
            if (!DA.GetData(paramIndex++, ref angle)) return;
            if (!GetEnumParam(paramIndex++, out plateSide, DA, "PlateSide, PS")) return;
            if (!GetEnumParam(paramIndex++, out positionFrom, DA, "PositionFrom, PF")) return;
            if (!DA.GetData(paramIndex++, ref x)) return;
            if (!DA.GetData(paramIndex++, ref doubleStiffener)) return;
            if (!DA.GetData(paramIndex++, ref x2)) return;
            if (!GetEnumParam(paramIndex++, out plateSide2, DA, "PlateSide2, PS2")) return;

            // The constructor order differs from the input order. It takes position source, X and
            // side first, then type, then the dimensions as D, L, H, Alpha, R, and last the
            // doubling flag, X2 and the second side. Each double is narrowed to float, so 0.5
            // passes unchanged while 0.1 becomes the nearest float.
            SecDraft_IntermediateStiffener intermediateStiffener = new SecDraft_IntermediateStiffener(positionFrom, (float)x, plateSide, type, (float)d, (float)l, (float)h, (float)angle, (float)r, doubleStiffener, (float)x2, plateSide2);
            // Output slot 0 is the only output, and each solve that gets this far produces a new
            // stiffener object.
            DA.SetData(0, new DataTypes.Structure.IntermediateStiffenerType(intermediateStiffener));
        }
    }
}
