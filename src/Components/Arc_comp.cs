/*
 * Defines a component that adds inputs for an arc made from a start point, an end point, an
 * origin, a base plane and a clockwise flag, after the layered base class's own inputs, and that
 * outputs one arc parameter. Solving reports an error and yields no arc, whatever is wired.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ConSteelModel = ConSteel.ModelObjects;

namespace TeldaVel.Components {
    public class CSArcO2PComponent : BaseCSLayeredComponent<ConSteelModel.Geometry.CSArc> {
        public CSArcO2PComponent()
          : base("CS Arc O2P", "CSArc", "Creates an Arc object in ConSteel model from circle origin, and arc start, end points.", "Pangolin", "Geometry") {
        }

        /// <summary>
        /// These inputs come after the base class's inputs. The origin, the plane and the clockwise
        /// flag have defaults (world origin, world XY, true), so only the two end points must be
        /// wired.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex) {
            pManager.AddPointParameter("Start point", "A", "The start point of the arc.", GH_ParamAccess.item);

            pManager.AddPointParameter("End point", "B", "The end point of the arc.", GH_ParamAccess.item);

            pManager.AddPointParameter("Origo point", "O", "The origin point of the arc. The world origin by default.", GH_ParamAccess.item, Point3d.Origin);

            pManager.AddPlaneParameter("Base plane", "P", "If left empty, default XY plane used. Points are projected to this plane, if not in it.", GH_ParamAccess.item, Plane.WorldXY);

            pManager.AddBooleanParameter("Clockwise", "C", "Clockwise.", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            var cSArcParam = new Parameters.CSArcParam();
            pManager.AddParameter(cSArcParam, "ConSteel Arc", "CSArc", "Represents an arc in ConSteel model", GH_ParamAccess.item);
        }

        /// <summary>
        /// Reads none of the registered inputs: it adds an error message and returns null, so the
        /// output stays empty.
        /// </summary>
        protected override GH_Goo<ConSteelModel.Geometry.CSArc> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput) {
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only meant to be used for debugging purposes.");
            return null;
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ArcFromOriginAnd2PointsComponent;

        public override Guid ComponentGuid => new Guid("06648de5-b284-4a85-b744-ca95d5a37e64");

    }
}
