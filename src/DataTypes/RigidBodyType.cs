/*
 * Wraps a rigid body for Grasshopper and previews it as thick curves taken from its edges. A
 * private display proxy holds those curves and the union of their bounding boxes. DisplayProxy
 * builds it on first use through CreateDisplayProxy, and wire drawing, Boundingbox and ClippingBox
 * all read it. Casting to other types is refused and no shaded preview is drawn.
 */
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Grasshopper.Kernel.Special;
using TeldaVel.DataTypes;
using Rhino.Geometry;

namespace TeldaVel.DataTypes
{
  #region GH Types

  public class RigidBodyType
    : BaseCSType<RigidBody>, IGH_PreviewData
  {

    #region Properties

    private class RigidBodyDisplayProxy
    {
      public IReadOnlyList<Curve> Curves => _curves;
      private List<Curve> _curves { get; } = new List<Curve>();
      public BoundingBox BoundingBox = BoundingBox.Empty;

      public void AddCurve(Curve curve)
      {
        this._curves.Add(curve);
        // Starting from BoundingBox.Empty, the first union takes the curve's box, and later unions
        // widen it to cover every curve added.
        this.BoundingBox.Union(curve.GetBoundingBox(false));
      }
    }

    #endregion Properties

    #region Parameters

    private static IReadOnlyList<ConSteelPropertyParameter> Parameters => new List<ConSteelPropertyParameter>
        {
          #region General

          new ConSteelPropertyParameter(
            typeof(RigidBody).GetProperty("Name"),
            new Param_String
            {
              Name = Resources.Strings.Struct.RigidBody.Name_Name,
              NickName = Resources.Strings.Struct.RigidBody.Name_NickName,
              Description = Resources.Strings.Struct.RigidBody.Name_Description,
              Access = GH_ParamAccess.item
            }),

          #endregion General
        };

    #endregion Parameters

    private RigidBodyDisplayProxy _displayProxy;

    private RigidBodyDisplayProxy DisplayProxy
    {
      get
      {
        if (_displayProxy == null)
        {
          CreateDisplayProxy();
        }

        return _displayProxy;
      }
    }


    #region Constructors

    public RigidBodyType()
    {
      Value = null;
    }

    public RigidBodyType(RigidBody value)
    {
      Value = value;
    }

    public RigidBodyType(RigidBodyType source)
    {
      // Shares the same RigidBody; the new instance starts without a proxy and builds its own on
      // first use.
      Value = source.Value;
    }

    #endregion Constructors

    #region Interface IGH_Goo

    public override IGH_Goo Duplicate()
    {
      return new RigidBodyType(this);
    }

    #endregion Interface IGH_Goo

    protected override bool CastToDerived<Q>(ref Q target)
    {
      return false;
    }

    #region Interface IGH_PreviewData

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      foreach (var item in DisplayProxy.Curves)
      {
        // Edges are drawn at five times the preview thickness so they stand out from ordinary
        // curves.
        args.Pipeline.DrawCurve(item, args.Color, args.Thickness * 5);
      }
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }

    #endregion Interface IGH_PreviewData

    #region Public Properties

    public override string TypeName => Resources.Strings.Struct.RigidBody.RigidBodyNick;

    public override string TypeDescription => Resources.Strings.Struct.RigidBody.RigidBodyName;

    #endregion Public Properties

    public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

    public BoundingBox ClippingBox => Boundingbox;

    private void CreateDisplayProxy()
    {
      // The proxy is assigned before the validity check, so a null or invalid body still gets an
      // empty proxy and is not rebuilt on every access.
      _displayProxy = new RigidBodyDisplayProxy();
      if (!(Value?.IsValid() ?? false))
      {
        return;
      }

      foreach (IEdge edge in Value.Items)
      {
        GH_Curve ghCurve = null;
        // Each edge is wrapped in CSEdgeType and converted to a GH_Curve; edges that fail the cast
        // are left out of both the preview and the box.
        bool cast = new CSEdgeType(edge).CastTo(ref ghCurve);
        if (cast)
        {
          _displayProxy.AddCurve(ghCurve.Value);
        }
      }
    }
  }

  #endregion GH Types
}
