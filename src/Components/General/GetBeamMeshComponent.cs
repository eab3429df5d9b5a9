/*
 * Outputs the list of meshes that one beam input produces through BeamType.CalculateMeshes.
 */
using System;
using System.Drawing;
using ConSteel.ModelObjects;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.General;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.Properties;

namespace TeldaVel.Components.General {
    public class GetBeamMeshComponent : CSComponent {
        
        public GetBeamMeshComponent() : base(
            name: GetBeamMesh.GetBeamMeshComponent_Name,
            nickName: GetBeamMesh.GetBeamMeshComponent_Nick,
            description: GetBeamMesh.GetBeamMeshComponent_Desc,
            subCategory: "09 | Other",
            category: "Pangolin") { }

        public override Guid ComponentGuid => new Guid("a3b34beb-2c26-44db-adce-9f83bd4928ff");
        protected override Bitmap Icon => Properties.Resources.GetBeamMeshComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new CSBeamParam(), "Beam", "B", "Consteel beam object.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddMeshParameter("Mesh", "M", 
                                     "Meshes describing the beam. Note: can be multiple meshes in case of complex cross sections.", 
                                     GH_ParamAccess.list);
        }

        /// <summary>
        /// Stops without output when no beam arrives. Otherwise it calls CalculateMeshes with the
        /// arguments null and 1 and writes the returned list, which can hold several meshes for
        /// complex cross sections.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) {
            var beam = default(BeamType);
            if (!DA.GetData(0, ref beam)) {
                return;
            }

            DA.SetDataList(0, beam.CalculateMeshes(null, 1d));
        }
    }
}
