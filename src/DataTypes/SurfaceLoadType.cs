/*
 * Wraps a ConSteel SurfaceLoad as Grasshopper goo, declares the input parameters used to build
 * uniform and linear surface loads, and draws a preview of the load in Rhino viewports. The
 * preview geometry is computed into a nested display proxy that holds arrow shafts with their load
 * values, translucent load meshes and a bounding box grown from shaft endpoints. The proxy is
 * cached: setting Value clears it, and reading DisplayProxy rebuilds it when it is missing or when
 * the shared LoadDisplayProxy.ScalingFactor differs from the factor it was built with. Drawing and
 * ClippingBox both read through DisplayProxy, so the first draw or bounding-box query triggers the
 * geometry work.
 */
using ConSteel;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using Transform = Rhino.Geometry.Transform;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using System.Reflection;
using Point3d = Rhino.Geometry.Point3d;

namespace TeldaVel.DataTypes
{
  /// <summary>
  /// The preview depends on Value and on the global scaling factor, and both are tracked through
  /// the cached proxy held here.
  /// </summary>
  public class SurfaceLoadType : BaseCSLoadType<SurfaceLoad>
  {
    /// <summary>
    /// Cached preview geometry; null means it has not been built yet, was cleared by the Value
    /// setter, or the last build stopped before creating it.
    /// </summary>
    private SurfaceLoadDisplayProxy _displayProxy;

    /// <summary>
    /// Base scale for arrow and text
    /// </summary>
    private const double _baseScale = 50;

