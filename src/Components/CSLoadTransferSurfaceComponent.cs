/*
 * Builds a ConSteel load transfer surface from a polygon, an optional beam list, a Z eccentricity
 * and a distribution flag, and returns it to the creator base as a Grasshopper goo. Inputs are
 * registered in a fixed order, and SolveInstanceDerived reads them back with a running index in
 * that same order, so the two lists must change together. When SelectedBeams is on, every beam is
 * checked against the polygon's surface geometry before it is kept. Objects the component already
 * owns are reused in order through modifyIndex, and a new surface is created only when none is
 * left.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using ConSteel.ModelObjects.Load;
using TeldaVel.Resources.Strings.Loads;
using static TeldaVel.Resources.Strings.Loads.LTS;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ConSteel.ModelObjects.Geometry;
using TeldaVel.DataTypes;
using ConSteel.ModelObjects.Structural;
using ConSteel.Constants;

namespace TeldaVel.Components
{
    /// <summary>
    /// The generic creator base provides the ownedCSObjects list and the modifyIndex counter that
    /// SolveInstanceDerived reads to reuse objects from earlier solves.
    /// </summary>
    public class CSLoadTransferSurfaceComponent : CSObjectCreatorComponent<LoadTransferSurface>
    {
        public CSLoadTransferSurfaceComponent()
          : base(LoadTransferSurfaceComponent_Name, LoadTransferSurfaceNick, LoadTransferSurfaceComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The counter only tracks the position of the parameter just added, so that
            // pManager[index] can reach it; Beams, at position 3, is the only input marked
            // optional.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created object in ConSteel model.", GH_ParamAccess.item, "");
            index++;

            pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "The ConSteel Polygon which describes the load transfer surface.", GH_ParamAccess.item);
            index++;

            pManager.AddBooleanParameter("SelectedBeams", "SB", "If set to true, only the beams provided in the next parameter will be considered for load distribution. If set to false, the next parameter is not taken into account.", GH_ParamAccess.item, false);
            index++;

            // List access lets several beams arrive in one solve, and the optional flag lets the
            // component run with nothing wired here when SelectedBeams is false.
            pManager.AddParameter(new CSBeamParam(), "Beams", "B", "If SelectedBeams is true, the load will only be distributed to the beams specified here.If SelectedBeams is false, this is param is not taken into account, and ConSteel will distribute the load among all beams overlapping the surface.", GH_ParamAccess.list);
            pManager[index].Optional = true;
            index++;

            // With the default of 0.0 there is no eccentricity; the value goes to LoadEccZ as
            // given, with no unit conversion in this class.
            pManager.AddNumberParameter("EccZ [mm]", "EZ", "Load eccentricity in Z direction in mm-s.", GH_ParamAccess.item, 0.0);
            index++;

            pManager.AddBooleanParameter("UniformDistribution", "UD", "If set to true, the distribution will be a simple uniform one.", GH_ParamAccess.item, false);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), LoadTransferSurfaceNick,
                                                                    "LTS", LoadTransferSurfaceDesc, GH_ParamAccess.item);
        }

        protected override GH_Goo<LoadTransferSurface> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = "";
            CSPolygonType polType = null;
            List<BeamType> beamTypes = new List<BeamType>();
            bool beamDefBool = false;
            bool distBool = false;
            double eccZ = 0.0;

            // Any item input without data ends the solve with null. The beam list read is not
            // checked, so an unwired input simply leaves beamTypes empty.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref polType)) return null;
            if (!DA.GetData(index++, ref beamDefBool)) return null;
            DA.GetDataList(index++, beamTypes);
            if (!DA.GetData(index++, ref eccZ)) return null;
            if (!DA.GetData(index++, ref distBool)) return null;

            // Selected mode with no beams is an error because there would be nothing to distribute
            // to, whereas beams supplied while the mode is off only raise a warning and are then
            // left out.
            if (beamTypes.Count == 0 && beamDefBool == true)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error, SelectedBeams mode is set to true, but no beams were provided. On iteration:" + DA.Iteration);
                return null;
            }

            if (beamTypes.Count != 0 && beamDefBool == false)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: SelecetedBeams mode is set to false, the provided beams are ignored. On iteration:" + DA.Iteration);
            }

            // The polygon value goes into the model object, and its cast to a Grasshopper surface
            // supplies the Brep that is used only for the overlap test below.
            Polygon pol = polType.Value;
            GH_Surface surface = null;

            if (!polType.CastTo(ref surface))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not check provided polygon's geometry. On iteration:" + DA.Iteration);
                return null;
            }

            Brep ghGeo = surface.Value;

            List<Beam> beams = new List<Beam>();

            if (beamDefBool == true)
            {
                // Each beam must be non-null, castable to a curve and overlap the surface along
                // some length. The first failure ends the whole solve, so a partly valid list
                // produces no object at all.
                foreach (BeamType gbt in beamTypes)
                {
                    if (gbt?.Value == null)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: a beam was null.");
                        return null;
                    }

                    GH_Curve lineType = null;

                    if (gbt.CastTo(ref lineType))
                    {
                        Curve[] overlaps;
                        Point3d[] intersects;
                        // The test uses a tolerance of 0.0001. A beam that only crosses or touches
                        // the surface yields points in intersects but no overlap curves, so it is
                        // rejected. A false return means the intersection itself could not be
                        // computed.
                        if (Intersection.CurveBrep(lineType.Value, ghGeo, 0.0001, out overlaps, out intersects))
                        {
                            if (overlaps.Length < 1)
                            {
                                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: provided beam does not overlap the surface. On iteration:" + DA.Iteration);
                                return null;
                            }
                        }
                        else
                        {
                            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not check if the polygon and beam overlaps or not. On iteration:" + DA.Iteration);
                            return null;
                        }
                    }
                    else
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not check the provided beam's geometry. On iteration:" + DA.Iteration);
                        return null;
                    }

                    beams.Add(gbt.Value);
                }
            }

            // Selected mode maps to WithEntities; otherwise WithInterval is used and beams stays
            // empty.
            eBeamDefType beamDefType = beamDefBool ? eBeamDefType.WithEntities : eBeamDefType.WithInterval;
            // The UniformDistribution flag picks the uniform method; false selects distribution to
            // equal beam deformation.
            eDistMethod distMeth = distBool ? eDistMethod.UniformDistribution : eDistMethod.DistributionToEqualBeamDeformation;
            LoadTransferSurface mod;

            // While earlier owned objects remain, the next one in order is updated in place and
            // modifyIndex advances. Its beam collection is cleared and refilled rather than
            // replaced.
            if (modifyIndex < ownedCSObjects.Count)
            {
                mod = (LoadTransferSurface)ownedCSObjects[modifyIndex++];

                mod.Name = name;
                mod.Polygon = pol;
                mod.BeamDefType = beamDefType;
                mod.DistributionMethod = distMeth;
                mod.LoadEccZ = eccZ;
                mod.Beams.Clear();
                beams.ForEach(b => mod.Beams.Add(b));
            }
            else
            {
                mod = new LoadTransferSurface(pol, beams, name, beamDefType, distMeth, eccZ);
            }

            // Both the reused and the new object are stamped with this component's instance GUID.
            mod.SetOwnerGuid(InstanceGuid);

            return new LoadTransferSurfaceType(mod);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadTransferSurfaceComponent;

        public override Guid ComponentGuid => ComponentGuidStatic;

        public static Guid ComponentGuidStatic => new Guid("9c821071-2228-4290-8a8a-ac6df7ee29ab");
    }
}
