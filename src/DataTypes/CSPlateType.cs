using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using CSPlate = ConSteel.ModelObjects.Structural.Plate;
using CSStructuralObject = ConSteel.ModelObjects.Structural.StructuralObject;
using ConSteel.ModelObjects;
using ConSteel.MathObjects;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.FileIO;

namespace TeldaVel.DataTypes
{
	/// <summary>
	/// Goo for a plate. Its solid is the plate polygon extruded by Thickness and centred on the
	/// polygon plane, cached until Value changes.
	/// </summary>
	public class CSPlateType : BaseCSLayeredType<CSPlate>, IStructuralObjectType, ICSSurfaceLoadBearingType
	{

		#region Internal Cache
		private Rhino.Geometry.Brep _brepCache;
		#endregion

		public override CSPlate Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				base.Value = value;
				// A new plate invalidates the cached solid.
				_brepCache = null;
			}
		}

		#region IExposeInternals

		ConSteel.ModelObjects.Structural.ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => Value;
		ConSteel.ModelObjects.Structural.IStructuralObject IStructuralObjectType.Value => Value;

		#endregion IExposeInternals

		#region Custom Properties and Accessors



		public Brep BrepCache
		{
			get
			{
				// A null result is not remembered, so a plate that cannot be built is recalculated
				// on every access.
				if (_brepCache == null)
				{
					_brepCache = CalculateBreps();
				}

				return _brepCache;
			}
		}

		#endregion

		#region constructors
		//// To support serialization, it is mandatory to have a parameterless constructor for
		//// every Goo class. This constructor should initialize the Goo class to contain a null-value. 
		//// For all practical purposes, this is a null code path.
		public CSPlateType()
		{
			Value = null;
		}

		public CSPlateType(CSPlate cSPlate)
		{
			Value = cSPlate;
		}

		public CSPlateType(CSPlateType source)
		{
			Value = source.Value;
		}

		//// When an object is duplicated, it will be cast to an IGH_Goo interface.
		//// Whenever Grasshopper deems it necessary to duplicate this object, 
		//// it will use this function, so it's of utmost importance to safeguard this function.
		public override IGH_Goo Duplicate()
		{
			return new CSPlateType(this);
		}

		#endregion constructors

        #region properties

		public override string TypeName
		{
			get { return "CSPlate"; }
		}

		public override string TypeDescription
		{
			get { return "ConSteel Plate"; }
		} 
		#endregion properties

		public override BoundingBox Boundingbox
		{
			get { return BrepCache == null ? BoundingBox.Empty : BrepCache.GetBoundingBox(false); }
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public ConSteel.ModelObjects.Layer Layer
		{
			get
			{
				if (Value.Layer is ConSteel.ModelObjects.Layer layer) return layer;
				else return null;
			}
		}

		//CastTo must be overridden to deal with any input Grasshopper wants you to convert 
		//to (in this case it is any subclass of the Goo type), 
		//and return the corresponding object.
		protected override bool CastToDerived<Q>(ref Q target)
		{
			if (typeof(Q) == typeof(CSSurfaceLoadBearingType))
			{
				target = (Q)(object)new CSSurfaceLoadBearingType((ConSteel.ModelObjects.Structural.ISurfaceLoadBearing)Value);
				return true;
			}
			if(typeof(Q) == typeof(CSPlateType))
			{
				// Returns this instance itself, not a duplicate.
				target = (Q)(object) this;
				return true;
			}
			if(typeof(Q) == typeof(CSStructuralObjectType))
			{
				target = (Q)(object)new CSStructuralObjectType((ConSteel.ModelObjects.Structural.IStructuralObject)Value);
				return true;
			}
			if(typeof(Q) == typeof(GH_Brep))
			{
				var brep = new GH_Brep(BrepCache);
				target = (Q)(object)brep;
				return true;
			}

			// Any other target goes to the polygon's goo, so a plate casts to whatever its polygon
			// can, including the GH_Surface used by GetGHSurface.
			return new CSPolygonType(Value.Polygon).CastTo<Q>(ref target);
		}

		protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
		{
			if (BrepCache != null)
			{
				args.Pipeline.DrawBrepShaded(BrepCache, args.Material);
			}
		}


		protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
		{
			if (BrepCache == null) return;
			foreach (var crv in BrepCache.GetWireframe(-1))
				args.Pipeline.DrawCurve(crv, args.Color);
		}

		private Brep CalculateBreps()
		{
			if (Value?.Polygon == null) return null;
			var polyAsType = new CSPolygonType(Value.Polygon);
			Grasshopper.Kernel.Types.GH_Surface result = null;
			if(polyAsType.CastTo(ref result))
			{
				var brepFace = result.Face;
				Rhino.Geometry.Plane plane;
				// Only planar faces are extruded; otherwise null is returned.
				if (brepFace.TryGetPlane(out plane))
				{
					//Extrusions can't handle kinked faces.
					var lineCrv = new LineCurve(new Line(0, 0, 0, 0, 0, Value.Thickness));
					var trans = Transform.PlaneToPlane(Plane.WorldXY, plane);
					lineCrv.Transform(trans);
					// Uses the active Rhino document's tolerance, so a document must be open.
					var tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
					var retBrep = brepFace.CreateExtrusion(lineCrv, true);
					if (retBrep == null)
						return null;
					retBrep.Faces.SplitKinkyFaces(tolerance);
					retBrep.Standardize();
					retBrep.Compact();
					// −1 is an inward-facing solid; flipping makes normals point outward.
					if ((int)retBrep.SolidOrientation == -1)
						retBrep.Flip();
					if (retBrep != null)
					{

						// Moves the solid back half its thickness so it spans −t/2..t/2 about the
						// polygon. Thickness 10 gives −5..5.
						retBrep.Translate(plane.ZAxis * Value.Thickness / -2.0);
						return retBrep;
					}
				}
			}

			return null;
		}

		public bool GetGHSurface(out GH_Surface surface)
		{
			surface = null;
			if (this.CastTo<GH_Surface>(ref surface))
			{ return true; }
			return false;
		}
	}
}
