/*
 * Builds a ConSteel layer from name, visibility, lock, type-style and optional colour inputs and
 * wraps it for the Grasshopper output. SolveInstanceDerived reads the inputs in registration
 * order. It then either edits the next layer in the inherited ownedCSObjects list, advancing
 * modifyIndex, or creates a new layer owned by this component's InstanceGuid. The style colour is
 * written after both branches, so edited and new layers end up with the same fields set.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Load;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using System;
using ConSteel.ModelObjects.General;

namespace TeldaVel.Components
{
    public class CSLayerComponent : CSObjectCreatorComponent<Layer>
    {
        /// <summary>
        /// Shared by the input registration and the remark text, so the name shown in the message
        /// matches the input's name on the component.
        /// </summary>
        private static readonly string useTypeStyleStr = "UseTypeStyle";

        public CSLayerComponent() :
                base(Resources.Strings.General.Layer.Layer_Name,
                     Resources.Strings.General.Layer.Layer_Nick,
                     Resources.Strings.General.Layer.Layer_ComponentDescription, "Pangolin", "09 | Other") { }

        protected override System.Drawing.Bitmap Icon
        { get { return Properties.Resources.LayerComponent; } }

        public override Guid ComponentGuid { get { return new Guid("062b0631-c0d4-47f9-95b6-5d4351fcf67b"); } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the CSlayer", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Visible", "V", "Should be the layer visible?", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Locked", "L", "Should be the layer locked?", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(useTypeStyleStr, "U", "Should the layer use type styles?", GH_ParamAccess.item, true);
            pManager.AddColourParameter("Color", "C", "Color of the layer style.", GH_ParamAccess.item);
            // Index 4 is the colour input; making it optional lets the component solve with no
            // colour wired, which SolveInstanceDerived detects through getColor.
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLayerParam(), "CSLayer", "La", "The created ConSteel layer.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Creates a ConSteel <see cref="Layer"/> object from input parameters.
        /// </summary>
        protected override GH_Goo<Layer> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            bool visible = false, locked = false, useTypeStyle = false;
            System.Drawing.Color color = System.Drawing.Color.Black;

            // Loop over params and assert return if not collected.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref visible)) return null;
            if (!DA.GetData(index++, ref locked)) return null;
            if (!DA.GetData(index++, ref useTypeStyle)) return null;
            // The colour read has no early return because the input is optional; getColor only
            // records whether a value arrived.
            bool getColor = DA.GetData(index++, ref color);

            // Both operands are plain bools, so & gives the same result as &&; the remark is only
            // a note and the layer is still built.
            if (getColor & useTypeStyle) AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                "Note: "+ useTypeStyleStr+" must be set to false for the objects to take on the layer color.");

            Layer layer;

            // If any object already exist, pick the next one from the list to reuse. (Editing)
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Check if correct owner object was referenced.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                
                // Edits the owned layer in place instead of creating another; modifyIndex is
                // advanced so the next call takes the next owned object.
                layer = (Layer)ownedCSObjects[modifyIndex++];
                layer.Name = name;
                layer.Visible = visible;
                layer.Locked = locked;
                layer.UseTypeStyle = useTypeStyle;
            }
            else // If not, create a layer instance.
                layer = new Layer(name, visible, locked, useTypeStyle, InstanceGuid);
            
            // The four System.Drawing channels are copied in A, R, G, B order into the ConSteel
            // colour type.
            layer.Style.Color = new Color(color.A, color.R, color.G, color.B);
            return new CSLayerType(layer);
        }

    }
}
