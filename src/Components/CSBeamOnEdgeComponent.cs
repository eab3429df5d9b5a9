/*
 * Builds a ConSteel beam from a Grasshopper edge, a section and options such as releases, name,
 * section orientation, bow imperfections, finite element settings, a structural group and
 * haunches. Parameter registration records where the angle input sits, so
 * BeforeSolveInstanceDerived can read its degree setting before each solve.
 * SolveInstanceLayeredDerived reads the inputs in the same order they were registered and turns
 * the optional direction vector plus angle into one section rotation in radians. It then reuses
 * the next beam this component already owns or creates a new one. Before returning the wrapped
 * beam, it re-attaches haunch copies to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Structural;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using Rhino.Geometry;
using TeldaVel.Properties;
using Grasshopper.Kernel.Parameters;

namespace TeldaVel.Components
{
    public class CSBeamComponent : BaseCSLayeredComponent<Beam>
    {
        bool useDegrees;
        /// <summary>
        /// Position of the SectionAngle input, saved during registration so the degree flag can be
        /// looked up on that exact parameter later.
        /// </summary>
        int AngleParamIndex;

        public CSBeamComponent()
            : base("Beam On Edge", "CSBeam", "Creates a ConSteel Beam.", "Pangolin", "Structural")
        {
        }

        protected override void RegisterInputParamsDerived(GH_Component.GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddParameter(new CSEdgeParam(), "Edge", "E", "ConSteel Edge.", GH_ParamAccess.item); nextIndex++;
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "ConSteel Section.", GH_ParamAccess.item); nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseStart", "RS", "ConSteel release at the beam start point. If left empty, initialized to continuous.", GH_ParamAccess.item); pManager[nextIndex].Optional = true; nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseEnd", "RE", "ConSteel release at the beam end point. If left empty, initialized to continuous.", GH_ParamAccess.item); pManager[nextIndex].Optional = true; nextIndex++;
            pManager.AddTextParameter("Name", "N", "Name of the created structural member. If left empty, once loaded into ConSteel, it will create autoincremented name for it based on the actual open ConSteel model.", GH_ParamAccess.item, ""); nextIndex++;
            pManager.AddVectorParameter("SectionDirection", "SD", "the Z vector of the section. In case of arc edge, the direction is calculated at the arc midpoint. If left at unset, the CSEdge's local Z axis is used.", GH_ParamAccess.item, Vector3d.Unset); nextIndex++;
            // The index is recorded here because the base class decides where the derived inputs
            // start, so the angle's position is not fixed.
            pManager.AddAngleParameter("SectionAngle", "SA", "Angle offset from the default Z axis, or from the provided SectionDirection", GH_ParamAccess.item, 0); AngleParamIndex = nextIndex; nextIndex++;
            pManager.AddNumberParameter("BowImperfectionY", "BY", "Bow imperfection L/Y. (in the section's coordinate system)", GH_ParamAccess.item, 0); nextIndex++;
            pManager.AddNumberParameter("BowImperfectionZ", "BZ", "Bow imperfection L/Z. (in the section's coordinate system)", GH_ParamAccess.item, 0); nextIndex++;
            pManager.AddIntegerParameter("FiniteElementCount", "FC", "Number of finite elements. 0 means auto determined, maximum is 32.", GH_ParamAccess.item, 0); nextIndex++;
            // nextIndex is passed by reference, and the pManager[nextIndex] lookup below relies on
            // it pointing at the structural group input afterwards.
            AddEnumParam<ConSteel.Constants.eLineFiniteElement>(pManager, ref nextIndex, "FiniteElementType", "FT", "Finite element type of the beam. Right click for possible values.", GH_ParamAccess.item, ConSteel.Constants.eLineFiniteElement.TRUSS);
            pManager.AddParameter(new StructuralGroupParam(), "StructuralGroup", "SG", "ConSteel StructuralGroup. By default does not belong to any.", GH_ParamAccess.item); pManager[nextIndex].Optional = true; nextIndex++;
            pManager.AddParameter(new HaunchedMemberParam(), "Haunches", "H", "ConSteel Haunch. Multiple haunches can be added to the same beam.", GH_ParamAccess.list); pManager[nextIndex].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            CSBeamParam csbeamparam = new CSBeamParam();
            pManager.AddParameter(csbeamparam, "Beam", "B", "ConSteel Beam", GH_ParamAccess.item);
        }

        protected override void BeforeSolveInstanceDerived()
        {
            // UseDegrees is a per-parameter toggle on the angle input, so it is copied before
            // solving and used to convert the angle to radians.
            useDegrees = (this.Params.Input[AngleParamIndex] as Param_Number).UseDegrees;
        }

        protected override GH_Goo<Beam> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            // 1) Read

            CSEdgeType edgeType = null;
            Section csSect = null;
            Release startRelease = null;
            Release endRelease = null;
            string Name = ""; // else auto
            Vector3d csDirVector = Vector3d.Unset; // use CSEdge local 
            double SectAngleRad = 0;
            double bowImpY = 0, bowImpZ = 0; 
            int numFE = 0;
            ConSteel.Constants.eLineFiniteElement FEType;
            StructuralGroup csStructGroup = null;
            List<HaunchedMemberType> haunchMemberTypes = new List<HaunchedMemberType>(); 

            if (!DA.GetData(nextInput++, ref edgeType)) return null;
            if (!DA.GetData(nextInput++, ref csSect)) return null;
            if (!DA.GetData(nextInput++, ref startRelease))
                startRelease = Release.GetDefault();
            if (!DA.GetData(nextInput++, ref endRelease))
                endRelease = Release.GetDefault();
            // Name and the inputs up to the finite element count have defaults, so these reads
            // fail only when a connected source gives no usable data.
            if (!DA.GetData(nextInput++, ref Name)) return null;
            if (!DA.GetData(nextInput++, ref csDirVector)) return null;
            if (!DA.GetData(nextInput++, ref SectAngleRad)) return null ;
            if (!DA.GetData(nextInput++, ref bowImpY)) return null;
            if (!DA.GetData(nextInput++, ref bowImpZ)) return null;
            if (!DA.GetData(nextInput++, ref numFE)) return null;
            if (!GetEnumParam(ref nextInput, out FEType, DA, "Finite element type")) return null;
            // The return values are ignored on purpose: an unconnected group leaves csStructGroup
            // null, and unconnected haunches leave the list empty.
            DA.GetData(nextInput++, ref csStructGroup);
            DA.GetDataList(nextInput++, haunchMemberTypes);

            // Drops both null goo items and goo whose Value is null, so the later loop only sees
            // real haunch objects.
            var haunchMembers = haunchMemberTypes
                .Select(t => t?.Value)
                .Where(h => h != null).ToList();


            // 2) Convert and Check input
            ICSEdge csEdge = edgeType.Value;

            // For example, an input of 90 becomes about 1.5708 rad when the parameter is in degree
            // mode.
            if (useDegrees) SectAngleRad = Rhino.RhinoMath.ToRadians(SectAngleRad);

            // The range 0 to 32 is inclusive, where 0 asks for an automatic count, so both 0 and
            // 32 pass.
            if (numFE < 0 || numFE > 32)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid finite element count. Supported values are between 0 (automatic) and 32 (maximum)");
                return null;
            }

            // 3) Solve
            double sectDirection_Rad = 0;
            // When the vector is left at its Unset default, the base angle stays 0 and only
            // SectionAngle rotates the section.
            if (csDirVector != Vector3d.Unset)
            {
                // side vector gets projected onto the plane defined by the line
                ConSteel.MathObjects.Vector3d vecVector = Util.Adapter.Vector3dToVector3d(csDirVector);
                ConSteel.MathObjects.Vector3d CSEdge_CSCoordSys_X = csEdge.LocalCSCoordSys.Value.X;
                ConSteel.MathObjects.Vector3d CSEdge_CSCoordSys_Z = csEdge.LocalCSCoordSys.Value.Z;

                // Subtracts the component along the edge's unit X axis, which leaves only the part
                // across the edge. For example, with X = (1,0,0) the vector (1,0,1) becomes
                // (0,0,1).
                ConSteel.MathObjects.Vector3d vecProjVector = vecVector - vecVector.DotProduct(CSEdge_CSCoordSys_X.UnitVector) * CSEdge_CSCoordSys_X.UnitVector;
                // Measures the angle from the edge's local Z to the projected vector around the
                // local X axis and then normalises it, so a vector along local Z gives 0.
                sectDirection_Rad = ConSteel.MathObjects.CSMathUtil.NormaliseAngleRad(
                    CSEdge_CSCoordSys_Z.GetAbsoluteAngleRad(
                    vecProjVector, CSEdge_CSCoordSys_X, 0.0001));

            }

            // The offset is added in radians. For example, a direction of π/2 with a 30° offset
            // gives about 1.5708 + 0.5236 = 2.0944.
            sectDirection_Rad += SectAngleRad;

            // 4) Assign to objects
            Beam newCreatedBeam;
            // ownedCSObjects holds the objects this component created earlier. While modifyIndex
            // is inside that list, the existing beam is updated in place instead of adding a new
            // model object.
            if (modifyIndex < ownedCSObjects.Count )
            {
                // A reused slot must belong to this component instance, otherwise the cast and the
                // edits below would change another component's object.
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                // The post-increment moves the cursor so that the next solve iteration takes the
                // next owned object.
                newCreatedBeam = (Beam)ownedCSObjects[modifyIndex++];
                newCreatedBeam.Edge = csEdge;
                newCreatedBeam.Section = csSect;
                newCreatedBeam.ReleaseStart = startRelease;
                newCreatedBeam.ReleaseEnd = endRelease;
                newCreatedBeam.Name = Name;
                newCreatedBeam.Direction_Rad = sectDirection_Rad;
                newCreatedBeam.FiniteElementCount = numFE;
                newCreatedBeam.BowImperfectionY = bowImpY;
                newCreatedBeam.BowImperfectionZ = bowImpZ;
                newCreatedBeam.FiniteElementType = FEType;
            }
            else
            {
                newCreatedBeam = new Beam(csEdge, csSect, startRelease, endRelease, Name, sectDirection_Rad, numFE, bowImpY, bowImpZ, FEType);
                newCreatedBeam.SetOwnerGuid(base.InstanceGuid, false);
            }

            // Detach from haunches the beam we change.
            var prevHaunches = newCreatedBeam.GetBackRefHoldersWhere<HaunchedMember>(ConSteel.ModelObjects.eReferenceType.TEMP);
            // Any haunch still pointing at this beam from an earlier solve is unhooked first, so a
            // reused beam keeps only the haunches given in the current input.
            foreach (var prevHaunch in prevHaunches)
                    prevHaunch.Beam = null;

            if (haunchMembers.Count > 0)
            {
                // check if the section is I or H
                var macros = csSect.GetBackRefHoldersWhere<ConSteel.ModelObjects.Sections.SectionMacro>(ConSteel.ModelObjects.eReferenceType.TEMP);
                // Exactly one SectionMacro must reference the section, and it must be a rolled or
                // welded I/H macro. Zero or several macros also fail.
                if (macros.Count != 1 || (!(macros.First() is ConSteel.ModelObjects.Sections.RolledIorH) && !(macros.First() is ConSteel.ModelObjects.Sections.WeldedIorH)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Haunches can only be placed on I or H like sections!");
                    return null;
                }

                // Haunched member for each given haunch.
                foreach (var haunch in haunchMembers)
                {
                    // A copy is attached rather than the input haunch itself, so the same haunch
                    // input can feed several beams. Each copy is owned by this component.
                    HaunchedMember haunchMember = haunch.GetCopy();
                    haunchMember.Beam = newCreatedBeam;
                    haunchMember.SetOwnerGuid(base.InstanceGuid, false);
                }
            }
       


            // Assigned last, so a missing group input clears any group left on a reused beam.
            newCreatedBeam.StructuralGroup = csStructGroup;
            return new CSBeamType(newCreatedBeam);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.BeamOnEdgeComponent; }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper uses this fixed GUID to recognise the component in saved definitions, so
            // it must stay the same.
            get { return new Guid("7c52d5dc-0334-4c5f-ad0b-039fee234406"); }
        }
    }
}
