/*
 * Describes the linear surface load component's parameters, labelled from the Loads SurfaceLoad
 * resource strings. Private iterator properties build the GH_Param sequences and the overriding
 * properties return them, so each enumeration creates fresh descriptors and model objects. The
 * input sequence has fourteen entries and the output sequence has one.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Resources = TeldaVel.Resources.Strings.Loads.SurfaceLoad;

namespace TeldaVel.Scripts.Loads
{
    partial class LinearSurfaceLoadComponent
    {
        private IEnumerable<GH_Param> OutputParameter
        {
            // The output uses the SurfaceLoadName, SurfaceLoadNick and SurfaceLoadDesc keys.
            get { yield return new GH_Param(Resources.SurfaceLoadName, Resources.SurfaceLoadNick, Resources.SurfaceLoadDesc, GH_ParamAccess.item); }
        }

        protected override IEnumerable<GH_Param> OutputParameters
        {
            get { return OutputParameter; }
        }

        private IEnumerable<GH_Param> InputParameter
        {
            get
            {
                // Three points come first, each with a new Point; the order of the yields puts
                // them ahead of the polygon in the sequence.
                yield return new GH_Param(Resources.Point1_Name, Resources.Point1_NickName, Resources.Point1_Description,
                    GH_ParamAccess.item,new Models.Geometry.Point());
                yield return new GH_Param(Resources.Point2_Name, Resources.Point2_NickName, Resources.Point2_Description,
                    GH_ParamAccess.item,new Models.Geometry.Point());
                yield return new GH_Param(Resources.Point3_Name, Resources.Point3_NickName, Resources.Point3_Description,
                    GH_ParamAccess.item,new Models.Geometry.Point());
                // The polygon input is the only one in this file declared with
                // GH_ParamAccess.list; every other input is item access.
                yield return new GH_Param(Resources.PolygonParam_Name, Resources.PolygonParam_NickName, Resources.PolygonParam_Description,
                    GH_ParamAccess.list);
                // No fifth argument is passed for the load-bearing object, the multiplier or the
                // three load values.
                yield return new GH_Param(Resources.LoadBearingObject_Name, Resources.LoadBearingObject_NickName,
                    Resources.LoadBearingObject_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.LocalCoordinateSystem_Name, Resources.LocalCoordinateSystem_NickName,
                    Resources.LocalCoordinateSystem_Description, GH_ParamAccess.item,new Models.CoordinateSystem());
                // The two enum inputs get values wrapped in the nested Model type of CSEnumParam
                // for their enum: SurfaceLoadDirectionType.LX for the direction type and
                // LoadDirection.X for the load direction.
                yield return new GH_Param(Resources.DirectionType_Name, Resources.DirectionType_NickName,Resources.DirectionType_Description, GH_ParamAccess.item, new CSEnumParam<SurfaceLoadDirectionType>.Model(SurfaceLoadDirectionType.LX));
                yield return new GH_Param(Resources.LoadDirection_Name, Resources.LoadDirection_NickName,
                    Resources.LoadDirection_Description, GH_ParamAccess.item, new CSEnumParam<LoadDirection>.Model(LoadDirection.X));
                yield return new GH_Param(Resources.Multiplier_Name, Resources.Multiplier_NickName,Resources.Multiplier_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.Load1_Name, Resources.Load1_NickName, Resources.Load1_Description,
                    GH_ParamAccess.item);
                yield return new GH_Param(Resources.Load2_Name, Resources.Load2_NickName, Resources.Load2_Description,
                    GH_ParamAccess.item);
                yield return new GH_Param(Resources.Load3_Name, Resources.Load3_NickName, Resources.Load3_Description,
                    GH_ParamAccess.item);
                // Load case and name come last, with a new ImplicitLoadCase and a new
                // SurfaceLoadName instance.
                yield return new GH_Param(Resources.LoadCase_Name, Resources.LoadCase_NickName, Resources.LoadCase_Description,
                    GH_ParamAccess.item, new ImplicitLoadCase());
                yield return new GH_Param(Resources.Name_Name, Resources.Name_NickName, Resources.Name_Description, GH_ParamAccess.item, new Loads.SurfaceLoadName());
            }
        }

        protected override IEnumerable<GH_Param> InputParameters
        {
            get { return InputParameter; }
        }
    }
}
