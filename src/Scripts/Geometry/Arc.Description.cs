/*
 * Describes the input and output parameters of the arc-from-points component. Each property yields
 * GH_Param descriptors whose name, nickname and description come from the Geometry Arc resource
 * strings, looked up under that resource class's Culture. The private iterator properties hold the
 * yield bodies and the overriding properties just return them, so every enumeration builds new
 * descriptor and point objects.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Resources = TeldaVel.Resources.Strings.Geometry.Arc;

#region References
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;
using TeldaVel.Scripts.Loads;
using ConSteel.API.Enums;
using GH_IO.Serialization;
#endregion

namespace TeldaVel.Scripts.Geometry
{
    partial class ArcFromPointsComponent
    {
        private IEnumerable<GH_Param> OutputParameter
        {
            // A single item output, built again on each enumeration.
            get { yield return new GH_Param(Resources.Arc_Name, Resources.Arc_Nick, Resources.Arc_Description, GH_ParamAccess.item); }
        }

        protected override IEnumerable<GH_Param> OutputParameters
        {
            get { return OutputParameter; }
        }

        private IEnumerable<GH_Param> InputParameter
        {
            get
            {
                // The yield order fixes the order of the six inputs in the sequence. BasePlane,
                // OrigoPoint, Clockwise and LocalCoordinateSys get no fifth argument; only the
                // start and end points receive a new Point instance.
                yield return new GH_Param(Resources.BasePlane_Name, Resources.BasePlane_NickName, Resources.BasePlane_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.StartPoint_Name,Resources.StartPoint_NickName,Resources.StartPoint_Description, GH_ParamAccess.item, new Models.Geometry.Point());
                yield return new GH_Param(Resources.EndPoint_Name,Resources.EndPoint_NickName,Resources.EndPoint_Description, GH_ParamAccess.item, new Models.Geometry.Point());
                yield return new GH_Param(Resources.OrigoPoint_Name,Resources.OrigoPoint_NickName,Resources.OrigoPoint_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.Clockwise_Name,Resources.Clockwise_NickName,Resources.Clockwise_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.LocalCoordinateSys_Name, Resources.LocalCoordinateSys_NickName, Resources.LocalCoordinateSys_Description, GH_ParamAccess.item);
            }
        }

        protected override IEnumerable<GH_Param> InputParameters
        {
            get { return InputParameter; }
        }
    }
}
