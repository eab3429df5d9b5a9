/*
 * Creates or updates a ConSteel link between two line segments, joined through a release model at
 * a chosen interface position. Its inputs are registered after the layer inputs of the layered
 * base class and are read back from nextInput in the same order. Before building the link,
 * SolveInstanceLayeredDerived clamps the position to the range 0 to 1. It also requires the lines
 * to be non-null, equally long, parallel, running in the same direction and side by side, so that
 * their ends form a rectangle. Lines without an owner are claimed by this component, and owned
 * links are reused in order through modifyIndex.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using static TeldaVel.Resources.Strings.Struct.LinkLine;
using ConSteel.ModelObjects.Structural;

namespace TeldaVel.Components
{
    public class LinkLineComponent : BaseCSLayeredComponent<Link>
    {
        public LinkLineComponent()
          : base(LinkLineComponent_Name, LinkLineNick, LinkLineComponent_Desc, "Pangolin", "04 | Structural")
        {
        }

        public override Guid ComponentGuid => new Guid("04331cfb-4449-4f33-9e6c-244e80d49f8c");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LinkBetweenLinesComponent;

        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextIndex++;
            pManager.AddParameter(new CSLineParam(), "LinkA", "A", "First line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSLineParam(), "LinkB", "B", "Second line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
            nextIndex++;
            // The default of 0.0 puts the interface at LinkA. Values outside 0 to 1 are clamped
            // during the solve rather than rejected.
            pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.", GH_ParamAccess.item, 0.0);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLinkParam(), LinkLineNick, "L", "The created ConSteel link point.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            string name = null;
            CSLineType lineAType = null;
            CSLineType lineBType = null;
            ReleaseType relType = null;
            double interPos = 0.0;

            if (!DA.GetData(nextInput++, ref name)) return null;
            if (!DA.GetData(nextInput++, ref lineAType)) return null;
            if (!DA.GetData(nextInput++, ref lineBType)) return null;
            if (!DA.GetData(nextInput++, ref relType)) return null;
            if (!DA.GetData(nextInput++, ref interPos)) return null;

            // For example, 1.4 becomes 1 and -0.2 becomes 0, and each clamp adds a warning.
            if (interPos < 0)
            {
                interPos = 0;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Interface Positon is capped between 0 and 1.");
            }
            else if (interPos > 1)
            {
                interPos = 1;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Interface Positon is capped between 0 and 1.");
            }

            ConSteel.ModelObjects.Geometry.Line lineA = lineAType?.Value;
            ConSteel.ModelObjects.Geometry.Line lineB = lineBType?.Value;

            if (lineA == null || lineB == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must not be null!");
                return null;
            }

            // Lengths must agree within 0.0001.
            if (!ConSteel.MathObjects.MathUtil.EqualsWithTolerance(lineA.Length, lineB.Length, 0.0001))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be of equal length!");
                return null;
            }

            if (!lineA.IsParalell(lineB.LineVector, 0.0001))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be paralell!");
                return null;
            }

            // Endpoint offsets: for A from (0,0,0) to (1000,0,0) and B from (0,-500,0) to
            // (1000,-500,0), start-to-start and end-to-end are both (0,500,0), while the cross
            // offsets are (-1000,500,0) and (1000,500,0).
            var lineAStart = lineA.StartNode.Value; var lineAEnd = lineA.EndNode.Value;
            var lineBStart = lineB.StartNode.Value; var lineBEnd = lineB.EndNode.Value;

            var epsilPerp = (lineAStart - lineBStart);
            var epsilAx = (lineAEnd - lineBEnd);
            var epsilNonPerp = (lineAStart - lineBEnd);
            var epsilNonAx = (lineAEnd - lineBStart);

            // The pair is rejected in three cases: the start and end offsets differ, the cross
            // offsets match (which happens when B runs opposite to A), or the offset has a
            // component along A's unit vector. In the example above, (0,500,0) dotted with (1,0,0)
            // is 0, so that pair passes.
            if (!ConSteel.MathObjects.MathUtil.EqualsWithTolerance(epsilPerp, epsilAx, 0.0001) || ConSteel.MathObjects.MathUtil.EqualsWithTolerance(epsilNonPerp, epsilNonAx, 0.0001)
                || !ConSteel.MathObjects.MathUtil.EqualsWithTolerance(epsilPerp.DotProduct(lineA.LineVector.UnitVector), 0, 0.0001))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be not translated in axis direction relative to each other. (eg, they " +
                    "must form a rectangle, wtih their ends connected)");
                return null;
            }

            // Only unowned lines are claimed, using SetOwnerGuid with false. Lines that already
            // carry an owner GUID keep it.
            if (lineA.OwnerGuid == Guid.Empty)
            {
                lineA.SetOwnerGuid(InstanceGuid, false);
            }

            if (lineB.OwnerGuid == Guid.Empty)
            {
                lineB.SetOwnerGuid(InstanceGuid, false);
            }

            LinkLine mod;

            // Same reuse rule as the other creators: the next owned link must carry this
            // instance's GUID, and it is updated in place while modifyIndex advances.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                { // This shouldn't ever happen.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                mod = (LinkLine)ownedCSObjects[modifyIndex++];
                mod.Name = name;
                mod.LinkA = lineA;
                mod.LinkB = lineB;
                mod.InterfacePosition = interPos;
                mod.Release = relType.Value;
            }
            else
            {
                mod = new LinkLine(lineA, lineB, relType.Value, interPos, name);
            }

            // Both the reused and the new link are stamped with this component's instance GUID.
            mod.SetOwnerGuid(InstanceGuid);

            return new LinkType(mod);
        }
    }
}
