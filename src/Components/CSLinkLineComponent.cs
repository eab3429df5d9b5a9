/*
 * Grasshopper component that builds a ConSteel link between two lines that must be opposite sides
 * of a rectangle. The base class reads its own inputs first and passes the next index, from which
 * this component reads name, two lines, release and interface ratio in registration order. The
 * ratio is clamped to 0–1, and the lines are checked for equal length, parallelism, matching
 * direction and no shift along their axis. It then claims ownership of unowned lines, reuses an
 * owned LinkLine at modifyIndex or creates a new one, and wraps it in a CSLinkType.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using System;
using System.Drawing;
using ConSteel.MathObjects;
using TeldaVel.Util;

namespace TeldaVel.Components
{
    public class CSLinkLineComponent : BaseCSLayeredComponent<Link>
    {
        /// <summary>
        /// The base constructor receives display name, nickname, description, subcategory and
        /// category.
        /// </summary>
        public CSLinkLineComponent()
            : base("Link 2 Lines", "CSLinkL", "Creates a link between 2 lines that form the opposite lines of a rectangle (paralell, same length, and not translated in axis direction relative to each other) in ConSteel model", SubCategoryNames.Pangolin, ComponentCategoryNames.Structural)
        {
        }

        /// <summary>
        /// Grasshopper identifies the component type in saved definitions by this GUID, so it must
        /// stay constant.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("04331cfb-4449-4f33-9e6c-244e80d49f8c"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.LinkBetweenLinesComponent;
            }
        }

        /// <summary>
        /// Inputs are added in the exact order SolveInstanceLayeredDerived reads them, after the
        /// base class's own inputs.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_Component.GH_InputParamManager pManager, int nextIndex)
        {
            // The empty-string default lets the name input stay unconnected.
            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextIndex++;
            pManager.AddParameter(new CSLineParam(), "LinkA", "A", "First line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSLineParam(), "LinkB", "B", "Second line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
            nextIndex++;
            // Defaults to 0, which places the interface at LinkA.
            pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.", GH_ParamAccess.item, 0d);
            nextIndex++;
     
        }

        /// <summary>
        /// One item output carrying the created link wrapped as CSLinkType.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLinkParam(), "CSLinkL", "L", "The created ConSteel link point.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            string name = null;
            CSLineType lineA_param = null, lineB_param = null;
            CSReleaseType release_param = null;
            double interF = 0;

            // If any input fails to read, null is returned and no link is produced.
            if (!DA.GetData<string>(nextInput++, ref name))
            {
                return null;
            }
            if (!DA.GetData<CSLineType>(nextInput++, ref lineA_param))
            {
                return null;
            }
            if (!DA.GetData<CSLineType>(nextInput++, ref lineB_param))
            {
                return null;
            }
            if (!DA.GetData<CSReleaseType>(nextInput++, ref release_param))
            {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref interF))
            {
                return null;
            }

            // Out-of-range ratios are clamped rather than rejected, for example 1.3 becomes 1 and
            // -0.2 becomes 0, each with a remark.
            if (interF < 0)
            {
                interF = 0;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }
            else if (interF > 1)
            {
                interF = 1;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }

            // A wrapper can exist with a null Value, so both wrapper and value are checked.
            var lineA = lineA_param == null ? null : lineA_param.Value;
            var lineB = lineB_param == null ? null : lineB_param.Value;
            if (lineA == null || lineB == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines must not be null!");
                return null;
            }

            // checking if in paralell (based on length, direction, direction translation)
            if (!lineA.Length.EqualsWithTolerance(lineB.Length))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines must be of equal length!");
                return null;
            }
            if (!lineA.IsParalell(lineB.LineVector))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines must be paralell!");
                return null;
            }

            Point3d startA = lineA.StartCSPoint.Value;
            Point3d endA = lineA.EndCSPoint.Value;

            Point3d startB = lineB.StartCSPoint.Value;
            Point3d endB = lineB.EndCSPoint.Value;

            // The first term requires B to run the same way as A. For A (0,0,0)→(2,0,0) and B
            // (0,1,0)→(2,1,0), startA plus (2,0,0) equals endA. A reversed B (2,1,0)→(0,1,0) adds
            // (-2,0,0) and fails. The last term divides the product of the offset startA−startB
            // with A's direction by A's length and requires zero within tolerance.
            if (!(startA + (endB - startB)).EqualsWithTolerance(endA) || ((startA - endB == endA - startB) && !startA.EqualsWithTolerance(startB))
                || !((startA - startB) * (endA - startA) / lineA.Length).EqualsWithTolerance(0))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines must be not translated in axis direction relative to each other. (eg, they must form a rectangle, wtih their ends connected)");
                return null;
            }

            // Lines with no owner are given this component as owner with the flag false, while the
            // link itself is set with true at the end.
            var LineA_owner = lineA.OwnerGuid;
            var LineB_owner = lineB.OwnerGuid;
            if (LineA_owner == Guid.Empty)
            {
                lineA.SetOwnerGuid(InstanceGuid, false);
            }
            if (LineB_owner == Guid.Empty)
            {
                lineB.SetOwnerGuid(InstanceGuid, false);
            }

            LinkLine newCSObject;
            // modifyIndex and ownedCSObjects come from the base class. While earlier objects
            // remain, each solve reuses the next one and updates its fields in place rather than
            // allocating.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // A reused object owned by another instance means the owned list is out of sync,
                // so solving stops with an exception.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                newCSObject = (LinkLine)ownedCSObjects[modifyIndex++];
                newCSObject.Name = name;
                newCSObject.LinkA = lineA;
                newCSObject.LinkB = lineB;
                newCSObject.InterfacePosition = interF;
                // The release comes from the input wrapper and is not null-checked here.
                newCSObject.Release = release_param.Value; // should already exist on layer
            }
            else
            {
                // A new link is created only once all owned objects have been reused.
                newCSObject = new LinkLine(lineA, lineB, release_param.Value, interF, name);
            }
            // Ownership is reasserted on both reused and new links.
            newCSObject.SetOwnerGuid(InstanceGuid, true);

            return new CSLinkType(newCSObject);
        }
    }
}
