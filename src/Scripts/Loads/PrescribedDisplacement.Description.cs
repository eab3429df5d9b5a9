/*
 * Defines the prescribed displacement component's ten inputs and one output as GH_Param
 * descriptors labelled from the Loads PrescribedDisplacement resources. The inputs run in this
 * order: member, coordinate system, the X, Y, Z, XX, YY and ZZ values, load case, then name. Each
 * getter is an iterator, so every enumeration yields new descriptors and new model instances.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;
using Resources = TeldaVel.Resources.Strings.Loads.PrescribedDisplacement;

namespace TeldaVel.Scripts.Loads
{
    partial class PrescribedDisplacementComponent
    {
        protected override IEnumerable<GH_Param> InputParameters
        {
            get
            {
                // The structural member input is the only one here built without a fifth argument;
                // every other input receives a newly created model of its own type.
                yield return new GH_Param(Resources.StructuralMember_Name, Resources.StructuralMember_NickName, Resources.StructuralMember_Description,
                    GH_ParamAccess.item);
                yield return new GH_Param(Resources.CoordinateSys_Name, Resources.CoordinateSys_NickName, Resources.CoordinateSys_Description,
                    GH_ParamAccess.item, new Models.CoordinateSystem());

                // Each of the six value inputs has a distinct model type qualified with Loads (X,
                // Y, Z, XX, YY, ZZ), paired with matching resource keys ending in _NickName.
                yield return new GH_Param(Resources.X_Name, Resources.X_NickName, Resources.X_Description,
                    GH_ParamAccess.item, new Loads.X());

                yield return new GH_Param(Resources.Y_Name, Resources.Y_NickName, Resources.Y_Description,
                    GH_ParamAccess.item, new Loads.Y());
                yield return new GH_Param(Resources.Z_Name, Resources.Z_NickName, Resources.Z_Description,
                    GH_ParamAccess.item, new Loads.Z());
                yield return new GH_Param(Resources.XX_Name, Resources.XX_NickName, Resources.XX_Description,
                    GH_ParamAccess.item, new Loads.XX());
                yield return new GH_Param(Resources.YY_Name, Resources.YY_NickName, Resources.YY_Description,
                    GH_ParamAccess.item, new Loads.YY());
                yield return new GH_Param(Resources.ZZ_Name, Resources.ZZ_NickName, Resources.ZZ_Description,
                    GH_ParamAccess.item, new Loads.ZZ());
                yield return new GH_Param(Resources.LoadCase_Name, Resources.LoadCase_NickName, Resources.LoadCase_Description,
                    GH_ParamAccess.item, new ImplicitLoadCase());
                yield return new GH_Param(Resources.Name_Name, Resources.Name_NickName, Resources.Name_Description,
                    GH_ParamAccess.item, new Loads.PrescribedDisplacementName());
            }
        }

        protected override IEnumerable<GH_Param> OutputParameters
        {
            // One item output, labelled by the PrescribedDisplacementName,
            // PrescribedDisplacementNick and PrescribedDisplacementDesc keys.
            get { yield return new GH_Param(Resources.PrescribedDisplacementName, Resources.PrescribedDisplacementNick, Resources.PrescribedDisplacementDesc, GH_ParamAccess.item); }
        }
    }
}
