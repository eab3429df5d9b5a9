using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.Properties;
using TeldaVel.Components.Deconstruct;
using Grasshopper;
using TeldaVel.Resources.Strings.Deconstruct;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Struct;
using StringsOld = TeldaVel.Resources.Strings.Old.OldComponents;

#pragma warning disable CS0618 // Type or member is obsolete
namespace TeldaVel.Components.OldComponents._2._1
{
    /// <summary>
    /// Kept only so saved documents containing this component still load. It is hidden and computes
    /// nothing.
    /// </summary>
    [Obsolete]
    public class DeconstructSectionComponent_2_1 : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the DeconstructSectionComponent_2_1 class.
        /// </summary>
        public DeconstructSectionComponent_2_1()
          : base(StringsOld.DeconstructSectionComponent_Name, StringsOld.DeconstructSectionComponent_NickName, StringsOld.DeconstructSectionComponent_Description, "Pangolin", "01 | Geometry")
        {
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DeconstructSectionComponent;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(DeconstructGuids.DeconstructSection_Guid_2_1);
        /// <summary>
        /// Saved documents refer to the component by this GUID, so changing it stops files that
        /// contain it from loading.
        /// </summary>
        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// Hidden keeps it off the toolbar while existing instances can still be opened.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs and outputs stay registered so that wires in older documents reconnect to the
            // same slots.
            pManager.AddParameter(new CSSectionParam(), Section.Section_Name, Section.Section_NickName, Section.Section_Description, GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Section.Surfaces_Name, Section.Surfaces_NickName, Section.Surfaces_Description, GH_ParamAccess.list);
            pManager.AddTextParameter(Section.Parameters_Name, Section.Parameters_NickName, Section.Parameters_Description, GH_ParamAccess.list);
            pManager.AddTextParameter(Section.Attributes_Name, Section.Attributes_NickName, Section.Attributes_Description, GH_ParamAccess.list);
            pManager.AddParameter(new CSModelObjectParam(), Section.Material_Name, Section.Material_NickName, Section.Material_Description, GH_ParamAccess.item);
        }

        /// <summary>
        /// Reports that the component is obsolete.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only a warning is raised and no output is set, so downstream components receive no
            // data.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, StringsOld.ObsoleteComponentMessage);
            return;
        }
    }
}
