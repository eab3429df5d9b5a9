/*
 * Produces deformed beam meshes from one displacement result and a scale factor. It follows back
 * references from the displacement to its owning load combination result, and from there to the
 * beam result. It takes that result's beam and asks BeamType to compute the meshes, with the
 * displacement scaled for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.Components.General;
using TeldaVel.Parameters.Result;
using TeldaVel.DataTypes;
using TeldaVel.Resources;
using Strings = TeldaVel.Resources.Strings;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Result;
using TeldaVel.Parameters;
using ConSteel.ModelObjects.General;

namespace TeldaVel.Components.Result
{
  public class DisplacedMeshComponent : CSComponent
  {
    private const string calcOrderParamName = "CalcOrder";
    public override Guid ComponentGuid => new Guid("61e8d097-3df2-48b8-b086-533b273ef2a6");


    public DisplacedMeshComponent() : base(Strings.Result.DisplacedMesh.DisplacedMeshComponent_Name, Strings.Result.DisplacedMesh.DisplacedMeshComponent_Nick, Strings.Result.DisplacedMesh.DisplacedMeshComponent_Desc, "Pangolin", "07 | Calculation")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.DeformedMeshComponent;
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    public override IEnumerable<string> Keywords => new[] { "displacement", "displaced", "deformation", "deformed" };

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new DisplacementParam(), Strings.Result.DisplacementResult.Displacement_Name, Strings.Result.DisplacementResult.Displacement_Nick, Strings.Result.DisplacementResult.Displacement_Description, GH_ParamAccess.item);
      // The default of 1.0 shows the displacement at its own size.
      pManager.AddNumberParameter("Scale", "S", "Scaling of the displacement, use to exagerate displacement shapes for visual inspection of the displacement trends.", GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Displaced mesh.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int paramCounter = 0;
      DisplacementResult displacement = null;
      double scale = 1;

      if (!DA.GetData(paramCounter++, ref displacement)) return;
      if (!DA.GetData(paramCounter++, ref scale)) return;

      // Scales below 1 are reported and raised to 1, so 0.5 is treated as 1 while 10 passes
      // unchanged.
      if (scale < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Warning: Scale must be at least 1.");
        scale = 1;
      }

      // SingleOrDefault yields null when no load combination result holds this displacement, and
      // throws when more than one does.
      var lc = displacement.GetBackRefHoldersWhere<LoadCombinationResult>().SingleOrDefault();
      // In this null-conditional chain, a missing load combination result or beam result leaves
      // beam null, which the check below reports.
      var beam = lc?.GetBackRefHoldersWhere<BeamResult>()?.SingleOrDefault()?.Beam;

      // Reset so output indices start at 0 after the inputs have been read.
      paramCounter = 0;

      if (beam == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not find beam to deform with the displacement.");
        return;
      }

      // The meshes go to the single list output at index 0.
      DA.SetDataList(paramCounter++, new BeamType(beam).CalculateMeshes(displacement, scale));
    }
  }
}
