/*
 * Wraps a ConSteel load transfer surface as a Grasshopper value so it can flow between components,
 * be cast to related types and be drawn in Rhino viewports. Parameters pairs each editable surface
 * property with a matching Grasshopper parameter. Drawing and clipping use a cached GH_Surface
 * built from the surface's polygon. The Value setter subscribes to the wrapped object's
 * ValueChanged event, so any change clears that cache and the next draw rebuilds it. CastToDerived
 * handles the conversions, reaching GH_Surface by way of the polygon type.
 */
using ConSteel;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Resources.Strings.Loads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using CSPolygon = ConSteel.ModelObjects.Geometry.Polygon;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Represents wrapper for ConSteel LoadTransferSurface class.
    /// </summary>
    public class LoadTransferSurfaceType : BaseCSType<LoadTransferSurface>, IGH_PreviewData, ICSSurfaceLoadBearingType
    {
        /// <summary>
        /// Cached preview geometry; null means it must be rebuilt from Value.Polygon on next
        /// access, and HandleValueChange resets it to null.
        /// </summary>
        private GH_Surface _displayProxy;

        /// <summary>
        /// Returns a fresh list on every call, pairing six LoadTransferSurface properties, looked
        /// up by reflection through nameof, with parameters whose names and descriptions come from
        /// the LTS resources; every entry uses item access.
        /// </summary>
        public static IReadOnlyList<ConSteelPropertyParameter> Parameters() =>
            new List<ConSteelPropertyParameter>
            {
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.Name)),
                                              new Param_String()
                                              {
                                                  Name = LTS.Name_Name,
                                                  NickName = LTS.Name_NickName,
                                                  Description = LTS.Name_Description,
                                                  Access = GH_ParamAccess.item
                                              }),
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.Polygon)),
                                              new CSPolygonParam()
                                              {
                                                  Name = LTS.PolygonParam_Name,
                                                  NickName = LTS.PolygonParam_NickName,
                                                  Description = LTS.PolygonParam_Description,
                                                  Access = GH_ParamAccess.item
                                              }),
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.Beams)),
                                              new CSBeamParam()
                                              {
                                                  Name = LTS.Beams_Name,
                                                  NickName = LTS.Beams_NickName,
                                                  Description = LTS.Beams_Description,
                                                  Access = GH_ParamAccess.item
                                              }),
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.LoadEccZ)),
                                              new Param_Number()
                                              {
                                                  Name = LTS.LoadEccZ_Name,
                                                  NickName = LTS.LoadEccZ_NickName,
                                                  Description = LTS.LoadEccZ_Description,
                                                  Access = GH_ParamAccess.item
                                              }),
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.DistributionMethod)),
                                              new EnumParam<ConSteel.Constants.eDistMethod>(ConSteel.Constants.eDistMethod.AreaBased)
                                              {
                                                  Name = LTS.DistributionMethod_Name,
                                                  NickName = LTS.DistributionMethod_NickName,
                                                  Description = LTS.DistributionMethod_Description,
                                                  Access = GH_ParamAccess.item
                                              }),
                new ConSteelPropertyParameter(typeof(LoadTransferSurface).GetProperty(nameof(LoadTransferSurface.BeamDefType)),
                            new EnumParam<eBeamDefType>(eBeamDefType.Manual)
                            {
                                Name = LTS.BeamDefType_Name,
                                NickName = LTS.BeamDefType_NickName,
                                Description = LTS.BeamDefType_Description,
                                Access = GH_ParamAccess.item
                            }),
            };

        public GH_Surface DisplayProxy
        {
            get
            {
                // Built lazily, on first use and again after each change notification, so repeated
                // redraws reuse one surface.
                if (_displayProxy == null)
                {
                    _displayProxy = new GH_Surface();
                    // Conversion is delegated to CSPolygonType, so Value must be set before the
                    // preview is touched.
                    new CSPolygonType(Value.Polygon).CastTo(ref _displayProxy);
                }
                return _displayProxy;
            }
        }

        public override LoadTransferSurface Value
        {
            get => base.Value;
            set
            {
                // At this point Value still returns the old object, because base.Value is not yet
                // replaced; unhooking it stops an earlier surface from clearing this wrapper's
                // cache.
                if (Value != null)
                {
                    Value.ValueChanged -= HandleValueChange;
                }

                base.Value = value;
                if (value != null)
                {
                    // Hooks the new object so edits to it invalidate the cached preview.
                    Value.ValueChanged += HandleValueChange;
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation exposing the same wrapped object through
        /// ICSSurfaceLoadBearingType.
        /// </summary>
        ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => Value;

        public LoadTransferSurfaceType()
        {
            Value = null;
        }

        public LoadTransferSurfaceType(LoadTransferSurface value)
        {
            Value = value;
        }

        /// <summary>
        /// Shares the source's LoadTransferSurface instance rather than copying it, so both
        /// wrappers subscribe to the same object's events.
        /// </summary>
        public LoadTransferSurfaceType(LoadTransferSurfaceType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Because of the copy constructor, the duplicate refers to the same underlying surface
        /// object.
        /// </summary>
        public override IGH_Goo Duplicate() => new LoadTransferSurfaceType(this);

        /// <summary>
        /// Tries each supported target in turn and returns false for any other type. For example, a
        /// request for GH_Surface first casts this to CSPolygonType through this same method, then
        /// lets that polygon cast itself.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(LoadTransferSurfaceType))
            {
                // Returns this instance itself, not a copy.
                target = (Q)(object)this;
                return true;
            }
            else if (typeof(Q) == typeof(SurfaceLoadBearingType))
            {
                // The cast always holds, since LoadTransferSurface converts implicitly to
                // ISurfaceLoadBearing, as the explicit interface property shows.
                target = (Q)(object)new SurfaceLoadBearingType((ISurfaceLoadBearing)Value);
                return true;
            }
            else if (typeof(Q) == typeof(CSPolygonType))
            {
                target = (Q)(object)new CSPolygonType(Value.Polygon);
                return true;
            }
            else if (typeof(Q) == typeof(GH_Surface))
            {
                CSPolygonType csPolygon = null;
                if (this.CastTo(ref csPolygon))
                {
                    // The result is whatever the polygon's own conversion reports; when it fails,
                    // control falls through to return false.
                    return csPolygon.CastTo(ref target);
                }
            }
            return false;
        }

        /// <summary>
        /// Clearing the cache is enough; DisplayProxy rebuilds it on the next draw or clipping-box
        /// query.
        /// </summary>
        public void HandleValueChange(object sender, EventArgs e) => _displayProxy = null;

        public void DrawViewportWires(GH_PreviewWireArgs args) => DisplayProxy.DrawViewportWires(args);

        public void DrawViewportMeshes(GH_PreviewMeshArgs args) => DisplayProxy.DrawViewportMeshes(args);

        /// <summary>
        /// Reports true only when the cast to GH_Surface succeeds, so callers can test before using
        /// the out value.
        /// </summary>
        public bool GetGHSurface(out GH_Surface surface)
        {
            surface = null;
            if (this.CastTo(ref surface))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The short resource string is used as the type name and the longer one as its
        /// description.
        /// </summary>
        public override string TypeName => LTS.LoadTransferSurfaceNick;

        public override string TypeDescription => LTS.LoadTransferSurfaceName;

        /// <summary>
        /// Reads the bounds from the preview surface, which also builds that surface if it is not
        /// yet cached.
        /// </summary>
        public BoundingBox ClippingBox => DisplayProxy.ClippingBox;
    }
}
