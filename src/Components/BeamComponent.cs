/*
 * Builds a structural beam model object from an edge and a section, plus optional end releases,
 * section orientation, bow imperfections, finite element settings, structural group, haunches and
 * tapering. RegisterInputParamsDerived adds inputs after the base class's own inputs, and
 * SolveInstanceLayeredDerived reads them back in the same order with a running index, so the two
 * sequences must stay aligned. BeforeSolveInstanceDerived caches the angle unit before solving.
 * Each solve either updates a beam already owned by this component instance or creates a new one,
 * then rebuilds its haunch and tapering links and wraps it in BeamType.
 */
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TeldaVel.Components
{
    public class BeamComponent : BaseCSLayeredComponent<ConSteel.ModelObjects.Structural.Beam>
    {
        public BeamComponent() : base(Resources.Strings.Struct.Beam.Beam_ComponentName,
                                      Resources.Strings.Struct.Beam.Beam_Nick,
                                      Resources.Strings.Struct.Beam.Beam_ComponentDescription,
                                      "Pangolin",
                                      "04 | Structural")
        {
        }

        /// <summary>
        /// Set in BeforeSolveInstanceDerived from the angle input and read during the solve to
        /// convert the section angle to radians.
        /// </summary>
        bool useDegrees;
        /// <summary>
        /// Recorded at registration because the angle input's position depends on how many inputs
        /// the base class registers first.
        /// </summary>
        int AngleParamIndex;
        /// <summary>
        /// nextIndex is the first slot after the base class inputs; each add is followed by an
        /// increment so that pManager[nextIndex] refers to the parameter just added.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddParameter(new CSEdgeParam(), "IEdge", "E", "ConSteel IEdge.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "ConSteel Section.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseStart", "RS", "ConSteel release at the beam start point. If left empty, initialized to continuous.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseEnd", "RE", "ConSteel release at the beam end point. If left empty, initialized to continuous.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddTextParameter("Name", "N", "Name of the created structural member. If left empty, once loaded into ConSteel, it will create autoincremented name for it based on the actual open ConSteel model.", GH_ParamAccess.item);
            // Name is required here, so the solve returns null when no name is supplied.
            pManager[nextIndex].Optional = false;
            nextIndex++;
            // Vector3d.Unset is the sentinel the solve checks to decide whether to derive an angle
            // from a direction.
            pManager.AddVectorParameter("SectionDirection", "SD", "the Z vector of the section. In case of arc edge, the direction is calculated at the arc midpoint. If left at unset, the CSEdge's local Z axis is used.", GH_ParamAccess.item, Vector3d.Unset);
            nextIndex++;
            pManager.AddAngleParameter("SectionAngle", "SA", "Angle offset from the default Z axis, or from the provided SectionDirection", GH_ParamAccess.item, 0);
            AngleParamIndex = nextIndex;
            nextIndex++;
            pManager.AddNumberParameter("BowImperfectionY", "BY", "Bow imperfection L/Y. (in the section's coordinate system)", GH_ParamAccess.item, 0);
            nextIndex++;
            pManager.AddNumberParameter("BowImperfectionZ", "BZ", "Bow imperfection L/Z. (in the section's coordinate system)", GH_ParamAccess.item, 0);
            nextIndex++;
            pManager.AddIntegerParameter("FiniteElementCount", "FC", "Number of finite elements. 0 means auto determined, maximum is 32.", GH_ParamAccess.item, 0);
            nextIndex++;
            // The index is advanced inside this call via nextIndex++, so no separate increment
            // follows.
            AddEnumParam<eLineFiniteElementGUI>(pManager, nextIndex++, "FiniteElementType", "FT", "Finite element type of the beam. Right click for possible values.", GH_ParamAccess.item, eLineFiniteElementGUI.Beam_column_warping);
            pManager.AddParameter(new StructuralGroupParam(), "StructuralGroup", "SG", "ConSteel StructuralGroup. By default does not belong to any.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new HaunchedMemberParam(), "Haunches", "H", "ConSteel Haunch. Multiple haunches can be added to the same beam.", GH_ParamAccess.list);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new TaperedMemberParam(), "Tapering", "T", "ConSteel tapering.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            CSBeamParam curvep = new CSBeamParam();
            pManager.AddParameter(curvep, "Beam", "B", "ConSteel Beam", GH_ParamAccess.item);
        }

        protected override void BeforeSolveInstanceDerived()
        {
            // Re-read before each solve so a change to the degree option on the angle input takes
            // effect; the cast relies on AddAngleParameter having added a Param_Number at
            // AngleParamIndex.
            useDegrees = (Params.Input[AngleParamIndex] as Grasshopper.Kernel.Parameters.Param_Number).UseDegrees;
        }

        protected override GH_Goo<Beam> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            #region inputs

            CSEdgeType provIEdge = null;
            // The edge and the section are mandatory; without either, no beam is produced for this
            // iteration.
            if (!DA.GetData(nextInput++, ref provIEdge)) { return null; }

            Section provSection = null;
            if (!DA.GetData(nextInput++, ref provSection)) { return null; }

            Release provReleaseStart = null;
            // A missing release falls back to Release.GetDefault(), which the input description
            // calls continuous.
            if (!DA.GetData(nextInput++, ref provReleaseStart))
            {
                provReleaseStart = Release.GetDefault();
            }

            Release provReleaseEnd = null;
            if (!DA.GetData(nextInput++, ref provReleaseEnd))
            {
                provReleaseEnd = Release.GetDefault();
            }

            string provName = "";
            if (!DA.GetData(nextInput++, ref provName)) { return null; }

            Vector3d provSectionZDir = Vector3d.Unset;
            if (!DA.GetData(nextInput++, ref provSectionZDir)) { return null; }

            double provSectionZAngle = 0;
            if (!DA.GetData(nextInput++, ref provSectionZAngle)) { return null; }

            double provBowImperfectionY = 0;
            if (!DA.GetData(nextInput++, ref provBowImperfectionY)) { return null; }

            double provBowImperfectionZ = 0;
            if (!DA.GetData(nextInput++, ref provBowImperfectionZ)) { return null; }

            int provFiniteElementCount = 0;
            if (!DA.GetData(nextInput++, ref provFiniteElementCount)) { return null; }

            if (!GetEnumParam<eLineFiniteElementGUI>(nextInput++, out eLineFiniteElementGUI provFEType, DA, "Finite element type"))
            {
                return null;
            }

            // The group, haunch and tapering inputs are optional, so their GetData results are
            // ignored and they stay null or an empty list.
            StructuralGroup provSG = null;
            DA.GetData(nextInput++, ref provSG);

            List<HaunchedMemberType> provHaunches = new List<HaunchedMemberType>();
            DA.GetDataList(nextInput++, provHaunches);

            TaperedMember provTapering = null;
            DA.GetData(nextInput++, ref provTapering);
            #endregion

            #region solution

            // Unwraps the goo items, dropping both null wrappers and null values.
            List<HaunchedMember> provHaunchesConverted = provHaunches.Select(t => t?.Value).Where(h => h != null).ToList();

            IEdge newEdge = provIEdge.Value;
            // Converts degrees to radians, for example 90 becomes about 1.5708.
            if (useDegrees)
            {
                provSectionZAngle = RhinoMath.ToRadians(provSectionZAngle);
            }

            // Allowed range is 0 to 32 inclusive, where 0 means automatic; 33 or -1 stops the
            // solve with an error.
            if (provFiniteElementCount < 0 || provFiniteElementCount > 32)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid finite element count. Supported values are between 0 (automatic) and 32 (maximum)");
                return null;
            }

            // Tapering and haunches exclude each other on the same beam.
            if (provTapering != null && provHaunchesConverted.Count > 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Tapered members can not have haunches on them.");
                return null;
            }
            double calculatedAngle = 0;
            // The given direction is projected onto the plane perpendicular to the edge's local X.
            // The angle is then measured from the local Z to that projection about X and
            // normalised. For local X (1,0,0), local Z (0,0,1) and SD (0,1,1), the projection
            // stays (0,1,1) and the angle has magnitude π/4.
            if (provSectionZDir != Vector3d.Unset)
            {
                Vector3D baseZDir = provSectionZDir.Vector3dToVector3d();

                var baseXDir = newEdge.LocalCoordinateSystem.Value.X;
                var extremeZDir = newEdge.LocalCoordinateSystem.Value.Z;
                var projectedZDir = baseZDir - baseZDir.DotProduct(baseXDir.UnitVector) * baseXDir.UnitVector;

                calculatedAngle = extremeZDir.GetAbsoluteAngleRad(projectedZDir, baseXDir, 0.0001).NormaliseAngleRad();

            }
            // SA is added either to the derived angle or to 0, so without SD it rotates the
            // section directly from the edge's local Z.
            calculatedAngle += provSectionZAngle;

            // Maps the GUI enum to the element type; any value not listed keeps
            // Beam_column_warping.
            eFE_Type_7dofElem newFEType = eFE_Type_7dofElem.Beam_column_warping;
            switch (provFEType)
            {
                case eLineFiniteElementGUI.Beam_column_warping:
                    newFEType = eFE_Type_7dofElem.Beam_column_warping;
                    break;
                case eLineFiniteElementGUI.Beam_column:
                    newFEType = eFE_Type_7dofElem.Beam_column;
                    break;
                case eLineFiniteElementGUI.Tension_bar:
                    newFEType = eFE_Type_7dofElem.Tension_bar;
                    break;
            }


            Beam beam;
            // A beam left from an earlier iteration is reused in place; advancing modifyIndex
            // hands the next owned object to the next iteration. An owner mismatch throws instead
            // of overwriting another component's object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                // Every constructor argument is reassigned so the reused beam matches a newly
                // built one; the structural group is set later for both branches.
                beam = (Beam)ownedCSObjects[modifyIndex++];
                beam.Edge = newEdge;
                beam.Section = provSection;
                beam.ReleaseStart = provReleaseStart;
                beam.ReleaseEnd = provReleaseEnd;
                beam.Name = provName;
                beam.Direction_Rad = calculatedAngle;
                beam.FiniteElementCount = provFiniteElementCount;
                beam.BowImperfectionY = provBowImperfectionY;
                beam.BowImperfectionZ = provBowImperfectionZ;
                beam.FiniteElementType = newFEType;
            }
            else
            {
                beam = new Beam(newEdge, provSection, provReleaseStart, provReleaseEnd, provName, calculatedAngle,
                        provFiniteElementCount, provBowImperfectionY, provBowImperfectionZ, newFEType);
                beam.SetOwnerGuid(InstanceGuid, false);
            }

            #region Haunches and tapering

            // Detaches haunches that earlier solves attached to this beam, so a reused beam
            // carries only the haunches from the current input.
            eReferenceType backRefType = eReferenceType.RefToClonedOrigin;
            var hmem = beam.GetBackRefHoldersWhere<HaunchedMember>(backRefType);
            foreach (var h in hmem)
            {
                h.Beam = null;
            }

            if (provHaunchesConverted.Count > 0)
            {
                var backrefs = provSection.GetBackRefHoldersWhere<SectionMacro>(backRefType);
                if (backrefs.Count != 1 || (backrefs.First() is not RolledIorH &&
                                            backrefs.First() is not WeldedIorH))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Haunches can only be placed on I or H like sections!");
                    return null;
                }

                foreach (var h in provHaunchesConverted)
                {
                    // Each haunch is copied and attached to the beam, and the copy is owned by
                    // this instance, so the input haunch objects are not attached.
                    var hnew = h.GetCopy();
                    hnew.Beam = beam;
                    hnew.SetOwnerGuid(InstanceGuid, false);
                }
            }

            // Clears any previous tapering first, so a reused beam loses it when no tapering is
            // given now.
            beam.ChangeTapering(null);
            if (provTapering != null)
            {
                if(TaperedMember.CanBeTapered(beam))
                {
                    // The tapering is copied so that the input object itself is not attached to
                    // this beam.
                    TaperedMember local_tapering_copy = new(provTapering);
                    beam.ChangeTapering(local_tapering_copy);
                    // Checks that the modified section can be built at both ends, parameters 0.0
                    // and 1.0. If either fails, the tapering is removed again and the solve stops.
                    if(!GeometryCache.TryGetModifiedSectionCached(local_tapering_copy, out var _, 0.0f) ||
                       !GeometryCache.TryGetModifiedSectionCached(local_tapering_copy, out var _, 1.0f))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: provided tapering results in incorrect sections at the beam's extremes! (hint: propably one of the ends is too small)");
                        beam.ChangeTapering(null);
                        return null;
                    }
                    // Ownership is assigned only after the tapering has passed the end-section
                    // check.
                    local_tapering_copy.SetOwnerGuid(InstanceGuid, false);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Only RHS, welded I or H, welded box, and CHS sections can be tapered.");
                    return null;
                }
            }

            #endregion

            // Assigned last for both new and reused beams; a missing input leaves null, which also
            // clears a group set by an earlier solve.
            beam.StructuralGroup = provSG;

            #endregion

            return new BeamType(beam);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamOnEdgeComponent;
        /// <summary>
        /// Grasshopper uses this GUID to identify the component type in saved definitions, so it
        /// must stay constant.
        /// </summary>
        public override Guid ComponentGuid => new("7c52d5dc-0334-4c5f-ad0b-039fee234406");
    }
}
