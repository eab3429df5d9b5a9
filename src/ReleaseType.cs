/*
 * Wraps a ConSteel Release as a Grasshopper goo value and draws preview symbols for each of its
 * degrees of freedom that is not fixed. Parameters binds the Release properties to Grasshopper
 * input parameters by reflection. DrawRelease maps symbol curves, drawn around the world origin,
 * onto a member's cross-section plane, scales them, and draws them in the shared DisplayColor.
 * Each ReleaseCurves property builds new curves on every read, and DrawRelease transforms
 * duplicates of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using TeldaVel.DataTypes.General;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes;
using ConSteel.Constants;
using Rhino.Display;



public class ReleaseType : BaseCSType<Release>
{
		/// <summary>
		/// Returns eight bindings, Name and then the seven numeric components, each pairing a
		/// Release property found through nameof with an item-access parameter labelled from
		/// localized resource strings.
		/// </summary>
		public static IReadOnlyList<ConSteelPropertyParameter> Parameters()
		{
		    var ret = new List<ConSteelPropertyParameter>();
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.Name)), new Param_String{ Name = TeldaVel.Resources.Strings.Struct.Release.Name_Name , NickName = TeldaVel.Resources.Strings.Struct.Release.Name_NickName , Description = TeldaVel.Resources.Strings.Struct.Release.Name_Description , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.X)),       new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.X_Name    , NickName = TeldaVel.Resources.Strings.Struct.Release.X_NickName    , Description = TeldaVel.Resources.Strings.Struct.Release.X_Description    , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.Y)),       new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.Y_Name    , NickName = TeldaVel.Resources.Strings.Struct.Release.Y_NickName    , Description = TeldaVel.Resources.Strings.Struct.Release.Y_Description    , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.Z)),       new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.Z_Name    , NickName = TeldaVel.Resources.Strings.Struct.Release.Z_NickName    , Description = TeldaVel.Resources.Strings.Struct.Release.Z_Description    , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.XX)),      new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.XX_Name   , NickName = TeldaVel.Resources.Strings.Struct.Release.XX_NickName   , Description = TeldaVel.Resources.Strings.Struct.Release.XX_Description   , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.YY)),      new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.YY_Name   , NickName = TeldaVel.Resources.Strings.Struct.Release.YY_NickName   , Description = TeldaVel.Resources.Strings.Struct.Release.YY_Description   , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.ZZ)),      new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.ZZ_Name   , NickName = TeldaVel.Resources.Strings.Struct.Release.ZZ_NickName   , Description = TeldaVel.Resources.Strings.Struct.Release.ZZ_Description   , Access = GH_ParamAccess.item}));
		    ret.Add(new ConSteelPropertyParameter(typeof(Release).GetProperty(nameof(Release.W)),       new Param_Number{ Name = TeldaVel.Resources.Strings.Struct.Release.W_Name    , NickName = TeldaVel.Resources.Strings.Struct.Release.W_NickName    , Description = TeldaVel.Resources.Strings.Struct.Release.W_Description    , Access = GH_ParamAccess.item}));
		    
		    return ret;
		}

    public ReleaseType()
    {
        // Value stays null here, so code that reads Value from a default-constructed goo must
        // handle null.
        this.Value = null;
    }

    public ReleaseType(Release value)
    {
        this.Value = value;
    }

    /// <summary>
    /// Duplicate builds its copy through this constructor, so the copy holds whatever source.Value
    /// holds.
    /// </summary>
    public ReleaseType(ReleaseType source)
    {
        this.Value = source.Value;
    }

    public override IGH_Goo Duplicate()
    {
        return new ReleaseType(this);
    }

    /// <summary>
    /// Only a cast to Release succeeds; routing the value through object lets it be assigned to the
    /// generic Q, and any other target returns false without touching target.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
        if (typeof(Q) == typeof(Release))
        {
            object tmp = this.Value;
            target = (Q)tmp;

            return true;
        }

        return false;
    }

    /// <summary>
    /// TypeName uses the nickname resource, while TypeDescription uses the full-name resource.
    /// </summary>
    public override string TypeName
    {
        get { return TeldaVel.Resources.Strings.Struct.Release.ReleaseNick; }
    }
    public override string TypeDescription
    {
        get { return TeldaVel.Resources.Strings.Struct.Release.ReleaseName; }
    }

    /// <summary>
    /// Static, so one colour is shared by every release drawing; changing it affects all later
    /// DrawRelease calls.
    /// </summary>
    public static System.Drawing.Color DisplayColor
    {
        get; set;
    } = System.Drawing.Color.Black;

    /// <summary>
    /// For every component whose type is not Fix, draws that component's symbol, placed on
    /// crossSectionPlane and scaled by the base factor, the optional view factor and the global
    /// scaling factor.
    /// </summary>
    public static void DrawRelease(Release release, Rhino.Geometry.Plane crossSectionPlane, bool endPoint, GH_PreviewWireArgs args, bool scaledToView=false)
    {
        var scalingFactor = 2.0;
        var scale = scalingFactor;

        // With scaledToView, the symbols grow with camera distance: a plane origin 5000 units from
        // the camera gives 0.5, so the scale becomes 2.0 × 0.5 = 1.0.
        double viewScalingFactor = 1.0;
        if (scaledToView)
        {
            var cameraToPlane = crossSectionPlane.Origin - args.Viewport.CameraLocation;
            viewScalingFactor = cameraToPlane.Length / 10000.0;
        }
        scale *= viewScalingFactor;

        // At a member's end point the plane is turned 180° about its own Y axis, which reverses
        // its X axis and normal so the symbols face the other way. Plane is a struct, so the
        // caller's plane is unchanged.
        if (endPoint) crossSectionPlane.Rotate(Math.PI, crossSectionPlane.YAxis);

        Rhino.Geometry.Transform tr = Rhino.Geometry.Transform.PlaneToPlane( Rhino.Geometry.Plane.WorldXY, crossSectionPlane);
	    // Scale × tr applies tr first, so the curves are moved onto the plane and then scaled
	    // about its origin. With scale 2 and a global factor of 1, the template point (100, 0,
	    // 100) ends up 200 units along the plane's X axis and 200 along its normal.
	    Rhino.Geometry.Transform tg = Rhino.Geometry.Transform.Scale(crossSectionPlane.Origin, scale * TeldaVel.Util.GlobalMenuItemContainer.GlobalScalingFactor) * tr;

	    // Each of the seven blocks follows one pattern: skip the component if it is Fix, otherwise
	    // duplicate its template curves, transform the duplicates and draw them.
	    if (release.X_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesX)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.Y_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesY)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.Z_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesZ)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.XX_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesXX)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.YY_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesYY)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.ZZ_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesZZ)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
	    if (release.W_type != eReleaseType.Fix)
	        foreach (var curve in ReleaseCurvesW)
	        {
	            var dup = curve.DuplicateCurve();
	            dup.Transform(tg);
	            args.Pipeline.DrawCurve(dup, DisplayColor);
	        }
    }

    /// <summary>
    /// Symbol for X: two lines parallel to X at z = +100 and z = −100, running from x = 0 to x =
    /// 100.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesX => 
    new []{new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(0, 0, 100, 100, 0, 100)),
           new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(0, 0, -100, 100, 0, -100))};
    
    /// <summary>
    /// Symbol for Z: one line at x = 100 from z = +100 down to z = −100.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesZ => 
    new []{new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(100, 0, 100, 100, 0, -100))};
    
    /// <summary>
    /// Symbol for Y: the Z symbol turned 90° about X, giving the line from (100, −100, 0) to (100,
    /// 100, 0).
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesY => 
    RotateCurves(ReleaseCurvesZ);
    
    /// <summary>
    /// Symbol for XX: a full circle through three points in the plane x = 100, centred at (100, 0,
    /// 0) with radius 100.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesXX => 
    new []{new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(new Rhino.Geometry.Point3d(100, 0, 100), 
                                                                              new Rhino.Geometry.Point3d(100, 100, 0),
                                                                              new Rhino.Geometry.Point3d(100, 0, -100)))};
    
    /// <summary>
    /// Symbol for YY: a half circle in the plane y = 0 from (100, 0, 100) through (200, 0, 0) to
    /// (100, 0, −100), bulging towards +X.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesYY => 
    new []{new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc           (new Rhino.Geometry.Point3d(100, 0, 100),
                                                                         new Rhino.Geometry.Point3d(200, 0, 0),
                                                                         new Rhino.Geometry.Point3d(100, 0, -100)))};
    
    /// <summary>
    /// Symbol for ZZ: the YY arc turned 90° about X, lying in z = 0 from (100, −100, 0) through
    /// (200, 0, 0) to (100, 100, 0).
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesZZ => 
    RotateCurves(ReleaseCurvesYY);
    
    /// <summary>
    /// Symbol for W: two diagonals crossing at (50, 0, 0) in the plane x = 50.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesW => 
    new []{new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(50, 50, 50, 50, -50, -50)),
           new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(50, 50, -50, 50, -50, 50))};
	

	/// <summary>
	/// Each curve is duplicated before it is rotated +90° about the world X axis through the
	/// origin, so the input curves are left as they were.
	/// </summary>
	static Rhino.Geometry.Curve[] RotateCurves(Rhino.Geometry.Curve[] curves)
	{
	    var ret = new List<Rhino.Geometry.Curve>();
	    foreach (var c in curves)
	    {
	        Rhino.Geometry.Curve d = c.DuplicateCurve();
	        d.Rotate(Math.PI / 2.0, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Point3d.Origin);
	        ret.Add(d);
	    }

	    return ret.ToArray();
	}
}
