/*
 * Defines a hidden, obsolete component that still registers a name text input, a calculation-order
 * enum input and a design-settings output under a fixed Guid, so that Grasshopper, which matches
 * saved components by ComponentGuid, can still open documents that hold it. Solving it only adds
 * an error message and sets no output.
 */
using Grasshopper.Kernel;
using TeldaVel.Components.Calculation;
using TeldaVel.Components.General;
using TeldaVel.Parameters.Calculation.Design;
using System;
using System.Drawing;

using DesignSettingsStrings = TeldaVel.Resources.Strings.Calculation.DesignSettings;
using OldComponentStrings = TeldaVel.Resources.Strings.Old.OldComponents;

namespace TeldaVel.Components.OldComponents._3._1
{
    [Obsolete]
    public class DesignSettingsComponent_3_1 : CSComponent
    {
        #region Properties
        protected override Bitmap Icon => TeldaVel.Properties.Resources.DesignSettingsParameter;

        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// Read from the resource strings on each access; the static form gives the Guid without an
        /// instance.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(DesignSettingsStrings.DesignSettingsComponent_Guid_3_1);

        /// <summary>
        /// Hidden components are left off the toolbar, so this one cannot be newly placed from
        /// there.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        #endregion

        #region Construction
        public DesignSettingsComponent_3_1() : base(
            OldComponentStrings.DesignSettingsComponent_Name,
            OldComponentStrings.DesignSettingsComponent_NickName,
            OldComponentStrings.DesignSettingsComponent_Description,
            "Pangolin",
            "07 | Calculation")
        {
        }

        #endregion

        #region Interface overrides
        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            // The empty-string default gives the input persistent data, so it is satisfied even
            // when nothing is connected.
            inputManager.AddTextParameter("Name", "N", "Name of the design settings", GH_ParamAccess.item, "");
            AddEnumParam(inputManager, 1, DesignSettingsStrings.CalcOrder_Name, DesignSettingsStrings.CalcOrder_NickName, DesignSettingsStrings.CalcOrder_Description,
                GH_ParamAccess.item, CalcOrder.FirstOrder);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager outputManager)
        {
            outputManager.AddParameter(new DesignSettingsParam());
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No input is read and no output is set, so anything wired downstream receives no
            // design settings.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, OldComponentStrings.ObsoleteComponentMessage);
        }
        #endregion
    }

}
