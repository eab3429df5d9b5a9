/*
 * Wraps a ConSteelModel as Grasshopper goo and lets Grasshopper preview it by turning each model
 * object into its own goo wrapper. ValueAsPreviewDataList does that conversion and keeps only
 * wrappers that implement IGH_PreviewData. The clipping box and both draw methods each call it and
 * then pass the work on to every item in the result. The list is rebuilt on every access, so each
 * redraw or box query converts the whole model again.
 */
using ConSteel.ModelObjects.General;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using RHINO_CORE = Rhino.RhinoDoc;
using System.Collections.Generic;
using ConSteel.ModelObjects;
using System;
using TeldaVel.Components.Deconstruct;

namespace TeldaVel.DataTypes.General
{
    public class ConSteelModelType : GH_Goo<ConSteelModel>, IGH_PreviewData
    {
        public override bool IsValid
            => Value.IsValid;

        public override string TypeName => "ConSteelModel";

        public override string TypeDescription => "ConSteelModel description";

        public override IGH_Goo Duplicate()
        {
            return new ConSteelModelType(this);
        }

        private ConSteelModelType(ConSteelModelType source)
        {
            Value = source.Value;
        }

        public ConSteelModelType(ConSteelModel model)
        {
            Value = model;
        }

        public ConSteelModelType()
        {
            // The parameterless constructor builds a new ConSteelModel rather than leaving Value
            // null.
            Value = new ConSteelModel();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override bool CastTo<Q>(ref Q target)
        {
            Type type_of_Q = typeof(Q);

            // Only an exact ConSteelModel target succeeds; any other Q, object included, returns
            // false and leaves target unchanged.
            if (type_of_Q == typeof(ConSteelModel))
            {
                // The detour through object is needed because C# cannot cast a concrete type
                // straight to an unconstrained generic Q.
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        public List<IGH_PreviewData> ValueAsPreviewDataList
        {
            get
            {
                List<IGH_PreviewData> res = new List<IGH_PreviewData>();
                foreach (ModelObject mo in Value.AsList)
                {
                    var cGoo = TypeMaps_Helper.CreateNewGHObjectFromModelObject(mo);
                    // Objects whose wrapper does not implement IGH_PreviewData are left out
                    // without any message.
                    if (cGoo is IGH_PreviewData c)
                    {
                        res.Add(c);
                    }
                }
                return res;
            }
        }

        BoundingBox IGH_PreviewData.ClippingBox
            => Boundingbox();

        public BoundingBox Boundingbox()
        {
            var res = new BoundingBox();
            foreach (var item in ValueAsPreviewDataList)
            {
                // Grows the box to enclose each child's clipping box; with no previewable children
                // the default-constructed box is returned unchanged.
                res.Union(item.ClippingBox);
            }
            return res;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (var item in ValueAsPreviewDataList)
            {
                item.DrawViewportWires(args);
            }
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            foreach (var item in ValueAsPreviewDataList)
            {
                item.DrawViewportMeshes(args);
            }
        }
    }
}
