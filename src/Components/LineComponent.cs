/*
 * Converts a Rhino line into a ConSteel Line built from start and end points taken from the line's
 * coordinates. The base class registers its inputs first, and this component adds one line input
 * after them. On each solve, a Line already owned by this instance from an earlier iteration is
 * updated in place; otherwise a new Line is created for this instance. The result is wrapped in
 * CSLineType.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using TeldaVel.DataTypes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;

namespace TeldaVel.Components
{
    public class CSLineFromLineComponent : BaseCSLayeredComponent<Line>
    {
        public CSLineFromLineComponent() : base(Resources.Strings.Geometry.Line.LineFromLineComponent_Name,
            Resources.Strings.Geometry.Line.Line_Nick,
            Resources.Strings.Geometry.Line.Line_ComponentDescription,
            "Pangolin",
            "01 | Geometry")
        { }

        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            // The only derived input; nextIndex is not advanced because no further inputs follow.
            pManager.AddLineParameter("Line", "L", "The native line.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            Parameters.CSLineParam point3DParam = new Parameters.CSLineParam();

            pManager.AddParameter(point3DParam,
                Resources.Strings.Geometry.Line.Line_Name,
                Resources.Strings.Geometry.Line.Line_Nick,
                Resources.Strings.Geometry.Line.Line_Description,
                GH_ParamAccess.item
                );
        }

        protected override GH_Goo<Line> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            #region inputs
            Rhino.Geometry.Line line = new Rhino.Geometry.Line();
            if (!DA.GetData(nextInput++, ref line)) { return null; }
            #endregion

            #region solution

            // Copies the Rhino coordinates into ConSteel points, e.g. a line from (0,0,0) to
            // (5,0,0) gives start (0,0,0) and end (5,0,0).
            Point3D startPoint = new Point3D(line.FromX, line.FromY, line.FromZ);
            Point3D endPoint = new Point3D(line.ToX, line.ToY, line.ToZ);

            //If a line is already there, it was created from prev iteration,
            //just updating to reflect new values, else we create a new.
            Line csLine;
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Throws rather than overwriting an object owned by a different component
                // instance.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                csLine = (Line)ownedCSObjects[modifyIndex++];

                // The existing node objects are kept and only their point values are replaced.
                csLine.StartNode.Value = startPoint;
                csLine.EndNode.Value = endPoint;
                csLine.SetOwnerGuid(InstanceGuid, true);
            }
            else
            {
                // The new line receives this instance's GUID through its constructor instead of a
                // separate SetOwnerGuid call.
                csLine = new Line(startPoint, endPoint, InstanceGuid);
            }

            #endregion



            return new CSLineType(csLine);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LinefromLineComponent;
        /// <summary>
        /// Fixed identity of this component type in saved Grasshopper definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("26a1cee9-85d9-49c5-a538-6304d5accbf4");
    }
}
