/*
 * Exposes surface loads as a Grasshopper parameter that binds DataTypes.SurfaceLoadType to
 * SurfaceLoad through the previewable base. It adds only identity, labels, icon and a toolbar
 * section.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Load;
using Rhino.Geometry.Intersect;

namespace TeldaVel.Parameters
{
    public class CSSurfaceLoadParam : BaseCSPreviewableParam<DataTypes.SurfaceLoadType, SurfaceLoad>
    {
        public CSSurfaceLoadParam()
            : base(Resources.Strings.Loads.SurfaceLoad.SurfaceLoadName,
                Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick,
                Resources.Strings.Loads.SurfaceLoad.SurfaceLoadDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Persistent identity: saved definitions rely on this exact Guid to reload the parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b5f86f46-13bf-4a77-b29d-e3c4449f9567"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.SurfaceLoadParameter;
            }
        }
        /// <summary>
        /// Fifth section, with the other loads.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
}
