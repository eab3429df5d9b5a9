/*
 * Exposes diaphragms as a Grasshopper parameter that binds DataTypes.DiaphragmType to Diaphragm.
 * It previews them by delegating both viewport passes to inherited helpers.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using Rhino.Geometry.Intersect;
using Rhino;
using ConSteel.ModelObjects;
using Rhino.Geometry.Collections;

namespace TeldaVel.Parameters
{
    public class DiaphragmParam : BaseCSPreviewableParam<DataTypes.DiaphragmType, Diaphragm>
    {
        /// <summary>
        /// The name, nickname and description come from the Diaphragm resource entries, and the
        /// category and subcategory literals match the rest of the folder.
        /// </summary>
        public DiaphragmParam()
            : base(Resources.Strings.Struct.Diaphragm.DiaphragmName,
                Resources.Strings.Struct.Diaphragm.DiaphragmNick,
                Resources.Strings.Struct.Diaphragm.DiaphragmDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Changing this Guid leaves existing definitions unable to find the parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("a0614d92-fe6a-4181-b923-dd5c50b15961"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.DiaphragmParameter;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Mesh and wire drawing are forwarded with the same preview arguments.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);

        public override void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
    }
}
