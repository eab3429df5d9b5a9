/*
 * Creates a ConSteel line from two Rhino points, keeping one line object per solve iteration that
 * this component owns. The points are converted coordinate by coordinate into ConSteel points. The
 * next owned line then has its end points updated, or a new line is created with this component as
 * owner, and the result is wrapped for output.
 */
using System;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Geometry;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using Rhino.Geometry;
using TeldaVel.Properties;

namespace TeldaVel.Components
{
    public class CSLine2PComponent : BaseCSLayeredComponent<CSLine>
    {
        public CSLine2PComponent()
            : base("CS Line 2P", "CSLine", "Creates a Line object in ConSteel model", "Pangolin", "Geometry")
        {
        }

        /// <summary>
        /// nextIndex is not used because the two point inputs are simply appended after the base
        /// class inputs, and solving reads them from nextInput in the same order.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_Component.GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddPointParameter("Start point", "A", "The start point of the line.", GH_ParamAccess.item);
            pManager.AddPointParameter("End point", "B", "The end point of the line.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            CSLineParam pLine = new CSLineParam();
            pManager.AddParameter(pLine, "CSLine", "CSL", "Represents a line in ConSteel model", GH_ParamAccess.item);
        }

        protected override GH_Goo<CSLine> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            // 1) Read input
            Point3d startPtInput = new Point3d();
            Point3d endPtInput = new Point3d();

            // Both points are required, so a missing one yields no output for this iteration.
            if (!DA.GetData(nextInput++, ref startPtInput)) return null;
            if (!DA.GetData(nextInput++, ref endPtInput)) return null;

            // 2) Convert and Check input
            ConSteel.MathObjects.Point3d startPt, endPt;
            startPt = new ConSteel.MathObjects.Point3d(startPtInput.X, startPtInput.Y, startPtInput.Z);
            endPt = new ConSteel.MathObjects.Point3d(endPtInput.X, endPtInput.Y, endPtInput.Z);

            // 3) Prepare the CSModelObjects
            CSLine newCreatedLine;
            // Reuses the next owned line and changes the coordinates of its existing CSPoint
            // objects, which keeps those point objects themselves in place.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Guards against editing an object whose owner is not this component instance
                // before casting it to CSLine.
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                newCreatedLine = (CSLine)ownedCSObjects[modifyIndex++];
                newCreatedLine.StartCSPoint.Value = startPt;
                newCreatedLine.EndCSPoint.Value = endPt;
                newCreatedLine.SetOwnerGuid(base.InstanceGuid, true);

            }
            else
            {
                // The owner GUID goes to the constructor, whereas a reused line has its owner set
                // again by SetOwnerGuid.
                newCreatedLine = new CSLine(startPt, endPt, base.InstanceGuid);
            }

            return new CSLineType(newCreatedLine);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Linefrom2PointsComponent; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("2b125f3b-25fb-4920-bf0c-3aad2fcc5c14"); }
        }
    }
}
