/*
 * Keeps a hidden, obsolete Grasshopper component registered so saved definitions that contain it
 * can still load. It declares an object-type filter input and an expiration input, plus
 * twenty-five tree outputs for structural and load objects. SolveInstance ignores all of these and
 * only posts an error message, so every output stays empty. The identity comes from a
 * resource-held Guid string, and the parameter lists only shape the component's inputs and outputs
 * on the canvas.
 */
using TeldaVel.Components.General;
using TeldaVel.Parameters;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using TeldaVel.Resources.Strings.Geometry;
using TeldaVel.Resources.Strings.General;
using static TeldaVel.Resources.Strings.General.InputComponent;
using TeldaVel.Resources.Strings.Loads;
using TeldaVel.Resources.Strings.Param;
using TeldaVel.Resources.Strings.Struct;
using static TeldaVel.Resources.Strings.Old.OldComponents;
using System;


namespace TeldaVel.Components.OldComponents._2._1
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever other code refers to this type; it
    /// has no effect on how Grasshopper runs the component.
    /// </summary>
    [System.Obsolete]
    public class CSLiveInputComponent_2_1 : CSComponent
    {
        /// <summary>
        /// Passes the resource strings to the base class, along with the fixed "Pangolin" tab and
        /// the "08 | I/O" panel.
        /// </summary>
        public CSLiveInputComponent_2_1()
               : base(CSInputComponent_Name, CSInputComponent_NickName, CSInputComponent_Description, "Pangolin", "08 | I/O")
        {}

        /// <summary>
        /// A new Guid is parsed from the resource string on every access. It is static so the
        /// identity can be read without creating an instance, and Grasshopper stores ComponentGuid
        /// in saved files to recreate the component, so this value must not change.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(ComponentGuidStatic_2_1);
        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// A hidden exposure keeps the component off the toolbar, while documents that already hold
        /// it can still create it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// These values are the choices offered by the filter input, and ALL is its default. In
        /// this code they are used only as that option set and default, never read back in
        /// SolveInstance.
        /// </summary>
        public enum FixedObjectTypes
        {
            ALL,
            Line,
            Arc,
            Polygon,
            Beam,
            Section,
            Release,
            Steel,
            CoatedSteel,
            SupportModel,
            SupportPoint,
            SupportEdge,
            SupportPlate,
            Link,
            RigidBody,
            Diaphragm,
            StructuralGroup,
            LoadGroup,
            LoadCase,
            LoadCombination,
            NodeLoad,
            LineLoad,
            LoadTransferSurface,
            Layer,
            MassDirection,
            NodeMass,
            MassGroup,
            MassCase,
            MassCombination
        };

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // pos counts the inputs registered so far, so after the filter it is 1, which is the
            // index the following expiration input receives. The filter takes a list, so several
            // object types can be given at once, while the expiration input takes a whole tree of
            // any data type.
            int pos = 0;

            // Filter
            AddEnumParam<FixedObjectTypes>(pManager, pos, ObjectTypes_Name,ObjectTypes_NickName, ObjectTypes_Description, GH_ParamAccess.list, FixedObjectTypes.ALL);
            pos++;

            // Expiration
            pManager.AddGenericParameter(ExpirationParameter_Name, ExpirationParameter_NickName, ExpirationParameter_Description, GH_ParamAccess.tree);
        }

        /// <summary>
        /// Registration order fixes each output's index, from 0 for lines to 24 for structural
        /// groups, so inserting or removing one shifts every later index. All outputs use tree
        /// access, but nothing in this class ever writes to them.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLineParam(), Line.Line_Name, Line.Line_Nick, Line.Line_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSArcParam(), Arc.Arc_Name, Arc.Arc_Nick, Arc.Arc_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSPolygonParam(), Polygon.Polygon_Name, Polygon.Polygon_Nick, Polygon.Polygon_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSectionParam(), Steel.SteelName, Steel.SteelNick, Steel.SteelDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSConcreteParam(), Concrete.ConcreteName, Concrete.ConcreteNick, Concrete.ConcreteDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLayerParam(), Layer.Layer_Name, Layer.Layer_Nick, Layer.Layer_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSteelParam(), Steel.SteelName, Steel.SteelNick, Steel.SteelDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSReleaseParam(), Release.ReleaseName, Release.ReleaseNick, Release.ReleaseDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSBeamParam(), Beam.Beam_Name, Beam.Beam_Nick, Beam.Beam_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSPlateParam(), Plate.Plate_Name, Plate.Plate_Nick, Plate.Plate_Description, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSupportParam(), Support.SupportName, Support.SupportNick, Support.SupportDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSupportPointParam(), SupportPoint.SupportPointName, SupportPoint.SupportPointNick, SupportPoint.SupportPointDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSupportEdgeParam(), Edge.SupportEdgeName, Edge.SupportEdgeNick, Edge.SupportEdgeDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSupportPlateParam(), SupportPlate.SupportPlateName, SupportPlate.SupportPlateNick, SupportPlate.SupportPlateDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLinkParam(), LinkParam.LinkName, LinkParam.LinkNick, LinkParam.LinkDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLoadGroupParam(), LoadGroup.LoadGroupName, LoadGroup.LoadGroupNick, LoadGroup.LoadGroupDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLoadCaseParam(), LoadCase.LoadCaseName, LoadCase.LoadCaseNick, LoadCase.LoadCaseDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombination.LoadCombinationName, LoadCombination.LoadCombinationNick, LoadCombination.LoadCombinationDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSNodeLoadParam(), NodeLoad.NodeLoadName, NodeLoad.NodeLoadNick, NodeLoad.NodeLoadDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLineLoadParam(), LineLoad.LineLoadName, LineLoad.LineLoadNick, LineLoad.LineLoadDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), LTS.LoadTransferSurfaceName, LTS.LoadTransferSurfaceNick, LTS.LoadTransferSurfaceDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new CSSurfaceLoadParam(), SurfaceLoad.SurfaceLoadName, SurfaceLoad.SurfaceLoadNick, SurfaceLoad.SurfaceLoadDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new RigidBodyParam(), RigidBody.RigidBodyName, RigidBody.RigidBodyNick, RigidBody.RigidBodyDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new DiaphragmParam(), Diaphragm.DiaphragmName, Diaphragm.DiaphragmNick, Diaphragm.DiaphragmDesc, GH_ParamAccess.tree);
            pManager.AddParameter(new StructuralGroupParam(), StructuralGroup.StructuralGroupName, StructuralGroup.StructuralGroupNick, StructuralGroup.StructuralGroupDesc, GH_ParamAccess.tree);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only an error-level runtime message is raised, and no SetData call follows. Any
            // wires attached downstream therefore receive nothing, and the component is shown in
            // an error state.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ObsoleteComponentMessage);
        }
        /// <summary>
        /// The icon comes from the compiled project resources.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReadFromConsteelComponent;
    }
}
