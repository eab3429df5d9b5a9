/*
 * Creates or updates a ConSteel plate thermal load from a name, load case, plate and three
 * temperatures. SolveInstanceDerived reads the six inputs in registration order and rejects input
 * where all temperatures are equal. It then either rewrites the next object this instance already
 * owns or builds a new one, and stamps it with this instance's GUID before wrapping it for output.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Resources.Strings.Loads;
using Rhino.Geometry;
using TeldaVel.Parameters;
using System.Drawing;
using TeldaVel.DataTypes;
using TeldaVel.Util;

namespace TeldaVel.Components.Load
{
    public class PlateThermalComponent
           : Components.General.CSObjectCreatorComponent<ConSteel.ModelObjects.Load.PlateThermal>
    {

        private const string DirParamName = "Direction";

        public PlateThermalComponent() : base(
            PlateThermal.PlateThermalComponent_Name, PlateThermal.PlateThermalNick, PlateThermal.PlateThermalComponent_Description,
                      "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.PlateThermalLoadComponent;


        public override Guid ComponentGuid
        {
            get { return new Guid("d2455ddc-0854-4ded-8056-32888625b66d"); }
        }

        public enum ThermalDirectionUI
        {
            TopBottom = 1,
            LeftRight = 2,
        }

        /// <summary>
        /// SolveInstanceDerived reads these inputs by position, so this order fixes the mapping:
        /// index 3 goes to T1, 4 to T2 and 5 to Tref. All three temperatures default to 20.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramsCount = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
            paramsCount++;

            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramsCount++;

            pManager.AddParameter(new CSPlateParam(), "Plate", "P", "The Plate on which this load should act.",
                GH_ParamAccess.item);
            paramsCount++;

            pManager.AddNumberParameter("T1 [C]", "T1", "Top or left side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20);
            paramsCount++; 

            pManager.AddNumberParameter("T2 [C]", "Y", "Bottom or right side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20);
            paramsCount++;

            pManager.AddNumberParameter("Tref [C]", "Tref", "Environment reference temperature.", GH_ParamAccess.item, 20);
            paramsCount++;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlateThermalParam(),
                "PlateThermal", "PT", "The created ConSteel Plate thermal Load.", GH_ParamAccess.item);
        }


        protected override GH_Goo<ConSteel.ModelObjects.Load.PlateThermal> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            ConSteel.ModelObjects.Load.LoadCase loadCase = null;
            ConSteel.ModelObjects.Structural.Plate plate = null;
            double d0 = 0, d1 = 0, d2 = 0;
            int inputIndex = 0;

            // Any missing input ends the solve with null before any object is touched.
            if (!DA.GetData(inputIndex++, ref name)) { return null; } // Error handling
            if (!DA.GetData(inputIndex++, ref loadCase)) { return null; } // Error handling
            if (!DA.GetData(inputIndex++, ref plate)) { return null; } // Error handling
            if (!DA.GetData(inputIndex++, ref d0)) { return null; } // Error handling
            if (!DA.GetData(inputIndex++, ref d1)) { return null; } // Error handling
            if (!DA.GetData(inputIndex++, ref d2)) { return null; } // Error handling

            // Three equal temperatures count as no load. With the defaults of 20, 20 and 20 the
            // component reports an error until at least one value changes, while T1 = 30 with T2 =
            // Tref = 20 passes.
            if (d0 == d1 && d1 == d2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            ConSteel.ModelObjects.Load.PlateThermal plateThermal = null;
            // While modifyIndex is below the count of owned objects, the object at that index is
            // reused and the index advanced, so each item edits the next previously created object
            // in turn. The owner GUID check throws if that object belongs to another component.
            if(modifyIndex < ownedCSObjects.Count)
            {
                if(ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                plateThermal = (ConSteel.ModelObjects.Load.PlateThermal)ownedCSObjects[modifyIndex++];
                plateThermal.Name      = name;
                plateThermal.LoadCase  = loadCase;
                plateThermal.Plate     = plate;
                // Temperatures are narrowed from double to float here and in the initializer
                // below.
                plateThermal.T1        = (float)d0;
                plateThermal.T2        = (float)d1;
                plateThermal.Tref      = (float)d2;
            } 
            else
            {
                plateThermal = new ConSteel.ModelObjects.Load.PlateThermal
                {
                    LoadCase   = loadCase,
                    Plate      = plate,
                    T1         = (float)d0,
                    T2         = (float)d1,
                    Tref       = (float)d2,
                    Name       = name
                };
            }
            // Ownership is set on both paths, so a newly created object is tied to this instance
            // as well.
            plateThermal.SetOwnerGuid(InstanceGuid, true);
            return new PlateThermalType(plateThermal);
        }
    }

}
