/*
 * Leaves an obsolete beam-deconstruction component in place so old definitions referencing it
 * still open. The component takes one beam and declares fourteen single-item outputs covering
 * layer, edge, section, the two end releases, name, direction, bow imperfections, finite-element
 * count and type, structural group, and the two eccentricities. SolveInstance only adds an error
 * message, so the beam is never read and no outputs are set. It sits hidden under the "04 |
 * Structural" panel.
 */
using System;
using Grasshopper.Kernel;
using System.Drawing;
using TeldaVel.Components.General;
using static TeldaVel.Resources.Strings.Old.OldComponents;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Deconstruct;

namespace TeldaVel.Components.OldComponents._2._1
{
    [System.Obsolete]
    public class DeconstructBeamComponent_2_1 : CSComponent
    {
        /// <summary>
        /// Names come from the statically imported obsolete-strings class; the tab and panel are
        /// fixed literals.
        /// </summary>
        public DeconstructBeamComponent_2_1()
               : base(DeconstructBeamComponent_Name, DeconstructBeamComponent_NickName, DeconstructBeamComponent_Description, "Pangolin", "04 | Structural")
        {
        }

        /// <summary>
        /// The Guid is taken from the deconstruct-guid resources rather than from the
        /// obsolete-strings class. It must remain unchanged for stored documents to resolve to this
        /// class.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(DeconstructGuids.DeconstructBeam_Guid_2_1);

        public override Guid ComponentGuid => ComponentGuidStatic;
        protected override Bitmap Icon => Properties.Resources.DeconstructBeamComponent;

        /// <summary>
        /// Hidden, so it cannot be placed from the toolbar but still exists for loaded files.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        /// <summary>
        /// Item access means Grasshopper would call SolveInstance once per incoming beam.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSBeamParam(), Resources.Strings.Struct.Beam.CSBeam_Name, Resources.Strings.Struct.Beam.CSBeam_NickName, Resources.Strings.Struct.Beam.CSBeam_Description, GH_ParamAccess.item);
        }

        /// <summary>
        /// Each output is a single item and matches one beam property. The start and end releases
        /// share the same parameter type and are told apart only by their position (3 and 4) and
        /// names, so their order must be kept.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLayerParam(), Resources.Strings.Struct.Beam.BeamParam_Layer_Name, Resources.Strings.Struct.Beam.BeamParam_Layer_NickName, Resources.Strings.Struct.Beam.Name_Description, GH_ParamAccess.item);
            pManager.AddParameter(new CSEdgeParam(), Resources.Strings.Struct.Beam.Edge_Name, Resources.Strings.Struct.Beam.Edge_NickName, Resources.Strings.Struct.Beam.Edge_Description, GH_ParamAccess.item);
            pManager.AddParameter(new CSSectionParam(), Resources.Strings.Struct.Beam.Section_Name, Resources.Strings.Struct.Beam.Section_NickName, Resources.Strings.Struct.Beam.Section_Description, GH_ParamAccess.item);
            pManager.AddParameter(new CSReleaseParam(), Resources.Strings.Struct.Beam.ReleaseStart_Name, Resources.Strings.Struct.Beam.ReleaseStart_NickName, Resources.Strings.Struct.Beam.ReleaseStart_Description, GH_ParamAccess.item);
            pManager.AddParameter(new CSReleaseParam(), Resources.Strings.Struct.Beam.ReleaseEnd_Name, Resources.Strings.Struct.Beam.ReleaseEnd_NickName, Resources.Strings.Struct.Beam.ReleaseEnd_Description, GH_ParamAccess.item);
            pManager.AddTextParameter(Resources.Strings.Struct.Beam.Name_Name, Resources.Strings.Struct.Beam.Name_NickName, Resources.Strings.Struct.Beam.Name_Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.Direction_Rad_Name, Resources.Strings.Struct.Beam.Direction_Rad_NickName, Resources.Strings.Struct.Beam.Direction_Rad_Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.BowImperfectionY_Name, Resources.Strings.Struct.Beam.BowImperfectionY_NickName, Resources.Strings.Struct.Beam.BowImperfectionY_Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.BowImperfectionZ_Name, Resources.Strings.Struct.Beam.BowImperfectionZ_NickName, Resources.Strings.Struct.Beam.BowImperfectionZ_Description, GH_ParamAccess.item);
            // The element count is declared as a number parameter, not an integer one, so it would
            // carry a floating-point value.
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.FiniteElementCount_Name, Resources.Strings.Struct.Beam.FiniteElementCount_NickName, Resources.Strings.Struct.Beam.FiniteElementCount_Description, GH_ParamAccess.item);
            pManager.AddTextParameter(Resources.Strings.Struct.Beam.FiniteElementType_Name, Resources.Strings.Struct.Beam.FiniteElementType_NickName, Resources.Strings.Struct.Beam.FiniteElementType_Description, GH_ParamAccess.item);
            pManager.AddParameter(new StructuralGroupParam(), Resources.Strings.Struct.Beam.StructuralGroup_Name, Resources.Strings.Struct.Beam.StructuralGroup_NickName, Resources.Strings.Struct.Beam.StructuralGroup_Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.Eccentricity_Y_Name, Resources.Strings.Struct.Beam.Eccentricity_Y_NickName, Resources.Strings.Struct.Beam.Eccentricity_Y_Description, GH_ParamAccess.item);                       
            pManager.AddNumberParameter(Resources.Strings.Struct.Beam.Eccentricity_Z_Name, Resources.Strings.Struct.Beam.Eccentricity_Z_NickName, Resources.Strings.Struct.Beam.Eccentricity_Z_Description, GH_ParamAccess.item);
        }
      
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // This override does no work beyond the error message, so all fourteen outputs remain
            // empty for every beam.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.Strings.Old.OldComponents.ObsoleteComponentMessage);
        }
    }
}
