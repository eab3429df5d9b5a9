/*
 * Builds a ConSteel node load, a point force and moment on a beam or plate, from Grasshopper
 * inputs. SolveInstanceDerived reads the inputs in registration order and derives the direction
 * type and a coordinate system placed at the action point. It then checks that the point lies on
 * the beam's reference edge or on the plate's surface. A load whose six components are all zero,
 * or whose multiplier is zero, is rejected. Finally it either updates an object this component
 * owns at modifyIndex or constructs a new one, sets the owner GUID and wraps the result for
 * output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ConSteel.Constants;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.Util;

namespace TeldaVel.Components.Load
{
    /// <summary>
    /// Grasshopper component to instance an CSNodeLoad in Grasshopper.
    /// An CSNodeLoad is a ConSteel NodeLoad which has additional instance GUID
    /// data connections to be used in Grasshopper. Has input and output parameters to connect Grasshopper data objects with CSNodeLoads.
    /// </summary>
    public class CSNodeLoadComponent : CSObjectCreatorComponent<ConSteel.ModelObjects.Load.NodeLoad>
    {
        public CSNodeLoadComponent() : base(
              TeldaVel.Resources.Strings.Loads.NodeLoad.CSNodeLoadComponent_Name,
              TeldaVel.Resources.Strings.Loads.NodeLoad.NodeLoadNick,
              TeldaVel.Resources.Strings.Loads.NodeLoad.CSNodeLoadComponent_Desc,
              "Pangolin",
              "05 | Load")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.NodeLoadComponent;

        /// <summary>
        /// Grasshopper identifies the component type by this fixed GUID, so it has to stay
        /// unchanged for saved definitions to find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9d48c4b7-17bc-4af4-bd31-b1be424d3b5f");

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // i tracks the index of the next input, so pManager[i] marks CoordinateSystem (index
            // 5) as optional and AddEnumParam receives 13 for the eccentricity type.
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
            i++;

            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
            i++;

            pManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item);
            i++;

            // The point's value serves both as the origin of the load's coordinate system and as
            // the location checked against the beam edge or plate surface.
            pManager.AddParameter(new CSPointParam(), "ActionPoint", "P", "The action point of this load. Note: the action point must be on the structural object's reference geometry. (Hint: you can connect a CSPointSupport or other point like objects directly here.)", GH_ParamAccess.item);
            i++;
            
            pManager.AddBooleanParameter("Use LCS", "LCS", "If set to true, the load will be interpreted in the given structural object's own local coordinate system, and the passed in coordinate system parameter will be ignored.", GH_ParamAccess.item, false);
            i++;

            pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: if use local coordinate system is true, this will have no effect. If left empty and use LCS is false, defaults to World XY.", GH_ParamAccess.item);
            pManager[i].Optional = true;
            i++;

            pManager.AddNumberParameter("X [kN]", "X", "Force in kN -s acting along the x axis.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("Y [kN]", "Y", "Force in kN -s acting along the y axis.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("Z [kN]", "Z", "Force in kN -s acting along the z axis.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("Mx [kNm]", "Mx", "Bending moment in kNm -s acting around the x axis.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("My [kNm]", "My", "Bending moment in kNm -s acting around the y axis.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("Mz [kNm]", "Mz", "Bending moment in kNm -s acting around the z axis.", GH_ParamAccess.item, 0.0);
            i++;

            // The multiplier is stored on the load as its own field and is not applied to X
            // through Mz here; a value of 0 is rejected at solve time.
            pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1.0);
            i++;

            AddEnumParam<eEccType>(pManager, i, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.EI_AL_CG);
            i++;

            // For plates, a non-zero eccentricity only produces a warning, not an error.
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0);
            i++;
            
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0.0);
            i++;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSNodeLoadParam(), "CSNodeLoad", "NL", "The created ConSteel Node Load.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is where all the magic happens.
        /// </summary>
        protected override GH_Goo<ConSteel.ModelObjects.Load.NodeLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            /* ----------------------------INPUT VALIDATION---------------------------- 
             * -----------------------------------------------------------------------*/
            string name = "";
            LoadCaseType lcGoo = null;
            CSStructuralObjectType structuralObjectGoo = null;
            CSPointType NodeGoo = null;
            bool useLCS = false;
            // Plane.Unset marks an absent CoordinateSystem, since that optional input is read
            // without checking the return value.
            Plane plane = Plane.Unset;
            double multiplier = 0;
            double _Mx = 0.0, _My = 0.0, _Mz = 0.0, _X = 0.0, _Y = 0.0, _Z = 0.0, _ecc_y = 0.0, _ecc_z = 0.0;
            eEccType eccType = eEccType.EI_AL_CG;
            {
                int paramIndex = 0;
                // Inputs are read in registration order; a missing required value returns null
                // without touching any owned object.
                if (!DA.GetData(paramIndex++, ref name)) return null;
                if (!DA.GetData(paramIndex++, ref lcGoo)) return null;
                if (!DA.GetData(paramIndex++, ref structuralObjectGoo)) return null;
                if (!DA.GetData(paramIndex++, ref NodeGoo)) return null;
                if (!DA.GetData(paramIndex++, ref useLCS)) return null;
                DA.GetData(paramIndex++, ref plane);

                if (!DA.GetData(paramIndex++, ref _X)) return null;
                if (!DA.GetData(paramIndex++, ref _Y)) return null;
                if (!DA.GetData(paramIndex++, ref _Z)) return null;
                if (!DA.GetData(paramIndex++, ref _Mx)) return null;
                if (!DA.GetData(paramIndex++, ref _My)) return null;
                if (!DA.GetData(paramIndex++, ref _Mz)) return null;

                if (!DA.GetData(paramIndex++, ref multiplier)) return null;
                if (!GetEnumParam(paramIndex++, out eccType, DA, "Eccentricity Type, E")) return null;
                if (!DA.GetData(paramIndex++, ref _ecc_y)) return null;
                if (!DA.GetData(paramIndex++, ref _ecc_z)) return null;
            }
            // store temporary
            LoadCase lc = lcGoo.Value;
            IStructuralObject structuralObject = structuralObjectGoo.Value;
            Node Node = NodeGoo.Value;
            IEdge edge = null;
            // useLCS set gives LOCAL; otherwise no plane gives GLOBAL and a supplied plane gives
            // CS. For example, useLCS false with no plane gives GLOBAL with World XY axes.
            eDirectionType directionType = useLCS ? eDirectionType.LOCAL : (plane == Plane.Unset ? eDirectionType.GLOBAL : eDirectionType.CS);
            // lcs starts from the given plane or World XY; the branch below either replaces it
            // with the object's local system at the point or moves its origin to the action point.
            ConSteel.MathObjects.Plane lcs = Adapter.PlaneToPlane(plane == Plane.Unset ? Plane.WorldXY : plane );
            
            if (useLCS)
            {
                if (plane != Plane.Unset)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
                }
                // calculate local coordinate system
                if (!structuralObject.GetLocalCoordinateSystemAtPoint(ref lcs, Node.Value))
                {
                    // The iteration number helps find the failing item when the component runs
                    // over many data items.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not calculate the local coordinate system at the specified point. Iteration: " + DA.Iteration.ToString());
                    return null;
                }
            }
            else
            {
                // Keeps the axes of the given plane, or of World XY, but puts the origin at the
                // action point.
                lcs = new ConSteel.MathObjects.Plane(Node.Value, lcs.X, lcs.Y);
            }

            // update edge on beam
            if (structuralObject is Beam inBeam)
            {
                // For beams, the reference edge that contains the point is stored on the load;
                // null means the point is not on the beam's reference geometry.
                edge = inBeam.GetReferenceEdgeAtPoint(Node.Value);
                if (edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }
            }
            // warning about eccentricity on plates having effect on application
            else if (structuralObject is Plate plate)
            {
                // The plate polygon is cast to a Grasshopper surface so the point's distance to it
                // can be measured.
                var plateSurface = new CSPolygonType(plate.Polygon);
                Grasshopper.Kernel.Types.GH_Surface gsurf = null;
                plateSurface.CastTo(ref gsurf);

                Point3d pt = Adapter.Point3dToPoint3d(Node.Value);
                // The point counts as lying on the plate when its closest point on the surface is
                // within 1e-4 of it; no edge is found for plates, so edge stays null.
                if ((gsurf.Value.ClosestPoint(pt) - pt).Length > 1e-4)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }

                // A non-zero eccentricity or a non-default type triggers the warning, but the
                // values are still stored on the load.
                if (_ecc_y != 0.0 || _ecc_z != 0.0 || eccType != eEccType.EI_AL_CG)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else
            {
                // Only Beam and Plate are handled; any other structural object type throws instead
                // of posting a runtime message.
                throw new NotImplementedException("Structural object of this type is not implemented: " + structuralObject.GetType());
            }

            // When all six components are zero there is nothing to apply, so no object is built.
            if (_X == 0.0 && _Y == 0.0 && _Z == 0.0 && _Mx == 0.0 && _My == 0.0 && _Mz == 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            // This runs after the geometry checks, so a zero multiplier with an off-geometry point
            // reports the geometry error.
            if (multiplier == 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces!");
                return null;
            }

            NodeLoad csObject = null;

            // On the reuse path, the next owned object is updated in place field by field and
            // modifyIndex advances; otherwise a new NodeLoad is constructed.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    // A reused object owned by another instance is a hard failure, not a runtime
                    // message.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                csObject = (NodeLoad)ownedCSObjects[modifyIndex++];
                csObject.Name = name;
                csObject.LoadCase = lc;
                csObject.StructuralObject = structuralObject;
                csObject.Point = Node;
                csObject.LocalCoordinateSystem = lcs;
                csObject.DirectionType = directionType;
                // For a plate, edge is null, so any edge stored earlier on the reused object is
                // cleared.
                csObject.Edge = edge;
                csObject.X = _X; csObject.Y = _Y; csObject.Z = _Z; csObject.Mx = _Mx; csObject.My = _My; csObject.Mz = _Mz;
                csObject.Multiplier = multiplier;
                csObject.EccType = eccType;
                csObject.EccY = _ecc_y;
                csObject.EccZ = _ecc_z;
            }
            else
            {
                csObject = new NodeLoad(
                   lc,
                   structuralObject,
                   Node,
                   edge,
                   _X,
                   _Y,
                   _Z,
                   _Mx,
                   _My,
                   _Mz,
                   multiplier,
                   eccType,
                   _ecc_y,
                   _ecc_z,
                   directionType,
                   name);
                // The constructor takes no coordinate system, so the computed lcs is assigned
                // afterwards.
                csObject.LocalCoordinateSystem = lcs;
            }
            
            csObject.SetOwnerGuid(InstanceGuid, true);
            return new NodeLoadType(csObject);
        }
    }
}
