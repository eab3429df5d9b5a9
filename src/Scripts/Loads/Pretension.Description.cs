/*
 * Declares the pretension component's four item inputs (beam, force, load case and name) and its
 * one output, labelled from the Loads Pretension resources.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;

using Resources = TeldaVel.Resources.Strings.Loads.Pretension;

namespace TeldaVel.Scripts.Loads
{
    partial class PretensionComponent
    {
        protected override IEnumerable<GH_Param> InputParameters
        {
            get
            {
                // Each input passes a newly created model object as its fifth argument. Since this
                // getter is an iterator, enumerating it twice yields two independent sets of
                // objects.
                yield return new GH_Param(Resources.Beam_Name, Resources.Beam_NickName, Resources.Beam_Description,
                    GH_ParamAccess.item, new Models.Geometry.Beam());
                yield return new GH_Param(Resources.Force_Name, Resources.Force_NickName, Resources.Force_Description,
                    GH_ParamAccess.item, new Models.Loads.Force());
                yield return new GH_Param(Resources.LoadCase_Name, Resources.LoadCase_NickName, Resources.LoadCase_Description,
                    GH_ParamAccess.item, new ImplicitLoadCase());
                yield return new GH_Param(Resources.Name_Name, Resources.Name_NickName, Resources.Name_Description,
                    GH_ParamAccess.item, new Loads.PretensionName());
            }
        }


        protected override IEnumerable<GH_Param> OutputParameters
        {
            // Labelled by the PretensionName, PretensionNick and PretensionDesc keys rather than
            // the Name_ keys of the name input.
            get { yield return new GH_Param(Resources.PretensionName, Resources.PretensionNick, Resources.PretensionDesc, GH_ParamAccess.item); }
        }
    }
}
