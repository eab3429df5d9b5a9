/*
 * Item-access Grasshopper parameter for haunched members that also draws its contents in the Rhino
 * viewport. Its clipping box is the union of the box of every item it holds. Mesh and wire drawing
 * use Grasshopper's standard preview routines for the parameter's data. It sits in the fourth
 * exposure band.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.Parameters.General;
using TeldaVel.Resources.Strings.Struct;
using HaunchedMember = TeldaVel.Resources.Strings.Struct.HaunchedMember;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace TeldaVel.Parameters
{
    /// <summary>
    /// A parameter class for transport haunched member elements.
    /// </summary>
    public class HaunchedMemberParam
        : GH_Param<HaunchedMemberType>,
        IGH_PreviewObject
    {
        public HaunchedMemberParam()
            : base(HaunchedMember.HaunchName, HaunchedMember.HaunchNick, HaunchedMember.HaunchDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid => new Guid("e81023f0-a54b-40d5-aa5d-11fa567c6440");
        public bool Hidden { get; set; }
        public bool IsPreviewCapable => true;

        /// <summary>
        /// Computed anew on each access, so it always reflects the current volatile data.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                // Starting from an empty box means a parameter with no data reports an empty box,
                // and the first union simply takes the first item's box.
                BoundingBox bb = BoundingBox.Empty;
                // The true argument skips null entries, so empty slots add nothing to the box.
                foreach (HaunchedMemberType data in VolatileData.AllData(true))
                    bb.Union(data.ClippingBox);
                return bb;
            }
        }
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);

        protected override Bitmap Icon => Properties.Resources.HaunchedBeamParameter;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
