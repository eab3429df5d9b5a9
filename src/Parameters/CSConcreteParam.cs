/*
 * Exposes concrete material definitions as a Grasshopper parameter that binds
 * DataTypes.ConcreteType to Concrete. It goes through BaseCSParam rather than the previewable
 * base, so it defines no viewport drawing.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using ConSteel.ModelObjects.Geometry;
using GH_IO.Serialization;
using ConSteel.ModelObjects.Material;

namespace TeldaVel.Parameters
{
    public class CSConcreteParam : BaseCSParam<DataTypes.ConcreteType, Concrete>
    {
        /// <summary>
        /// The category and subcategory literals match every other parameter in this folder, so
        /// they share one panel.
        /// </summary>
        public CSConcreteParam()
            : base(Resources.Strings.Struct.Concrete.ConcreteName,
                Resources.Strings.Struct.Concrete.ConcreteNick,
                Resources.Strings.Struct.Concrete.ConcreteDesc,
                "Pangolin",
                "00 | Parameters",
                GH_ParamAccess.item)
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("b2eead72-8772-4303-adc4-e7252a232797"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ConcreteParamter;
            }
        }
        /// <summary>
        /// Secondary puts it in the second toolbar section, the same one as the steel parameter.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
    }
}
