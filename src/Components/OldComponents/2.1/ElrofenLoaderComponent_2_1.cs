/*
 * Keeps an obsolete loader component openable in saved documents. It registers one file-path input
 * and a long, fixed list of list-access model-object outputs, but its solve step never reads the
 * input or assigns any output, so every output stays empty and the only visible effect is an
 * obsolete warning. Hidden exposure keeps it off the toolbar, so it only appears when a document
 * already contains it.
 */
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.General;
using TeldaVel.Resources.Strings.Geometry;
using TeldaVel.Resources.Strings.Struct;
using Grasshopper.Kernel;
using System;
using Param = TeldaVel.Resources.Strings.General.ElrofenLoader;
using Comp = TeldaVel.Resources.Strings.General.ElrofenLoader;
using System.IO;
using System.Reflection;
using TeldaVel.Resources.Strings.Loads;
using TeldaVel.Components.OldComponents._3._1;

#pragma warning disable CS0618 // Type or member is obsolete
namespace TeldaVel.Components.OldComponents._2._1
{
    [Obsolete]
    public class ElrofenLoaderComponent_2_1 : CSComponent
    {
        public ElrofenLoaderComponent_2_1()
            : base(
                  Comp.ElrofenLoaderComponent_Name,
                  Comp.ElrofenLoaderComponent_NickName,
                  Comp.ElrofenLoaderComponent_Description,
                  "Pangolin",
                  "08 | I/O")
        {
        }

        /// <summary>
        /// A new Guid is built from a resource string on every access. The value must stay fixed,
        /// because saved components are matched to this class by this ID.
        /// </summary>
        public static Guid ComponentGuidStatic { get => new Guid(Comp.ComponentGuidStatic_2_1); }
        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, so users cannot place new instances
        /// from it; existing instances still load through the GUID.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // The default is resolved once, when inputs are registered: a file named
            // DefaultModel.elrofen in the folder that holds the executing assembly. For an
            // assembly in folder D, the default is D\DefaultModel.elrofen. Nothing checks that the
            // file exists.
            pManager.AddTextParameter(Param.FilePath_Name, Param.FilePath_NickName, Param.FilePath_Description, GH_ParamAccess.item, Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName, "DefaultModel.elrofen"));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output indices follow this registration order, starting with lines at index 0 and
            // ending with structural groups as the last output. Reordering these lines changes the
            // index of every later output.
            pManager.AddParameter(new CSLineParam(), Line.Line_Name, Line.Line_Nick, Line.Line_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSArcParam(), Arc.Arc_Name, Arc.Arc_Nick, Arc.Arc_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSPolygonParam(), Polygon.Polygon_Name, Polygon.Polygon_Nick, Polygon.Polygon_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSSectionParam(), Section.SectionName, Section.SectionNick, Section.SectionDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSSteelParam(), Steel.SteelName, Steel.SteelNick, Steel.SteelDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSConcreteParam(), Concrete.ConcreteName, Concrete.ConcreteNick, Concrete.ConcreteDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLayerParam(), Layer.Layer_Name, Layer.Layer_Nick, Layer.Layer_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSReleaseParam(), Release.ReleaseName, Release.ReleaseNick, Release.ReleaseDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSBeamParam(), Beam.Beam_Name, Beam.Beam_Nick, Beam.Beam_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSPlateParam(), Plate.Plate_Name, Plate.Plate_Nick, Plate.Plate_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSSupportParam(), Support.SupportName, Support.SupportNick, Support.SupportDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSSupportPointParam(), SupportPoint.SupportPointName, SupportPoint.SupportPointNick, SupportPoint.SupportPointDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSSupportEdgeParam(), Edge.SupportEdgeName, Edge.SupportEdgeNick, Edge.SupportEdgeDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSSupportPlateParam(), SupportPlate.SupportPlateName, SupportPlate.SupportPlateNick, SupportPlate.SupportPlateDesc, GH_ParamAccess.list);
            // The link strings are reached through the full Resources.Strings.Param path because a
            // bare Param in this file resolves to the ElrofenLoader alias declared in the using
            // directives.
            pManager.AddParameter(new CSLinkParam(), Resources.Strings.Param.LinkParam.LinkName, Resources.Strings.Param.LinkParam.LinkNick, Resources.Strings.Param.LinkParam.LinkDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLoadGroupParam(), LoadGroup.LoadGroupName, LoadGroup.LoadGroupNick, LoadGroup.LoadGroupDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLoadCaseParam(), LoadCase.LoadCaseName, LoadCase.LoadCaseNick, LoadCase.LoadCaseDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombination.LoadCombinationName, LoadCombination.LoadCombinationNick, LoadCombination.LoadCombinationDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSNodeLoadParam(), NodeLoad.NodeLoadName, NodeLoad.NodeLoadNick, NodeLoad.NodeLoadDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLineLoadParam(), LineLoad.LineLoadName, LineLoad.LineLoadNick, LineLoad.LineLoadDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), LTS.LoadTransferSurfaceName, LTS.LoadTransferSurfaceNick, LTS.LoadTransferSurfaceDesc, GH_ParamAccess.list);
            pManager.AddParameter(new CSSurfaceLoadParam(), SurfaceLoad.SurfaceLoadName, SurfaceLoad.SurfaceLoadNick, SurfaceLoad.SurfaceLoadDesc, GH_ParamAccess.list);
            pManager.AddParameter(new RigidBodyParam(), RigidBody.RigidBodyName, RigidBody.RigidBodyNick, RigidBody.RigidBodyDesc, GH_ParamAccess.list);
            pManager.AddParameter(new DiaphragmParam(), Diaphragm.DiaphragmName, Diaphragm.DiaphragmNick, Diaphragm.DiaphragmDesc, GH_ParamAccess.list);
            pManager.AddParameter(new StructuralGroupParam(), StructuralGroup.StructuralGroupName, StructuralGroup.StructuralGroupNick, StructuralGroup.StructuralGroupDesc, GH_ParamAccess.list);
        }

        /// <summary>
        /// Reads no input and sets no output. The only effect is a warning-level runtime message
        /// taken from the obsolete-components resource strings.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Resources.Strings.Old.OldComponents.ObsoleteComponentMessage);
            return;
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReadFromFileComponent;
    }
}
