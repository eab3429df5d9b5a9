/*
 * Wraps any supported structural object for Grasshopper by holding a type-specific wrapper and
 * passing value access, casting, text, bounding box and viewport drawing on to it. Setting Value
 * picks the wrapper through CreateCSStructuralObjectType, so a beam or a plate gets its own
 * preview and casts while this class stays one parameter type. A null value leaves no wrapper, and
 * the forwarders then return null, an empty box or empty text.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using Rhino.Geometry;
using TeldaVel.DataTypes.General;

namespace TeldaVel.DataTypes
{
  #region GH Types

  public class CSStructuralObjectType
    : BaseCSLayeredType<IStructuralObject>
  {
    private IStructuralObjectType _concreteType;

    public override IStructuralObject Value
    {
      get => _concreteType?.Value;
      // The null check comes first because the factory reads the value's runtime type for its
      // error message and cannot do that for null.
      set => _concreteType = value == null ? null : CreateCSStructuralObjectType(value);
    }

    #region Constructors

    public CSStructuralObjectType() : base() { }

    public CSStructuralObjectType(IStructuralObject value) : base()
    {
      Value = value;
    }

    public CSStructuralObjectType(CSStructuralObjectType source)
      : base()
    {
      // Builds a new wrapper around the same model object rather than sharing the source's
      // wrapper.
      Value = source.Value;
    }

    #endregion Constructors

    #region Interface IGH_Goo

    public override IGH_Goo Duplicate()
    {
      return new CSStructuralObjectType(this);
    }

    #endregion Interface IGH_Goo

    #region Public Properties

    public override string TypeName => Resources.Strings.Param.StructuralObjectParam.StructuralObjectNick;

    public override string TypeDescription => Resources.Strings.Param.StructuralObjectParam.StructuralObjectDesc;

    public override BoundingBox Boundingbox => _concreteType?.ClippingBox ?? BoundingBox.Empty;

    #endregion Public Properties

    protected override bool CastToDerived<Q>(ref Q target)
    {
      return _concreteType.CastTo(ref target);
    }

    public override string ToString()
    {
      return _concreteType?.ToString() ?? string.Empty;
    }

    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
    {
      _concreteType?.DrawViewportWires(args);
    }

    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
    {
      _concreteType?.DrawViewportMeshes(args);
    }

    public static IStructuralObjectType CreateCSStructuralObjectType(IStructuralObject structuralObject)
    {
      switch (structuralObject)
      {
        case Beam beam:
          return new BeamType(beam);

        case Plate plate:
          return new PlateType(plate);
      }

      // Any object that is neither a Beam nor a Plate ends here, and its runtime type name is put
      // in the message.
      throw new NotImplementedException("Type is not implemented correctly as a ICSStructuralObjectType: " + structuralObject.GetType().ToString());
    }
  }

  #endregion GH Types
}
