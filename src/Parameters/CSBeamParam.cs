/*
 * Exposes structural beams as a Grasshopper parameter that binds DataTypes.BeamType to the model
 * object Beam and draws them in the Rhino viewport through inherited preview helpers.
 */
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using System;
using System.Drawing;

using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects;

namespace TeldaVel.Parameters
{
    public class CSBeamParam : BaseCSPreviewableParam<DataTypes.BeamType, Beam>
    {
        public CSBeamParam()
            : base(Resources.Strings.Struct.Beam.Beam_Name,
                Resources.Strings.Struct.Beam.Beam_Nick,
                Resources.Strings.Struct.Beam.Beam_Description,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Saved Grasshopper files find this parameter again by this Guid, so changing it orphans
        /// existing instances.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("ee88f7c4-0b20-4db2-a2fb-580005f953ac"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.BeamParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Rhino calls the shaded pass and the wireframe pass separately, and each override
        /// forwards its pass to the matching inherited helper.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