    /// <summary>
    /// Builds a new list on every call, pairing each property found by reflection with a
    /// single-item Grasshopper parameter. X, Y and Z are looked up on UniformSurfaceLoad rather
    /// than SurfaceLoad, and CalculateDisplayProxy applies them along the X, Y and Z axes of the
    /// load's local coordinate system.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersSurfaceLoad() => new List<ConSteelPropertyParameter>
    {
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.Name)),
        new Param_String
        {
          Name        = Resources.Strings.Loads.SurfaceLoad.Name_Name,
          NickName    = Resources.Strings.Loads.SurfaceLoad.Name_NickName,
          Description = Resources.Strings.Loads.SurfaceLoad.Name_Description,
          Access = GH_ParamAccess.item,
        }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.LoadCase)),
        new CSLoadCaseParam
        {
           Name        = Resources.Strings.Loads.SurfaceLoad.LoadCase_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LoadCase_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LoadCase_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.LoadBearingObject)),
        new CSSurfaceLoadBearingParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.Polygon)),
        new CSPolygonParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.PolygonParam_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.PolygonParam_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.PolygonParam_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.DirectionType)),
        new EnumParam<eLoadDirectionType>(default(eLoadDirectionType))
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.DirectionType_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.DirectionType_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.DirectionType_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.LocalCoordinateSystem)),
        new Param_Plane
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.X)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.X_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.X_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.X_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.Y)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Y_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Y_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Y_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(UniformSurfaceLoad).GetProperty(nameof(UniformSurfaceLoad.Z)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Z_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Z_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Z_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(SurfaceLoad).GetProperty(nameof(SurfaceLoad.Multiplier)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Multiplier_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Multiplier_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Multiplier_Description,
           Access = GH_ParamAccess.item,
         }
      ),
    };

    /// <summary>
    /// Parameter set for a LinearSurfaceLoad: besides the fields shared with the uniform set, it
    /// takes three points, each paired with a load value, and the axis the load acts along, which
    /// defaults to local Z.
    /// </summary>
    public static IReadOnlyList<ConSteelPropertyParameter> ParametersLinearLoad() => new List<ConSteelPropertyParameter>
    {
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Name)),
        new Param_String
        {
          Name        = Resources.Strings.Loads.SurfaceLoad.Name_Name,
          NickName    = Resources.Strings.Loads.SurfaceLoad.Name_NickName,
          Description = Resources.Strings.Loads.SurfaceLoad.Name_Description,
          Access = GH_ParamAccess.item,
        }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadCase)),
        new CSLoadCaseParam
        {
           Name        = Resources.Strings.Loads.SurfaceLoad.LoadCase_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LoadCase_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LoadCase_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadBearingObject)),
        new CSSurfaceLoadBearingParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LoadBearingObject_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Polygon)),
        new CSPolygonParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.PolygonParam_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.PolygonParam_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.PolygonParam_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.DirectionType)),
        new EnumParam<eLoadDirectionType>(default(eLoadDirectionType))
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.DirectionType_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.DirectionType_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.DirectionType_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LocalCoordinateSystem)),
        new Param_Plane
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LocalCoordinateSystem_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.LoadDirection)),
        new EnumParam<eAxis>(eAxis.AXIS_Z)
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.LoadDirection_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.LoadDirection_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.LoadDirection_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint1)),
        new CSPointParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Point1_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Point1_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Point1_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load1)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Load1_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Load1_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Load1_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint2)),
        new CSPointParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Point2_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Point2_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Point2_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load2)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Load2_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Load2_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Load2_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.CSPoint3)),
        new CSPointParam
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Point3_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Point3_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Point3_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Load3)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Load3_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Load3_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Load3_Description,
           Access = GH_ParamAccess.item,
         }
      ),
      new ConSteelPropertyParameter
      (
        typeof(LinearSurfaceLoad).GetProperty(nameof(LinearSurfaceLoad.Multiplier)),
        new Param_Number
         {
           Name        = Resources.Strings.Loads.SurfaceLoad.Multiplier_Name,
           NickName    = Resources.Strings.Loads.SurfaceLoad.Multiplier_NickName,
           Description = Resources.Strings.Loads.SurfaceLoad.Multiplier_Description,
           Access = GH_ParamAccess.item,
         }
      ),
    };

    // Recalculates the proxy when LoadDisplayProxy.ScalingFactor changes
    private SurfaceLoadDisplayProxy DisplayProxy
    {
      get
      {
        // A build that returned early leaves the field null, so every later read retries the build
        // and returns null again until the load becomes displayable.
        if (_displayProxy is null || _displayProxy.GlobalScalingFactorUsed != LoadDisplayProxy.ScalingFactor)
        {
          // Rebuilding stores the current ScalingFactor in the new proxy, which is what this
          // comparison checks on the next read.
          CalculateDisplayProxy();
        }
        return _displayProxy;
      }
    }

    /// <summary>
    /// Overridden only so that every assignment also discards the cached preview.
    /// </summary>
    public override SurfaceLoad Value
    {
      get => base.Value;
      set
      {
        // Clearing instead of rebuilding defers the geometry work until DisplayProxy is next read,
        // and keeps a replaced load from showing the previous load's arrows.
        _displayProxy = null; // Invalidate the cache
        base.Value = value;
      }
    }

    /// <summary>
    /// Goes through the Value setter, so the proxy cache also starts empty.
    /// </summary>
    public SurfaceLoadType()
    {
      Value = null;
    }

    public SurfaceLoadType(SurfaceLoad value)
    {
      Value = value;
    }

    public SurfaceLoadType(SurfaceLoadType source)
    {
      // Only the load value is taken from the source; the new instance builds its own preview on
      // first use.
      Value = source.Value;
    }

    /// <summary>
    /// The copy starts with an empty proxy cache, as the copy constructor assigns through the Value
    /// setter.
    /// </summary>
    public override IGH_Goo Duplicate() { return new SurfaceLoadType(this); }

    protected override bool CastToDerived<Q>(ref Q target)
    {
      // No extra casts are offered beyond whatever the base class handles.
      return false;
    }

    /// <summary>
    /// Each DisplayProxy read below repeats the null and scaling-factor check, so a factor change
    /// between reads would rebuild the proxy mid-draw.
    /// </summary>
    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
    {
      if (DisplayProxy is null)
        return;
      foreach (var shaft in (IEnumerable<SurfaceLoadDisplayProxy.Shaft>)DisplayProxy.Shafts)
      {
        // The arrowhead is sized relative to the line length (0.3) rather than at a fixed screen
        // size, so it scales with the arrow.
        args.Pipeline.DrawArrow(shaft.Line, color, 0, 0.3);
        // Shaft lines run from the offset point to the loaded surface, so From is the arrow's tail
        // and the label sits away from the surface.
        args.Pipeline.Draw2dText(shaft.Value.ToString(Values.NumericFormat) + " kN/m2", color, shaft.Line.From, true, 16);
      }
      // Each load mesh is drawn shaded in the load colour with transparency 0.3; components that
      // were zero have no mesh and are skipped.
      if (DisplayProxy.surfaceX is not null)
        args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceX, new DisplayMaterial(color, 0.3));
      if (DisplayProxy.surfaceY is not null)
        args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceY, new DisplayMaterial(color, 0.3));
      if (DisplayProxy.surfaceZ is not null)
        args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceZ, new DisplayMaterial(color, 0.3));
    }

    /// <summary>
    /// Left empty because the shaded load meshes are already drawn in the wire pass above.
    /// </summary>
    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
    {
    }

    /// <summary>
    /// Length in model units drawn per unit of load; for example Multiplier 1.5 and ScalingFactor
    /// 0.01 give 1.5 × 0.01 × 50 = 0.75.
    /// </summary>
    private double GetDisplayMultiplier()
    {
      return Value.Multiplier * LoadDisplayProxy.ScalingFactor * _baseScale;
    }

    /// <summary>
    /// Rebuilds the preview from Value: the load polygon is meshed once, then either offset copies
    /// of that mesh (uniform load) or a mesh projected onto an inclined plane (linear load) are
    /// built, with arrows joining original and offset vertices.
    /// </summary>
    public void CalculateDisplayProxy()
    {
      // Leaves _displayProxy untouched, so after a Value change it stays null and the load is not
      // drawn.
      if (Value?.Polygon is null || !Value.IsValid())
      {
        return;
      }

      Grasshopper.Kernel.Types.GH_Surface polygon = null;
      // The polygon must convert to a surface so that it can be meshed as a Brep.
      if (!new CSPolygonType(Value.Polygon).CastTo(ref polygon))
      {
        return;
      }

      var mesh = Mesh.CreateFromBrep(polygon.Value, new MeshingParameters(0, 100));
      // Only a Brep that meshes into exactly one mesh is previewed; its vertices become the arrow
      // tips.
      if (mesh.Length != 1)
      {
        return;
      }
      var plane = mesh[0];
      // From here on a proxy exists, even if the linear branch later stops early and leaves it
      // without shafts or surface.
      _displayProxy = new SurfaceLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

      // Each non-zero component gets its own offset mesh and arrow set; zero components produce
      // nothing, so a load with X = Y = Z = 0 yields an empty proxy.
      if (Value is UniformSurfaceLoad uniformSurface)
      {
        if (uniformSurface.X != 0)
        {
          var xSurface = plane.DuplicateMesh();
          // The mesh is moved against the axis by the scaled load; with X = 2, Multiplier 1.5 and
          // ScalingFactor 0.01 it moves 2 × 1.5 × 0.01 × 50 = 1.5 times the local X axis vector
          // towards negative X.
          xSurface.Transform(Transform.Translation(Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.X * (-uniformSurface.X) * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale)));
          Point3d[] initialPoints = plane.Vertices.ToPoint3dArray();
          Point3d[] offsetPoints = xSurface.Vertices.ToPoint3dArray();
          // Translating a duplicate keeps vertex order, so zipping by index pairs each vertex with
          // its own moved copy; each line points from the copy back onto the surface.
          var arrowLines = initialPoints.Zip(offsetPoints, (p1, p2) => new Line(p2, p1));
          foreach (var line in arrowLines)
          {
            // Every shaft carries the load after the multiplier, so X = 2 with Multiplier 1.5 is
            // labelled 3 kN/m2.
            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniformSurface.X * Value.Multiplier));
          }
          _displayProxy.valueX = (uniformSurface.X * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
          // The label position is the tail of the arrow at the first mesh vertex.
          _displayProxy.valuePosX = arrowLines.First().From;
          _displayProxy.surfaceX = xSurface;
        }
        if (uniformSurface.Y != 0)
        {
          var ySurface = plane.DuplicateMesh();
          // Same scheme as the X component, applied along the local Y axis.
          ySurface.Transform(Transform.Translation(Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Y * (-uniformSurface.Y) * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale)));
          Point3d[] initialPoints = plane.Vertices.ToPoint3dArray();
          Point3d[] offsetPoints = ySurface.Vertices.ToPoint3dArray();
          var arrowLines = initialPoints.Zip(offsetPoints, (p1, p2) => new Line(p2, p1));
          foreach (var line in arrowLines)
          {
            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniformSurface.Y * Value.Multiplier));
          }
          _displayProxy.valueY = (uniformSurface.Y * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
          _displayProxy.valuePosY = arrowLines.First().From;
          _displayProxy.surfaceY = ySurface;
        }
        if (uniformSurface.Z != 0)
        {
          var zSurface = plane.DuplicateMesh();
          // GetDisplayMultiplier gives the same product that the X and Y branches write out, since
          // the proxy was just built with the current ScalingFactor.
          zSurface.Transform(Transform.Translation(Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Z * (-uniformSurface.Z) * GetDisplayMultiplier())));
          Point3d[] initialPoints = plane.Vertices.ToPoint3dArray();
          Point3d[] offsetPoints = zSurface.Vertices.ToPoint3dArray();
          var arrowLines = initialPoints.Zip(offsetPoints, (p1, p2) => new Line(p2, p1));
          foreach (var line in arrowLines)
          {
            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniformSurface.Z * Value.Multiplier));
          }
          _displayProxy.valueZ = (uniformSurface.Z * Value.Multiplier).ToString(Values.NumericFormat) + " kN/m2";
          _displayProxy.valuePosZ = arrowLines.First().From;
          _displayProxy.surfaceZ = zSurface;
        }
      }
      else if (Value is LinearSurfaceLoad linearSurface)
      {
        // For a linear load, the load surface is found by offsetting the defining points along
        // local Z and then projecting each polygon vertex onto the plane through those offset
        // points.
        Vector3D loadVector = linearSurface.LocalCoordinateSystem.Z;
        var mesh2D = plane.DuplicateMesh();
        // The bearing object's own plane supplies the directions along which the load is held
        // constant for the XAxis and YAxis distributions.
        var planeOwner = linearSurface.LoadBearingObject.LocalCoordinateSystem.Value.PlaneToPlane();
        var plane1 = Rhino.Geometry.Plane.Unset;
        
        // Each defining point is moved against local Z by its own load times the display
        // multiplier, so larger loads lie further from the surface.
        Point3d p1 = (linearSurface.Point1 + loadVector * -linearSurface.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
        Point3d p2 = (linearSurface.Point2 + loadVector * -linearSurface.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
        Point3d p3 = Point3d.Unset;

        Vector3D vectorX = new Vector3D();
        // Picks the axis the end arrows point along; for any other enum value the vector stays
        // zero and the end arrows collapse to their points.
        switch (linearSurface.LoadDirection)
        {
          case eAxis.AXIS_X:
            vectorX = linearSurface.LocalCoordinateSystem.X;
            break;
          case eAxis.AXIS_Y:
            vectorX = linearSurface.LocalCoordinateSystem.Y;
            break;
          case eAxis.AXIS_Z:
            vectorX = linearSurface.LocalCoordinateSystem.Z;
            break;
        }

        // Tails of the arrows drawn at the defining points, offset along the chosen load axis
        // rather than local Z.
        Point3d pLocal1 = (linearSurface.Point1 + vectorX * -linearSurface.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
        Point3d pLocal2 = (linearSurface.Point2 + vectorX * -linearSurface.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
        Point3d pLocal3 = (linearSurface.Point3 + vectorX * -linearSurface.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
        // Fixes the plane the vertices are projected onto; for a Distribution not listed here
        // plane1 stays unset.
        switch (linearSurface.Distribution)
        {
          case eLinearityDirection.XAxis:
            // The plane through p1 with the owner's Y axis as normal is used to drop p2 onto a
            // line through p1 that has no Y component.
            var tempV = new Rhino.Geometry.Plane(p1, planeOwner.YAxis);
            var tempP2 = tempV.ClosestPoint(p2);
            // Third point one span along the owner's Y axis, so the resulting plane contains that
            // Y direction and the load varies only between p1 and the projected p2.
            var TempP = (p1 + (planeOwner.YAxis * (p1 - tempP2).Length));
            plane1 = new Rhino.Geometry.Plane(p1, tempP2, TempP);
            break;
          // Mirror of the XAxis case: the load is held constant along the owner's X axis and
          // varies along the projected p1–p2 direction.
          case eLinearityDirection.YAxis:
            var tempV2 = new Rhino.Geometry.Plane(p1, planeOwner.XAxis);
            var tempP22 = tempV2.ClosestPoint(p2);
            var TempP2 = (p1 + (planeOwner.XAxis * (p1 - tempP22).Length));
            plane1 = new Rhino.Geometry.Plane(p1, tempP22, TempP2);
            break;
          // Planar uses all three offset points; setting p3 is also what later enables the third
          // end arrow.
          case eLinearityDirection.Planar:
            p1 = (linearSurface.Point1 + loadVector * -linearSurface.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
            p2 = (linearSurface.Point2 + loadVector * -linearSurface.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
            p3 = (linearSurface.Point3 + loadVector * -linearSurface.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
            plane1 = new Rhino.Geometry.Plane(p1, p2, p3);
            break;
        }
        List<SurfaceLoadDisplayProxy.Shaft> shafts = new List<SurfaceLoadDisplayProxy.Shaft>();
        // Moves every vertex of the copied mesh onto the load plane and records an arrow for it.
        for (int i = 0; i < mesh2D.Vertices.Count; i++)
        {
          var vertex = mesh2D.Vertices[i];
          // This Line constructor takes a start point and a direction span, so parameter 0 is the
          // vertex and 1 is one local Z vector further.
          Line projectionLine = new Line(vertex, Adapter.Vector3dToVector3d(loadVector));
          // t measures the distance to the plane in units of the local Z vector, signed by side.
          var intersects = Intersection.LinePlane(projectionLine, plane1, out double t);
          if (intersects)
          {
            // Positive loads are offset against local Z, so their plane is reached at t < 0;
            // isReversed therefore marks a positive load at this vertex.
            bool isReversed = t < 0;
            Point3d intersection = projectionLine.PointAt(t);
            Point3f newVertice = new Point3f();
            switch (linearSurface.LoadDirection)
            {
              case eAxis.AXIS_X:
                // The distance found along local Z is reused along local X, and the vertex is
                // moved by that much in the X direction instead.
                var templocalast = (intersection - vertex).Length * linearSurface.LocalCoordinateSystem.X * ((isReversed) ? -1 : 1);
                // Dividing the offset length by the display multiplier turns it back into a load
                // value, positive when isReversed is true.
                var valast = templocalast.Length / GetDisplayMultiplier() * ((isReversed) ? 1 : -1);
                intersection = new Point3d(vertex.X, vertex.Y, vertex.Z) + Adapter.Vector3dToVector3d(templocalast);
                shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(intersection, vertex), valast));
                break;
              case eAxis.AXIS_Y:
                // Same as the X case, using the local Y axis.
                var templocalbst = (intersection - vertex).Length * linearSurface.LocalCoordinateSystem.Y * ((isReversed) ? -1 : 1);
                var valbst = templocalbst.Length / GetDisplayMultiplier() * ((isReversed) ? 1 : -1);
                intersection = new Point3d(vertex.X, vertex.Y, vertex.Z) + Adapter.Vector3dToVector3d(templocalbst);
                shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(intersection, vertex), valbst));
                break;
              case eAxis.AXIS_Z:
                // For local Z the intersection already lies along the load axis, so only the
                // length of this vector is used.
                var templocal = (intersection - vertex).Length * linearSurface.LocalCoordinateSystem.Z * ((isReversed) ? -1 : 1);
                // Worked case: a load of 2 at this vertex with Multiplier 1.5 and ScalingFactor
                // 0.01 gives an offset of 1.5 and 1.5 / 0.75 = 2, so the label shows the
                // interpolated load without the multiplier.
                var val = templocal.Length / GetDisplayMultiplier() * ((isReversed) ? 1 : -1);
                shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Line(intersection, vertex), val));
                break;
            }
            newVertice = new Point3f((float)intersection.X, (float)intersection.Y, (float)intersection.Z);
            // Overwrites the copied mesh's vertex in place so the mesh itself becomes the load
            // surface.
            mesh2D.Vertices[i] = newVertice;
          }
          else
          {
            // A vertex whose projection line misses the plane ends the build, leaving the proxy
            // with no linear shafts and no surface.
            return;
          }
        }
        // Normals must be recomputed after moving vertices or shaded drawing uses the flat
        // polygon's normals.
        mesh2D.RebuildNormals();
        // The linear load surface is stored in the Z slot whatever the load axis, and is drawn
        // like the uniform Z mesh.
        _displayProxy.surfaceZ = mesh2D;
        
        foreach (var shaft in shafts)
        {
          _displayProxy.AddShaft(shaft);
        }
        // End arrows at the defining points carry the load times the multiplier, unlike the
        // per-vertex arrows above.
        _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(pLocal1, linearSurface.Point1.GetValueOrDefault().Point3dToPoint3d()), linearSurface.Load1 * Value.Multiplier));
        _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(pLocal2, linearSurface.Point2.GetValueOrDefault().Point3dToPoint3d()), linearSurface.Load2 * Value.Multiplier));
        // p3 is set only in the Planar case, so the third point's arrow appears only for planar
        // distributions.
        if(p3 != Point3d.Unset)
          _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Line(pLocal3, linearSurface.Point3.GetValueOrDefault().Point3dToPoint3d()), linearSurface.Load3 * Value.Multiplier));
      }
    }

    public override string TypeName => Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick;

    public override string TypeDescription => Resources.Strings.Loads.SurfaceLoad.SurfaceLoadName;
    /// <summary>
    /// Reading this builds the proxy if needed; the box spans shaft endpoints only, and is empty
    /// when no proxy could be built.
    /// </summary>
    public BoundingBox Boundingbox => DisplayProxy?.BoundingBox ?? BoundingBox.Empty;


    /// <summary>
    /// Grasshopper uses this box to clip the preview, so it depends on the same lazy build.
    /// </summary>
    public override BoundingBox ClippingBox => Boundingbox;

    /// <summary>
    /// Holds one build of preview geometry together with the scaling factor it was built with,
    /// which DisplayProxy compares to decide whether to rebuild.
    /// </summary>
    public class SurfaceLoadDisplayProxy : LoadDisplayProxy
    {
      public IReadOnlyList<SurfaceLoadDisplayProxy.Shaft> Shafts
      {
        get { return this.shafts; }
      }

      private readonly List<SurfaceLoadDisplayProxy.Shaft> shafts = new List<SurfaceLoadDisplayProxy.Shaft>();
      /// <summary>
      /// A mutable struct field, so the Union calls in AddShaft grow this stored box in place.
      /// </summary>
      public BoundingBox BoundingBox = BoundingBox.Empty;

      /// <summary>
      /// The factor is stored by the base class and exposed as GlobalScalingFactorUsed.
      /// </summary>
      public SurfaceLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed) { }

      /// <summary>
      /// One optional mesh, label text and label position per axis; null meshes are skipped when
      /// drawing.
      /// </summary>
      public Mesh surfaceX { get; set; }
      public string valueX { get; set; }
      public Point3d valuePosX { get; set; }
      public Mesh surfaceY { get; set; }
      public string valueY { get; set; }
      public Point3d valuePosY { get; set; }
      public Mesh surfaceZ { get; set; }
      public string valueZ { get; set; }
      public Point3d valuePosZ { get; set; }

      /// <summary>
      /// Shafts must be added through this method so the bounding box grows with each arrow's two
      /// endpoints.
      /// </summary>
      public void AddShaft(SurfaceLoadDisplayProxy.Shaft shaft)
      {
        this.shafts.Add(shaft);
        this.BoundingBox.Union(shaft.Line.From);
        this.BoundingBox.Union(shaft.Line.To);
      }

      /// <summary>
      /// Display length per unit load, before the load's own multiplier is applied.
      /// </summary>
      public double DisplayForceMultiplierUsed => this.GlobalScalingFactorUsed * _baseScale;

      /// <summary>
      /// One preview arrow: the line drawn with an arrowhead and the value printed as its kN/m2
      /// label.
      /// </summary>
      public struct Shaft
      {
        public Line Line { get; }

        public double Value { get; }

        public Shaft(Line line, double value)
        {
          this.Line = line;
          this.Value = value;
        }
      }
    }
  }
}
