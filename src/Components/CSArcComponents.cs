/*
 * Converts a Rhino arc from the component's one derived input into a ConSteel arc and outputs it
 * wrapped in a CSArcType. On each solve it either updates the next arc this component instance
 * already owns, advancing modifyIndex, or builds a new arc stamped with the instance GUID. This
 * lets repeated solves reuse existing model objects instead of always creating new ones.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ConSteelClassLib;

using GH_IO.Serialization;

using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects;

using TeldaVel.Components.General;
using TeldaVel.Util;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using ConSteel.ModelObjects.General;

using As = TeldaVel.Resources.Strings.Geometry.Arc;

namespace TeldaVel.Components
{
    public class CSArcFromArcComponent : BaseCSLayeredComponent<Arc>
    {
        public CSArcFromArcComponent() : base(As.ArcFromArcComponent_Name, As.Arc_Nick, As.ArcFromRhinoComponent_Description, "Pangolin", "01 | Geometry")
        {
        }

        #region input and output
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            // This single arc input is read back during the solve at the position passed in as
            // nextInput.
            pManager.AddArcParameter("Arc", "A", "Standard Rhino arc", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            CSArcParam csArcParam = new CSArcParam();
            pManager.AddParameter(csArcParam, As.Arc_Name, As.Arc_Nick, As.Arc_Description, GH_ParamAccess.item);
        }
        #endregion

        protected override GH_Goo<Arc> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            Rhino.Geometry.Arc rhinoArc = default;           
            // A missing or invalid arc makes the solve return null, so this iteration produces no
            // output.
            if (!DA.GetData(nextInput++, ref rhinoArc)) return null;

            Arc csArc;
            // Both branches mark the arc as not clockwise, because the direction is not an input
            // of this component.
            bool clockwise = false;

            // On the reuse path, the stored object is cast to Arc and all of its geometry is
            // overwritten. The angles are taken in radians straight from the Rhino arc, and the
            // owner GUID is set again to this instance.
            if (modifyIndex < ownedCSObjects.Count)
            {
                csArc = ownedCSObjects[modifyIndex++] as Arc;

                csArc.Plane = Adapter.PlaneToPlane(rhinoArc.Plane);
                csArc.Radius = rhinoArc.Radius;
                csArc.EndAngleRad = rhinoArc.EndAngle;
                csArc.StartAngleRad = rhinoArc.StartAngle;
                csArc.Clockwise = clockwise;
                csArc.SetOwnerGuid(InstanceGuid, true);
            }
            else
            {
                csArc = new Arc(rhinoArc.Radius, rhinoArc.StartAngle, rhinoArc.EndAngle, Adapter.PlaneToPlane(rhinoArc.Plane), InstanceGuid, clockwise);
            }

            CSArcType csArcType = new CSArcType(csArc);
            return csArcType;
        }


        #region registration
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ArcfromArcComponent;
        public override Guid ComponentGuid => new Guid("{8813b4d2-ca24-4b99-909a-4030c35c1493}");
        #endregion
    }
}
