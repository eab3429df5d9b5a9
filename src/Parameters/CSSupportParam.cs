/*
 * Exposes Support objects as a data-only Grasshopper parameter over BaseCSParam, binding
 * DataTypes.SupportType to Support. Unlike the edge, plate and point support parameters beside it,
 * it has no preview overrides.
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

namespace TeldaVel.Parameters
{
    public class CSSupportParam : BaseCSParam<DataTypes.SupportType, Support>
    {
        public CSSupportParam()
            : base(Resources.Strings.Struct.Support.SupportName,
                Resources.Strings.Struct.Support.SupportNick,
                Resources.Strings.Struct.Support.SupportDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        /// <summary>
        /// Must stay unique among all the parameter Guids in this folder.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("3581b02c-ea86-4064-9270-c9723db5d823"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.SupportParameter;
            }
        }
        /// <summary>
        /// Uses the same fourth section as the other support parameters, so they appear side by
        /// side.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
