/*
 * Builds a ConSteel node load from a force vector and a bending-moment vector, or refreshes one
 * built earlier. SolveInstanceDerived reads the inputs in the order RegisterInputParams declares
 * them. It then picks the axes the load is expressed in, checks that the action point lies on the
 * beam's reference edge or the plate's surface, and projects both vectors onto those axes to get
 * six components. The inherited ownedCSObjects list and modifyIndex counter decide whether an
 * existing owned load is updated in place or a new one is created.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Types = Grasshopper.Kernel.Types;
using NodeLoadStrings = TeldaVel.Resources.Strings.Loads.NodeLoad;
using ConSteel.ModelObjects.Load;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.Constants;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Structural;
using Plane = Rhino.Geometry.Plane;
using NodeLoad = ConSteel.ModelObjects.Load.NodeLoad;

namespace TeldaVel.Components.Load
{
    /// <summary>
    /// Relies on the generic creator base for ownedCSObjects, modifyIndex, InstanceGuid handling
    /// and the AddEnumParam/GetEnumParam helpers used below.
    /// </summary>
    public class CSNodeLoadFromVectorComponent : General.CSObjectCreatorComponent<NodeLoad>
    {
        /// <summary>
        /// Initializes a new instance of the CSNodeLoadFromVectorComponent class.
        /// </summary>
        public CSNodeLoadFromVectorComponent()
          : base(NodeLoadStrings.NodeLoadFromVectorComponent_Name,
                NodeLoadStrings.NodeLoadNick,
                NodeLoadStrings.NodeLoadFromVectorComponent_Desc,
                "Pangolin",
                "05 | Load")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.NodeLoadFromVectorComponent;

        public override Guid ComponentGuid
        {
            // Grasshopper uses this fixed GUID to recognise the component in saved definitions, so
            // it must not change.
            get { return new Guid("39af0a22-0cf2-4979-aaf2-b50c3edc287f"); }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // index follows the slot of each added parameter so pManager[index] can address it.
            // The registration order here must match the read order in SolveInstanceDerived.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
            index++;
            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
            index++;
            pManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item);
            index++;
            pManager.AddParameter(new CSPointParam(), "ActionPoint", "P", "The action point of this load. Note: the action point must be on the structural object's reference geometry. (Hint: you can connect a CSPointSupport or other point like objects directly here.)", GH_ParamAccess.item);
            index++;
            pManager.AddBooleanParameter("Use LCS", "LCS", "If set to true, the load will be interpreted in the given structural object's own local coordinate system, and the passed in coordinate system parameter will be ignored.", GH_ParamAccess.item, false);
            index++;
            // This is the only input with no default value, so it is marked optional. When it is
            // left unconnected, the solver sees Plane.Unset and falls back to global World XY.
            pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: if use local coordinate system is true, this will have no effect. If left empty and use LCS is false, defaults to World XY.", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index++;
            pManager.AddVectorParameter("ForceVector", "F", "The sum vector of forces acting at this point. Note: this will be disassembeld into it's component vectors according to the used coordinate system.", GH_ParamAccess.item, Vector3d.Zero);
            index++;
            pManager.AddVectorParameter("BendingMomentVector", "M", "The sum vector of the bending moments acting at this point. Note: this will be disassembeld into it's component vectors according to the used coordinate system.", GH_ParamAccess.item, Vector3d.Zero);
            index++;
            pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1.0);
            index++;
            // The default SecMidPoint, together with EY and EZ of zero, is the combination that
            // raises no plate warning in SolveInstanceDerived.
            AddEnumParam<eEccType>(pManager, index, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.SecMidPoint);
            index++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0);
            index++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0.0);
            index++;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSNodeLoadParam(), "CSNodeLoad", "NL", "The created ConSteel Node Load.", GH_ParamAccess.item);
        }
        /// <summary>
        /// Returns null, so no output for this iteration, whenever a required input is missing or
        /// validation fails. Errors are reported as runtime messages, except for unsupported
        /// structural object types and owner mismatches, which throw.
        /// </summary>
        protected override Types::GH_Goo<NodeLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType gh_LoadCase = null;
            CSStructuralObjectType gh_StructuralObject = null;
            CSPointType gh_ActionPoint = null;
            bool useLCS = false;
            Plane coordinateSystem = Plane.Unset;
            Vector3d forceVector = Vector3d.Unset;
            Vector3d momentVector = Vector3d.Unset;
            double multiplier = 0;
            eEccType eccType = eEccType.SecMidPoint;
            double eccY = 0;
            double eccZ = 0;

            int index = 0;
            // index++ walks the inputs in registration order, so reordering either method shifts
            // every read.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref gh_LoadCase)) return null;
            if (!DA.GetData(index++, ref gh_StructuralObject)) return null;
            if (!DA.GetData(index++, ref gh_ActionPoint)) return null;
            if (!DA.GetData(index++, ref useLCS)) return null;
            // The result is not checked because the plane is optional; a failed read leaves
            // coordinateSystem at Plane.Unset.
            DA.GetData(index++, ref coordinateSystem);
            if (!DA.GetData(index++, ref forceVector)) return null;
            if (!DA.GetData(index++, ref momentVector)) return null;
            if (!DA.GetData(index++, ref multiplier)) return null;
            if (!GetEnumParam(index++, out eccType, DA, "Eccentricity Type, E")) return null;
            if (!DA.GetData(index++, ref eccY)) return null;
            if (!DA.GetData(index++, ref eccZ)) return null;

            LoadCase loadCase = gh_LoadCase.Value;
            IStructuralObject structuralObject = gh_StructuralObject.Value;
            Node node = gh_ActionPoint.Value;
            IEdge edge = null;

            // For example, useLCS true gives local whatever the plane is; useLCS false with no
            // plane gives global; useLCS false with a plane gives coordSystem.
            eDirectionType dt = useLCS ? eDirectionType.local : (coordinateSystem == Plane.Unset ? eDirectionType.global : eDirectionType.coordSystem);
            // Starts from World XY when no plane was given. The LCS branch below overwrites cs
            // through its ref argument.
            ConSteel.MathObjects.Plane cs = Adapter.PlaneToPlane(coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem);

            if (useLCS)
            {
                if (coordinateSystem != Plane.Unset)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
                }
                // Fills cs with the structural object's own axes at the node. A false return
                // aborts, and DA.Iteration in the message identifies which data item failed.
                if (!structuralObject.GetLocalCoordinateSystemAtPoint(ref cs, node.Value))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not calculate the local coordinate system at the specified point. Iteration: {DA.Iteration}");
                    return null;
                }
            }
            else
            {
                // Moves the origin to the action point and keeps the X and Y axes of the supplied
                // plane, or of World XY.
                cs = new ConSteel.MathObjects.Plane(node.Value, cs.X, cs.Y);
            }

            if (structuralObject is Beam beam)
            {
                // Finds the beam's reference edge within 0.0001 of the point. That edge is stored
                // on the load, and null means the point is off the beam.
                edge = beam.GetReferenceEdgeAtPoint(node.Value, 0.0001);
                if (edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }
            }
            else if (structuralObject is Plate plate)
            {
                // The plate polygon is cast to a Grasshopper surface so the point's distance to it
                // can be measured. Points more than 0.0001 away are rejected.
                CSPolygonType b = new CSPolygonType(plate.Polygon);
                Grasshopper.Kernel.Types.GH_Surface s = null;
                b.CastTo(ref s);
                Point3d p = Adapter.Point3dToPoint3d(node.Value);
                if ((s.Value.ClosestPoint(p) - p).Length > 0.0001)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }

                // Eccentricities are only warned about here; they are still copied onto the load
                // below.
                if (eccY != 0 || eccZ != 0 || eccType != eEccType.SecMidPoint)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else
            {
                // Only Beam and Plate are handled; any other structural object stops the solve
                // with an exception.
                throw new NotImplementedException("Structural object of this type is not implemented: " + structuralObject.GetType());
            }

            double x = 0;
            double y = 0;
            double z = 0;
            double mx = 0;
            double my = 0;
            double mz = 0;

            Vector3D forceVector_ = Adapter.Vector3dToVector3d(forceVector);
            Vector3D momentVector_ = Adapter.Vector3dToVector3d(momentVector);

            // Each component is the dot product of the vector with a cs axis. For example, with X
            // = (0,1,0) and Y = (-1,0,0), a force of (5,0,0) gives x = 0 and y = -5.
            x = forceVector_.DotProduct(cs.X);
            y = forceVector_.DotProduct(cs.Y);
            z = forceVector_.DotProduct(cs.Z);

            mx = momentVector_.DotProduct(cs.X);
            my = momentVector_.DotProduct(cs.Y);
            mz = momentVector_.DotProduct(cs.Z);

            // Uses exact zero comparison. With both inputs at their Vector3d.Zero defaults, all
            // six components are zero and the load is rejected.
            if (x == 0 && y == 0 && z == 0 && mx == 0 && my == 0 && mz == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            // Only an exact zero is rejected; negative multipliers pass through and are stored as
            // given.
            if (multiplier == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces!");
                return null;
            }

            NodeLoad newVal = null;

            // Objects created in earlier solves are reused in order through modifyIndex, so each
            // output keeps its identity. Objects beyond the owned count are newly constructed
            // instead.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // An owned object whose OwnerGuid differs from this component's InstanceGuid means
                // the list is out of step, so the solve throws rather than overwrite it.
                if (((IOwnedObject)ownedCSObjects[modifyIndex]).OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // modifyIndex is advanced here, so the next iteration takes the next owned object.
                newVal = (NodeLoad)ownedCSObjects[modifyIndex++];
                newVal.Name = name;
                newVal.LoadCase = loadCase;
                newVal.StructuralObject = structuralObject;
                newVal.Point = node;
                newVal.LocalCoordinateSystem = cs;

                newVal.DirectionType = dt;
                newVal.Edge = edge;
                newVal.X = x;
                newVal.Y = y;
                newVal.Z = z;
                newVal.Mx = mx;
                newVal.My = my;
                newVal.Mz = mz;
                newVal.Multiplier = multiplier;
                newVal.EccType = eccType;
                newVal.EccY = eccY;
                newVal.EccZ = eccZ;
            }
            else
            {
                // The constructor takes no coordinate system, so cs is assigned right after
                // construction.
                newVal = new NodeLoad(loadCase, structuralObject, node, edge, x, y, z, mx, my, mz, multiplier, eccType, eccY, eccZ, dt, name);

                newVal.LocalCoordinateSystem = cs;
            }

            // Marks this component as the owner, which is what lets the check above accept this
            // object in a later solve.
            newVal.SetOwnerGuid(InstanceGuid, true);

            // Wrapped in NodeLoadType, the goo type carried by the CSNodeLoadParam output.
            return new NodeLoadType(newVal);
        }
    }
}
