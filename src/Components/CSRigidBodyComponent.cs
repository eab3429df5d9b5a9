/*
 * Builds or updates a ConSteel RigidBody from a name and a list of edges. Unlike the layered
 * components, it registers and reads its inputs from index 0 itself. It reuses the owned object at
 * modifyIndex by replacing its edge items, and otherwise constructs a new RigidBody.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components
{
    public class CSRigidBodyComponent : CSObjectCreatorComponent<RigidBody>
    {
        public CSRigidBodyComponent()
            : base("Rigid Body", "RigidBody", "Represents a Rigid Body Object in ConSteel model", SubCategoryNames.Pangolin, ComponentCategoryNames.Structural)
        {
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("8ab0dec6-965f-4640-92c6-af1d7c5fc7b4"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.RigidbodyComponent;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int nextInput = 0;
            pManager.AddTextParameter("Name", "N", "Name of the rigid body object. If left empty, ConSteel will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextInput++;
            // List access means one solve receives every edge in the branch and produces a single
            // rigid body from all of them.
            pManager.AddParameter(new CSEdgeParam(), "Edges", "E", "The edges making up this rigid body. Note: if the edges are disjoint, the created rigid body is still valid, but will act as multiple disjoint rigid bodies.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RigidBodyParam(), "RigidBody", "R", "The created ConSteel rigid body.", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Returning null without a message means the name or the edge list had no data for this
        /// iteration.
        /// </summary>
        protected override GH_Goo<RigidBody> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int nextInput = 0;
            string name = null;
            List<CSEdgeType> edges_param = new List<CSEdgeType>();
            
            if (!DA.GetData<string>(nextInput++, ref name))
            {
                return null;
            }
            if (!DA.GetDataList<CSEdgeType>(nextInput++, edges_param))
            {
                return null;
            }
            
            // Select is lazy, so the edge values are taken from their wrappers only when the loop
            // or the constructor enumerates them.
            var edges = edges_param.Select(r => r.Value);
            RigidBody cs_obj;
            if (modifyIndex < ownedCSObjects.Count)
            {
                // An object at this slot owned by another instance stops solving with an exception
                // rather than being overwritten.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                cs_obj = (RigidBody)ownedCSObjects[modifyIndex++];
                cs_obj.Name = name;
                // Items is cleared before adding, so the reused body holds exactly the current
                // edges and none left over from the previous solve.
                cs_obj.Items.Clear();
                foreach (var edge in edges)
                {
                    cs_obj.Items.Add(edge);
                }
            }
            else
            {
                cs_obj = new RigidBody(edges, name);
            }

            return new RigidBodyType(cs_obj);
        }
    }
}
