/*
 * Exposes any value typed as IStructuralObject as one Grasshopper parameter, wrapped by
 * DataTypes.CSStructuralObjectType. Different structural objects can flow through a single input
 * and are previewed through inherited helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using Rhino.Geometry.Intersect;
using ConSteel.ModelObjects;
using TeldaVel.Resources.Strings.Param;

namespace TeldaVel.Parameters
{
    public class CSStructuralObjectParam : BaseCSPreviewableParam<DataTypes.CSStructuralObjectType, IStructuralObject>
    {
        /// <summary>
        /// The labels come from the StructuralObjectParam resource class, brought in by the Param
        /// strings import.
        /// </summary>
        public CSStructuralObjectParam()
            : base(StructuralObjectParam.StructuralObjectName,
                StructuralObjectParam.StructuralObjectNick,
                StructuralObjectParam.StructuralObjectDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("a7e5e0c7-2db8-45a0-9c57-c965b346208c"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.StructuralObjectParameter;
            }
        }
        /// <summary>
        /// Senary places it in the sixth toolbar section, alongside the surface load bearing and
        /// global settings parameters.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
