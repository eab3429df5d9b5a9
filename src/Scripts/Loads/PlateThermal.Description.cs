/*
 * Lists the plate thermal load component's six inputs and single output, each a GH_Param labelled
 * from the Loads PlateThermal resources.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;

using Resources = TeldaVel.Resources.Strings.Loads.PlateThermal;

namespace TeldaVel.Scripts.Loads
{
    partial class PlateThermalComponent
    {
        protected override IEnumerable<GH_Param> InputParameters
        {
            get
            {
                // Every input here is item access and passes a newly created model object as its
                // fifth argument: plate, T1, T2 and Tref values, an implicit load case and a name,
                // in that order. Because the getter is an iterator, these objects are rebuilt on
                // every enumeration rather than shared.
                yield return new GH_Param(Resources.Plate_Name, Resources.Plate_NickName, Resources.Plate_Description,
                    GH_ParamAccess.item, new Models.Geometry.Plate());
                yield return new GH_Param(Resources.T1_Name, Resources.T1_NickName, Resources.T1_Description,
                    GH_ParamAccess.item, new Models.Loads.T1());

                yield return new GH_Param(Resources.T2_Name, Resources.T2_NickName, Resources.T2_Description,
                    GH_ParamAccess.item, new Models.Loads.T2());
                yield return new GH_Param(Resources.Tref_Name, Resources.Tref_NickName, Resources.Tref_Description,
                    GH_ParamAccess.item, new Models.Loads.Tref());
                yield return new GH_Param(Resources.LoadCase_Name, Resources.LoadCase_NickName,
                    Resources.LoadCase_Description, GH_ParamAccess.item, new ImplicitLoadCase());
                yield return new GH_Param(Resources.Name_Name, Resources.Name_NickName, Resources.Name_Description,
                    GH_ParamAccess.item, new Loads.PlateThermalName());
            }
        }

        protected override IEnumerable<GH_Param> OutputParameters
        {
            // The output's label keys are PlateThermalName, PlateThermalNick and PlateThermalDesc,
            // separate from the Name_ keys used for the name input above.
            get { yield return new GH_Param(Resources.PlateThermalName, Resources.PlateThermalNick, Resources.PlateThermalDesc, GH_ParamAccess.item); }
        }
    }
}
