/*
 * Holds the retired load-transfer-surface creator, hidden in the "05 | Load" panel. It builds on
 * the generic object-creator base typed to LoadTransferSurface. It registers ten inputs (a name, a
 * polygon, beam selection, eccentricity and distribution switches) and one surface output.
 * SolveInstanceDerived, the hook the base class calls, only raises an error and returns null
 * instead of building a surface. Its labels are inline literals, while the other components draw
 * theirs from resources.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using System;
using static TeldaVel.Resources.Strings.Loads.LTS;
using ConSteel.ModelObjects.Load;

namespace TeldaVel.Components.OldComponents.Obsolete
{
    [System.Obsolete]
    public class CSLoadTransferSurfaceComponentOBSOLETE : CSObjectCreatorComponent<LoadTransferSurface>
    {      
        public CSLoadTransferSurfaceComponentOBSOLETE()
                               : base(LoadTransferSurfaceComponent_Name, LoadTransferSurfaceNick, LoadTransferSurfaceComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // pos follows the index of the next input; it matters only where it marks a parameter
            // as optional below.
            int pos = 0;

            pManager.AddTextParameter("Name", "N", "Name of the created object in ConSteel model.", GH_ParamAccess.item, "");
            pos++;

            pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "The ConSteel Polygon which describes the load transfer surface.", GH_ParamAccess.item);
            pos++;

            pManager.AddBooleanParameter("SelectedBeams", "SB", "If set to true, only the beams provided in the next parameter will be considered for load distribution. If set to false, the next parameter is not taken into account.", GH_ParamAccess.item, false);
            pos++;

            pManager.AddParameter(new CSBeamParam(), "Beams", "B", "If SelectedBeams is true, the load will only be distributed to the beams specified here." +
                "If SelectedBeams is false, this is param is not taken into account, and ConSteel will distribute the load among all beams overlapping the surface.", GH_ParamAccess.list);
            // At this point pos is 3 (Name 0, Polygon 1, SelectedBeams 2), so the Beams list
            // becomes optional. Adding or moving an input above it would make a different
            // parameter optional.
            pManager[pos].Optional = true;
            pos++;

            // Eccentricity defaults to 0 and uniform distribution to true. The four
            // point-selection flags that follow all default to false.
            pManager.AddNumberParameter("EccZ [mm]", "EZ", "Load eccentricity in Z direction in mm-s.", GH_ParamAccess.item, 0);
            pos++;

            pManager.AddBooleanParameter("UniformDistribution", "UD", "If set to true, the loads will be uniformly distributed", GH_ParamAccess.item, true);
            pos++;

            pManager.AddBooleanParameter("EndPtsLoadedBars", "EP", "If set to true, for purposes of load distribution, the endpoints of bars are taken into account. " +
                "(Including common points of continous bars). Only has effect if UniformDistribution is false.", GH_ParamAccess.item, false);
            pos++;

            pManager.AddBooleanParameter("IntPtsLoadedBars", "IB", "If set to true, for purposes of load distribution, the intersection points of loaded bars are taken into account. " +
                "Only has effect if UniformDistribution is false.", GH_ParamAccess.item, false);
            pos++;

            pManager.AddBooleanParameter("IntPtsUnloadedOnSurf", "IUS", "If set to true, for purposes of load distribution, the intersection points of loaded bars with unloaded bars laying in the surface are taken into account. " +
                "Only has effect if UniformDistribution is false.", GH_ParamAccess.item, false);
            pos++;

            pManager.AddBooleanParameter("IntPtsUnloadedNotOnSurf", "IUNS", "If set to true, for purposes of load distribution, the intersection points of loaded bars with unloaded bars Not laying in the surface are taken into account. " +
                "Only has effect if UniformDistribution is false.", GH_ParamAccess.item, false);
            pos++;

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The nickname string is used as the output's name, with the literal "LTS" as its
            // nickname.
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), LoadTransferSurfaceNick, "LTS", LoadTransferSurfaceDesc, GH_ParamAccess.item);
        }

        protected override GH_Goo<LoadTransferSurface> SolveInstanceDerived(IGH_DataAccess DA) {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.Strings.Old.OldComponents.ObsoleteComponentMessage);
            // Returning null means no LoadTransferSurface wrapper is produced. What reaches the
            // output then depends on how the base class handles a null result.
            return null;
        }

        override protected System.Drawing.Bitmap Icon => Properties.Resources.LoadTransferSurfaceComponent;

        /// <summary>
        /// The identity is a hard-coded literal rather than a resource, and it must match what
        /// older files stored.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid("80c3b6c7-e2a6-4eef-a16c-c73b88148389");
        public override Guid ComponentGuid => ComponentGuidStatic;


    }
}
