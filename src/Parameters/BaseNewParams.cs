/*
 * Defines Grasshopper parameters that hold ConSteel model objects wrapped in BaseCSType goo, with
 * concrete parameters for model objects, portions, layers, arcs, edges, lines and nodes.
 * BaseCSParam registers each instance with the IOController of its root document whenever it is
 * added to, moved between or removed from documents, so the controller can reach the held objects
 * through OwnedCSObjects. Data can only arrive through wires or code, because the prompts for
 * setting persistent data by hand are switched off. BaseCSPreviewableParam adds viewport preview,
 * and the arc, edge and line parameters draw wires only.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using TeldaVel.Util;
using ConSteel.ModelObjects;
using ConSteelClassLib.Serialization.Desc;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace TeldaVel.Parameters
{
    /// <summary>
    /// T is the goo type and Q the model object it wraps; the constraint T : BaseCSType&lt;Q&gt;
    /// with Q : IModelObject is what lets OwnedCSObjects read each item's Value as an IModelObject.
    /// </summary>
    public abstract class BaseCSParam<T, Q> : GH_PersistentParam<T>, IGHDocumentRootAware, IO_ModelObjectOwner
        where T : BaseCSType<Q>
        where Q : class, IModelObject
    {
        /// <summary>
        /// Null when the parameter is not in any document, since the ?. chain stops at a null
        /// OnPingDocument; otherwise the root document, the same key the registration hooks below
        /// pass to IOController.GetInstance.
        /// </summary>
        public GH_Document GH_DocumentRoot
            => OnPingDocument()?.GetRootDocument();
        /// <summary>
        /// Covers persistent data only, the values stored in the parameter itself, not data
        /// arriving through wires; the Select is deferred, so the values are read when the caller
        /// enumerates.
        /// </summary>
        public IEnumerable<IModelObject> OwnedCSObjects
            => PersistentData.Select(o => o.Value);

        protected BaseCSParam(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access = GH_ParamAccess.item) 
            : base(name, nickname, description, category, subCategory)
        {
            // Applied after the base constructor runs; every concrete parameter in this file
            // passes item access.
            Access = access;
        }
        /// <summary>
        /// Serialization is left to GH_PersistentParam; if a subclass adds state, Write and Read
        /// must be extended together so files read back what was written.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            return base.Read(reader);
        }
        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();
        }
        /// <summary>
        /// Returning cancel makes the set-one and set-multiple menu actions do nothing, so
        /// persistent data cannot be picked by hand.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref T value)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<T> values)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Returning false reports the collection as unchanged, so managing the collection never
        /// alters stored data.
        /// </summary>
        protected override bool Prompt_ManageCollection(GH_Structure<T> values)
        {
            return false; //Nothing Changed.
        }

        public override void AddedToDocument(GH_Document document)
        {
            // GetInstance creates the controller on first use; the null-conditionals skip
            // registration when there is no root document. List.Add does not check for an existing
            // entry, so each call appends one.
            IOController.GetInstance(document.GetRootDocument())?.Parameters?.Add(this);
            base.AddedToDocument(document);
        }
        public override void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument)
        {
            // When both documents share a root controller, the Remove then Add keeps a single
            // entry but moves it to the end of the list.
            IOController.GetInstance(oldDocument.GetRootDocument())?.Parameters?.Remove(this);
            IOController.GetInstance(newDocument.GetRootDocument())?.Parameters?.Add(this);
            base.MovedBetweenDocuments(oldDocument, newDocument);
        }
        public override void RemovedFromDocument(GH_Document document)
        {
            // List.Remove drops only the first matching entry and does nothing if the parameter
            // was never added.
            IOController.GetInstance(document.GetRootDocument())?.Parameters?.Remove(this);
            base.RemovedFromDocument(document);
        }
    }
    /// <summary>
    /// A basic <see cref="GH_PersistentParam{T}"/> type, for managing <see cref="BaseCSType{T}"/> typed data while in GH, which can also be previewed on the viewport if baked.
    /// </summary>
    public abstract class BaseCSPreviewableParam<T, Q> : BaseCSParam<T, Q>, IGH_PreviewObject where T : BaseCSType<Q> where Q : class, IModelObject
    {

        protected BaseCSPreviewableParam(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access = GH_ParamAccess.item) 
            : base(name, nickname, description, category, subCategory, access)
        {
        }

        /// <summary>
        /// Stores the preview-off state that IGH_PreviewObject requires.
        /// </summary>
        public bool Hidden { get; set; }

        public bool IsPreviewCapable => true;

        /// <summary>
        /// Recomputed on every read by Preview_ComputeClippingBox from the parameter's data.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <summary>
        /// Virtual so a subclass can drop the shaded pass, as the arc, edge and line parameters do
        /// by overriding it with an empty body.
        /// </summary>
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.Preview_DrawMeshes(args);

        }
        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }
    }
    /// <summary>
    /// A basic parameters, which can hold a <see cref="IModelObject"/> of ConSteel in object form of <see cref="ModelObject"/>.
    /// </summary>
    public class CSModelObjectParam : BaseCSParam<CSModelObjectType, IModelObject>
    {
        /// <summary>
        /// The GUID identifies this parameter type in saved definitions, so it must stay fixed; the
        /// same holds for each ComponentGuid below.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c531a3c7-5990-4429-8a25-3d515dda10af");

        protected override Bitmap Icon => Properties.Resources.ModelObjectParameter;
        /// <summary>
        /// Senary puts the parameter in the sixth toolbar section, while the arc, line and point
        /// parameters use primary.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// With Q set to IModelObject itself, this parameter accepts any model object wrapped in
        /// CSModelObjectType.
        /// </summary>
        public CSModelObjectParam() :
            base(Resources.Strings.Deconstruct.ModelObjectRes.ModelObject_Name,
                Resources.Strings.Deconstruct.ModelObjectRes.ModelObject_Nick,
                Resources.Strings.Deconstruct.ModelObjectRes.ModelObject_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
    }

    /// <summary>
    /// A basic parameters, which can hold a <see cref="ModelPortion"/> of ConSteel.
    /// </summary>
    public class ModelPortionParam : BaseCSParam<ModelPortionType, ConSteel.ModelObjects.General.Portions.ModelPortion>
    {
        public override Guid ComponentGuid => new Guid("07e6db98-04ff-4f69-9a0b-65285e255e74");

        protected override Bitmap Icon => Properties.Resources.ModelPortionParameter;
        public override GH_Exposure Exposure => GH_Exposure.senary;

        public ModelPortionParam() :
            base(Resources.Strings.General.ModelPortion.ModelPortion_Name,
                Resources.Strings.General.ModelPortion.ModelPortion_Nick,
                Resources.Strings.General.ModelPortion.ModelPortion_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
    }

    public class CSArcParam : BaseCSPreviewableParam<CSArcType, ConSteel.ModelObjects.Geometry.Arc>
    {
        public override Guid ComponentGuid
            => new Guid("8d6a0bf9-c85b-4bb8-966e-8ba8bdb04bc3");

        protected override Bitmap Icon
            => Properties.Resources.ArcParameter;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public CSArcParam() :
            base(Resources.Strings.Geometry.Arc.Arc_Name,
                Resources.Strings.Geometry.Arc.Arc_Nick,
                Resources.Strings.Geometry.Arc.Arc_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
        /// <summary>
        /// Left empty so arcs get no shaded pass and appear only as wires.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }
    }
    public class CSEdgeParam : BaseCSPreviewableParam<CSEdgeType, ConSteel.ModelObjects.Geometry.IEdge>
    {
        public override Guid ComponentGuid
            => new Guid("e07d7579-b2f7-4f7f-a63f-bc8aa3e3d138");

        protected override Bitmap Icon
            => Properties.Resources.EdgeParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;

        public CSEdgeParam() :
            base(Resources.Strings.Struct.Edge.Edge_Name,
                Resources.Strings.Struct.Edge.Edge_Nick,
                Resources.Strings.Struct.Edge.Edge_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
        /// <summary>
        /// Edges, like arcs, draw no shaded pass.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }
    }
    /// <summary>
    /// Derives from the non-previewable base, so layers are never drawn in the viewport.
    /// </summary>
    public class CSLayerParam : BaseCSParam<CSLayerType, ConSteel.ModelObjects.General.Layer>
    {
        public override Guid ComponentGuid
            => new Guid("3de0b7c7-021f-4a87-a2cf-ce0e22de64b2");

        protected override Bitmap Icon
            => Properties.Resources.LayerParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;

        public CSLayerParam() :
            base(Resources.Strings.General.Layer.Layer_Name,
                Resources.Strings.General.Layer.Layer_Nick,
                Resources.Strings.General.Layer.Layer_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
    }
    public class CSLineParam : BaseCSPreviewableParam<CSLineType, ConSteel.ModelObjects.Geometry.Line>
    {
        public override Guid ComponentGuid
            => new Guid("f261672b-fc25-45b4-8b69-39c18bda2e9c");

        protected override Bitmap Icon
            => Properties.Resources.LineParameter;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public CSLineParam() :
            base(Resources.Strings.Geometry.Line.Line_Name,
                Resources.Strings.Geometry.Line.Line_Nick,
                Resources.Strings.Geometry.Line.Line_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
        /// <summary>
        /// Lines likewise skip the shaded pass.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }
    }
    public class CSPointParam : BaseCSPreviewableParam<CSPointType, ConSteel.ModelObjects.Geometry.Node>
    {
        public override Guid ComponentGuid
            => new Guid("ca6f44a6-af75-4189-af5e-cf2be2902d1e");

        protected override Bitmap Icon
            => Properties.Resources.PointParameter;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public CSPointParam() :
            base(Resources.Strings.Param.PointParam.Point_Name,
                Resources.Strings.Param.PointParam.Point_Nick,
                Resources.Strings.Param.PointParam.Point_Description,
                Util.Constants.PangolinCategory,
                Util.Constants.ComponentSubCategory.Parameter,
                GH_ParamAccess.item)
        { }
        /// <summary>
        /// Points keep both passes, which matches the base behaviour.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.Preview_DrawMeshes(args);
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }
    }
}
