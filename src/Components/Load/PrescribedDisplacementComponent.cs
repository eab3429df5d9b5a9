/*
 * Creates or updates a ConSteel prescribed displacement on a structural object at a given action
 * point. SolveInstanceDerived reads eleven inputs by position and checks the optional plane. It
 * builds a local coordinate system whose origin is the action point and rejects an all-zero
 * displacement. It then either rewrites the next owned object or creates one, stamping it with
 * this instance's GUID.
 */
using System;
using TeldaVel.Resources.Strings.Loads;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using Rhino.Geometry;
using TeldaVel.Util;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;
using System.Linq;

namespace TeldaVel.Components.Load
{
    public class PrescribedDisplacementComponent
       : Components.General.CSObjectCreatorComponent<ConSteel.ModelObjects.Load.PrescribedDisplacement>
    {
        public PrescribedDisplacementComponent() : base(
            PrescribedDisplacement.PrescribedDisplacementComponent_Name, PrescribedDisplacement.PrescribedDisplacementNick,
                PrescribedDisplacement.PrescribedDisplacementComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.PrescribedDisplacementComponent;

        public override Guid ComponentGuid
        {
            get { return new Guid("6ed0906f-c7ac-4c21-9767-1aa848cfc2a6"); }
        }

        /// <summary>
        /// paramsCount tracks the index of the parameter being added, which is how the plane input
        /// at index 4 is marked optional. Inputs 5 to 10 hold three translations in mm and three
        /// rotations in degrees, all defaulting to 0.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            int paramsCount = 0;

            inputManager.AddTextParameter("Name", "N", "Name of the created Prescribed Displacement.", GH_ParamAccess.item, "");
            paramsCount ++;

            inputManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramsCount ++;

            inputManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO",
               "The structural object on which this load should act.", GH_ParamAccess.item);
            paramsCount ++;

            inputManager.AddParameter(new CSPointParam(), "ActionPoint", "P", 
                "The action point of this load. Note: the action point must be on the structural object's reference geometry. "+
                "(Hint: you can connect a CSPointSupport or other point like objects directly here.)",
                GH_ParamAccess.item);
            paramsCount ++;

            inputManager.AddPlaneParameter("CoordinateSystem", "CS",
                "The coordinate system in which the load is interpreted. If left empty, defaults to World XY.", GH_ParamAccess.item);
            inputManager[paramsCount].Optional = true;
            paramsCount ++;

            inputManager.AddNumberParameter("X [mm]", "X", "Prescribed displacement in mm, in X direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;

            inputManager.AddNumberParameter("Y [mm]", "Y", "Prescribed displacement in mm, in Y direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;

            inputManager.AddNumberParameter("Z [mm]", "Z", "Prescribed displacement in mm, in Z direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;

            inputManager.AddNumberParameter("XX [deg]", "XX", "Prescribed displacement in degrees, around X direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;

            inputManager.AddNumberParameter("YY [deg]", "YY", "Prescribed displacement in degrees, around Y direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;

            inputManager.AddNumberParameter("ZZ [deg]", "ZZ", "Prescribed displacement in degrees, around Z direction of the local coordinate system.", GH_ParamAccess.item, 0.0);
            paramsCount ++;            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PrescribedDisplacementParam(),
                "PrescribedDisplacement", "PD", "The created ConSteel Prescribed Displacement.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteel.ModelObjects.Load.PrescribedDisplacement> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType loadCase = null;
            ConSteel.ModelObjects.Structural.IStructuralObject structObj = null;
            CSPointType actionPt = null;
            // The result of reading the optional plane is ignored, and Plane.Unset marks that no
            // plane was supplied.
            Plane localCs = Plane.Unset;

            // Values are read in input order, so d1 to d3 are the X, Y and Z translations and d4
            // to d6 are the XX, YY and ZZ rotations.
            double d6 = 0, d5 = 0, d4 = 0, d3 = 0, d2 = 0, d1 = 0;
            int inputIndex = 0;

            if (!DA.GetData(inputIndex++, ref name)) { return null; }
            if (!DA.GetData(inputIndex++, ref loadCase)) { return null; }

            if (!DA.GetData(inputIndex++, ref structObj)) { return null; }
            if (!DA.GetData(inputIndex++, ref actionPt)) { return null; }
            DA.GetData(inputIndex++, ref localCs);

            if (!DA.GetData(inputIndex++, ref d1)) { return null; }
            if (!DA.GetData(inputIndex++, ref d2)) { return null; }
            if (!DA.GetData(inputIndex++, ref d3)) { return null; }
            if (!DA.GetData(inputIndex++, ref d4)) { return null; }
            if (!DA.GetData(inputIndex++, ref d5)) { return null; }
            if (!DA.GetData(inputIndex++, ref d6)) { return null; }

            // Only a supplied plane is validated; Unset passes and is later replaced by World XY.
            if (localCs != Plane.Unset && !localCs.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane object!");
                return null;
            }

            var loadCaseObj = loadCase.Value;
            var pointObj = actionPt.Value;
            // A point not yet owned by any component is claimed by this instance, while a point
            // owned elsewhere keeps its owner. This happens before the all-zero check, so a
            // rejected solve can still claim the point.
            if (pointObj.OwnerGuid == Guid.Empty) pointObj.SetOwnerGuid(InstanceGuid, false);

            // The supplied plane contributes only its X and Y axes, and the origin is moved to the
            // action point. For a plane at (100, 0, 0) with world axes and a point at (5, 5, 0),
            // the result is a plane at (5, 5, 0) with world X and Y axes.
            var csys = Adapter.PlaneToPlane(localCs == Plane.Unset ? Plane.WorldXY : localCs);
            csys = new ConSteel.MathObjects.Plane(pointObj.Value, csys.X, csys.Y);

            // All six components at zero means no load. Since every default is 0, the component
            // reports an error until at least one displacement or rotation is given.
            if (d1 == 0 && d2 == 0 && d3 == 0 && d4 == 0 && d5 == 0 && d6 == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            ConSteel.ModelObjects.Load.PrescribedDisplacement prescDsp = null;
            // Reuses the next object this instance owns while modifyIndex is within
            // ownedCSObjects, then advances the index. An owner GUID other than this instance's
            // throws instead of taking the object over.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                prescDsp = (ConSteel.ModelObjects.Load.PrescribedDisplacement)ownedCSObjects[modifyIndex++];
                prescDsp.Name = name;
                prescDsp.LoadCase = loadCaseObj;
                prescDsp.StructuralMember = structObj;
                prescDsp.Point = pointObj;
                prescDsp.LocalCoordinateSystem = csys;
                // Values are narrowed from double to float on both paths.
                prescDsp.X = (float)d1;
                prescDsp.Y = (float)d2;
                prescDsp.Z = (float)d3;
                prescDsp.XX = (float)d4;
                prescDsp.YY = (float)d5;
                prescDsp.ZZ = (float)d6;
            }
            else
            {
                prescDsp = new ConSteel.ModelObjects.Load.PrescribedDisplacement
                {
                    LoadCase = loadCaseObj,
                    StructuralMember = structObj,
                    Point = pointObj,
                    X  = (float)d1,
                    Y  = (float)d2,
                    Z  = (float)d3,
                    XX = (float)d4,
                    YY = (float)d5,
                    ZZ = (float)d6,
                    Name = name
                };
                prescDsp.LocalCoordinateSystem = csys;
            }
            // Both the reused and the new object end up owned by this instance.
            prescDsp.SetOwnerGuid(InstanceGuid, true);
            return new PrescribedDisplacementType(prescDsp);
        }
    }
}
