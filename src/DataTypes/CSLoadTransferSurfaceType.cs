/*
 * Wraps a load transfer surface for Grasshopper, makes it previewable, and converts it to polygon,
 * surface-load-bearing and surface types. Preview goes through a GH_Surface that is built lazily
 * from the value's polygon and then cached. The Value setter moves the ValueChanged subscription
 * from the old value to the new one, and HandleValueChange drops the cache so the next draw or
 * clipping-box read rebuilds it.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Supplementary;
using TeldaVel.ModelObjects;
using TeldaVel.Util.Rhino;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Runtime.ConstrainedExecution;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.Geometry;

namespace TeldaVel.DataTypes
{
	public class CSLoadTransferSurfaceType : BaseCSType<LoadTransferSurface>, IGH_PreviewData, ICSSurfaceLoadBearingType
	{
		private GH_Surface _displayProxy = null;
		public GH_Surface DisplayProxy
		{
			get
			{
				if (_displayProxy is null)
				{
					_displayProxy = new GH_Surface();
					var polyCs = new CSPolygonType(Value.Polygon);
					// If this cast fails, the empty GH_Surface created above is what stays cached
					// and drawn.
					polyCs.CastTo(ref _displayProxy);
				}
				return _displayProxy;
			}
		}

		public override LoadTransferSurface Value
		{
			get => base.Value;
			set
			{
				// Unsubscribing from the old value keeps its later changes from clearing this
				// wrapper's cache.
				if (!(base.Value is null))
					base.Value.ValueChanged -= HandleValueChange;
				base.Value = value;
				if (!(value is null))
					base.Value.ValueChanged += HandleValueChange;
			}
		}

		ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => Value;

		public CSLoadTransferSurfaceType()
		{
			Value = null;
		}

		public CSLoadTransferSurfaceType(LoadTransferSurface value)
		{
			Value = value;
		}

		public CSLoadTransferSurfaceType(CSLoadTransferSurfaceType source)
		{
			Value = source.Value;
		}

		public override IGH_Goo Duplicate()
		{
			return new CSLoadTransferSurfaceType(this);
		}

		protected override bool CastToDerived<Q>(ref Q target)
		{
			if (typeof(Q) == typeof(CSLoadTransferSurfaceType))
			{
				target = (Q)(object)this;
				return true;
			}
			if (typeof(Q) == typeof(CSSurfaceLoadBearingType))
			{
				target = (Q)(object)new CSSurfaceLoadBearingType((ISurfaceLoadBearing)Value);
				return true;
			}
			if (typeof(Q) == typeof(CSPolygonType))
			{
				target = (Q)(object)new CSPolygonType(Value.Polygon);
				return true;
			}
			// Converts in two steps, first to the polygon wrapper and then to the requested
			// surface type; returns false if either step fails.
			if (typeof(Q) == typeof(GH_Surface))
			{
				CSPolygonType polygon = null;
				if (this.CastTo(ref polygon))
				{
					return polygon.CastTo(ref target);
				}
			}
			return false;
		}

		public void HandleValueChange(object sender, EventArgs e)
		{
			_displayProxy = null;
		}

		public void DrawViewportWires(GH_PreviewWireArgs args)
		{
			DisplayProxy.DrawViewportWires(args);
		}

		public void DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
			DisplayProxy.DrawViewportMeshes(args);
		}

		public BoundingBox ClippingBox => DisplayProxy.ClippingBox;

		public override string TypeName => "CSLoadTransferSurface";

		public override string TypeDescription => "ConSteel Load Transfer Surface";

		/// <summary>
		/// Reuses CastToDerived, so the surface comes from the polygon route above.
		/// </summary>
		public bool GetGHSurface(out GH_Surface surface)
		{
			surface = null;
			return this.CastTo(ref surface);
		}
	}
}
