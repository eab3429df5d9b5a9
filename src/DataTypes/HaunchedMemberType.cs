/*
 * Wraps a haunched member for Grasshopper and previews it as an I-section mesh whose height
 * changes from start to end. Setting Value clears a cached mesh, and MeshCache rebuilds it on
 * demand through CalculateMesh. CalculateMesh uses the rolled builder when the member's section is
 * backed by exactly one rolled I/H section, and the welded builder, fed by the member's own plate
 * values, when there is no section. Both builders place a start contour at z = 0 and an end
 * contour at z = length, join them with faces, cut off any added depth and center the web on x =
 * 0. Drawing and both bounding boxes read MeshCache.
 */
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using Rhino.DocObjects;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using TeldaVel.Util;

namespace TeldaVel.DataTypes
{
  #region GH Types

  public class HaunchedMemberType
    : BaseCSType<HaunchedMember>, IGH_PreviewData
  {

    private Mesh _meshCache;

    #region Parameters

    /// <summary>
    /// Builds a new list on every access, pairing HaunchedMember properties with the Grasshopper
    /// parameters used for them. Properties are looked up by string through reflection, so renaming
    /// a property means changing the string here as well; GetProperty returns null for a name it
    /// cannot find.
    /// </summary>
    private static IReadOnlyList<ConSteelPropertyParameter> Parameters => new List<ConSteelPropertyParameter>
        {
          #region General

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Name"),
            new Param_String
            {
              Name = Resources.Strings.Struct.HaunchedMember.Name_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Name_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Name_Description,
              Access = GH_ParamAccess.item
            }),

              new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("HeightStart"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.HeightStart_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.HeightStart_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.HeightStart_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("HeightEnd"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.HeightEnd_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.HeightEnd_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.HeightEnd_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("L"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.Length_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Length_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Length_Description,
              Access = GH_ParamAccess.item
            }),

           new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Start"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.Start_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Start_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Start_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Placement"),
            new EnumParam<HaunchPlacement>(default(HaunchPlacement))
            {
              Name = Resources.Strings.Struct.HaunchedMember.Placement_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Placement_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Placement_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Reverse"),
            new Param_Boolean
            {
              Name = Resources.Strings.Struct.HaunchedMember.Reverse_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Reverse_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Reverse_Description,
              Access = GH_ParamAccess.item
            }),

          #endregion General
          #region Section

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Section"),
            new CSSectionParam
            {
              Name = Resources.Strings.Struct.HaunchedMember.Section_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Section_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Section_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Tw"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.WebThickness_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.WebThickness_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.WebThickness_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("Tf"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.FlangeThickness_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.FlangeThickness_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.FlangeThickness_Description,
              Access = GH_ParamAccess.item
            }),

          new ConSteelPropertyParameter(
            typeof(HaunchedMember).GetProperty("B"),
            new Param_Number
            {
              Name = Resources.Strings.Struct.HaunchedMember.Width_Name,
              NickName = Resources.Strings.Struct.HaunchedMember.Width_NickName,
              Description = Resources.Strings.Struct.HaunchedMember.Width_Description,
              Access = GH_ParamAccess.item
            }),

          #endregion Section
        };

    #endregion Parameters

    public override HaunchedMember Value
    {
      get => base.Value;
      set
      {
        base.Value = value;
        // The cached mesh describes the old member, so it is dropped here and rebuilt lazily on
        // the next MeshCache read.
        _meshCache = null;
      }
    }

    public Mesh MeshCache
    {
      get
      {
        if (_meshCache is null)
        {
          // CalculateMesh returns null for a null member or an unusable section. An empty mesh is
          // cached instead, so drawing and bounding boxes always get an object and the calculation
          // is not retried on every read.
          _meshCache = CalculateMesh(Value) ?? new Mesh();
          // The builders put the member's length along Z and its height along Y. This quarter turn
          // about X (the roll argument) maps y to -z and z to y, so the length ends up along Y and
          // the height points down -Z.
          _meshCache.Transform(Rhino.Geometry.Transform.RotationZYX(0, 0, -Math.PI / 2));
        }
        return _meshCache;
      }
    }

    #region Constructors

    public HaunchedMemberType()
    {
      Value = null;
    }

    public HaunchedMemberType(HaunchedMember haunch)
    {
      Value = haunch;
    }

    public HaunchedMemberType(HaunchedMemberType source)
    {
      // Shares the same HaunchedMember instance; the cache is not carried over, because the Value
      // setter clears it, so the copy builds its own mesh.
      Value = source.Value;
    }

    #endregion Constructors

    #region Interface IGH_Goo

    public override IGH_Goo Duplicate()
    {
      return new HaunchedMemberType(this);
    }

    #endregion Interface IGH_Goo

    #region Interface IGH_PreviewData

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      args.Pipeline.DrawMeshWires(MeshCache, args.Color);
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      args.Pipeline.DrawMeshShaded(MeshCache, args.Material);
    }

    #endregion Interface IGH_PreviewData

    protected override bool CastToDerived<Q>(ref Q target)
    {
      return false;
    }

    #region Public Properties

    public override string TypeName => Resources.Strings.Struct.HaunchedMember.HaunchNick;

    public override string TypeDescription => Resources.Strings.Struct.HaunchedMember.HaunchName;

    #endregion Public Properties

   
    
    public static Mesh CalculateMesh(HaunchedMember haunchedMember)
    {
      if (haunchedMember is null)
        return null;

      if (haunchedMember?.Section is not null)
      {
        // Collects the RolledIorH objects that refer back to this section through a tUniSect
        // reference. The member counts as rolled only when there is exactly one such holder.
        var csSection = haunchedMember.Section.GetBackRefHoldersWhere<RolledIorH>(ConSteel.ModelObjects.General.eReferenceType.tUniSect);

        if (csSection.Count == 1)
        {
          var rolledIorH = csSection[0];

          // Heights and length come from the member, while web, flange, width and root radius come
          // from the rolled section.
          return CreateRolledIMesh(
            haunchedMember.HeightStart,
            haunchedMember.HeightEnd,
            haunchedMember.L,
            rolledIorH.WebThickness,
            rolledIorH.FlangeThickness,
            rolledIorH.FlangeWidth,
            rolledIorH.Radius);
        }
        else
        {
          // Zero or several rolled holders give no mesh, and MeshCache then caches an empty one.
          return null;
        }
      }

      return CreateWeldedIMesh(
      haunchedMember.HeightStart,
      haunchedMember.HeightEnd,
      haunchedMember.L,
      haunchedMember.Tw,
      haunchedMember.Tf,
      haunchedMember.B);
    }

    /// <summary>
    /// Reading either box builds the mesh if it is not cached yet; false asks for the fast,
    /// unrefined box.
    /// </summary>
    public BoundingBox Boundingbox => MeshCache.GetBoundingBox(false);

    /// <summary>
    /// hs and he are the full heights at start and end, including the top flange. With hs = 300, tf
    /// = 10, b = 200 and tw = 8, the start contour runs (0,0), (0,290), (-96,290), (-96,300),
    /// (104,300), (104,290), (8,290), (8,0). That gives a web from x = 0 to 8 under a 200-wide
    /// flange whose top is at y = 300.
    /// </summary>
    public static Mesh CreateWeldedIMesh(double hs, double he, double length, double tw, double tf, double b)
    {
      double cutout = 10.0 + tf;

      // If the end is no deeper than the flange, both heights are raised by cutout so the web
      // keeps a positive height, and the extra depth is cut away after meshing. With tf = 10 and
      // he = 5, he - tf = -5, so cutout = 20 and he becomes 25.
      bool needToMoveDown = (he - tf) <= 0;
      if (needToMoveDown)
      {
        he += cutout;
        hs += cutout;
      }

      var mesh = new Mesh();

      RelativeFactory relativeFactory = new RelativeFactory(mesh);

      // These are the web heights below the flange, used as vertical steps from y = 0 up to the
      // flange underside and back down.
      var startHeight = hs - tf;
      var endHeight = he - tf;

      //---------1xh----------):

      //begin
      int L1 = relativeFactory.AddMeshVert(0.0, 0.0);

      //mid-right-start
      int M1 = relativeFactory.AddMeshVert(0.0, startHeight);

      //mid-left
      int M2 = relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0), 0.0);

      //mid-right-flatEnd
      int M3 = relativeFactory.AddMeshVert(0.0, tf);

      //flange-up
      int M4 = relativeFactory.AddMeshVert(b, 0.0);

      //mid-right-edgeOfFlat
      int M5 = relativeFactory.AddMeshVert(0.0, -tf);

      //mid-left
      int M6 = relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0), 0.0);

      //mid-right-rampSart
      int M7 = relativeFactory.AddMeshVert(0.0, -startHeight);

      //---------1xh----------):

      //---------(2xh----------):
      relativeFactory.LastPoint = new Point3d(0, 0, length);

      //end
      int T1 = relativeFactory.AddMeshVert(0.0, 0.0);

      //mid-right-start
      int T2 = relativeFactory.AddMeshVert(0.0, endHeight);

      //mid-left
      int T3 = relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0), 0.0);

      //mid-right-flatEnd
      int T4 = relativeFactory.AddMeshVert(0.0, tf);

      //flange-up
      int T5 = relativeFactory.AddMeshVert(b, 0.0);

      //mid-right-edgeOfFlat
      int T6 = relativeFactory.AddMeshVert(0.0, -tf);

      //mid-left
      int T7 = relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0), 0.0);

      //mid-right-rampSart
      int T8 = relativeFactory.AddMeshVert(0.0, -endHeight);
      //---------(2xh----------):

      //start cap
      mesh.Faces.AddFace(L1, M7, M6, M1);
      // Together with the web quad L1, M7, M6, M1 above, these faces cover the start cap. Two
      // triangles form the flange parts left and right of the web, and the quad between them spans
      // the flange over the web.
      mesh.Faces.AddFace(M2, M1, M3);
      mesh.Faces.AddFace(M5, M6, M4);
      mesh.Faces.AddFace(M1, M6, M4, M3);

      //end cap
      mesh.Faces.AddFace(T3, T2, T4);
      // The end cap uses the same split with the T vertices.
      mesh.Faces.AddFace(T6, T7, T5);
      mesh.Faces.AddFace(T2, T7, T5, T4);
      mesh.Faces.AddFace(T1, T8, T7, T2);

      //walls
      mesh.Faces.AddFace(M2, M3, T4, T3);
      // Each wall quad joins an edge of the start contour to the matching edge of the end contour,
      // so any change to the vertex order above has to be repeated in these index sets.
      mesh.Faces.AddFace(M5, M4, T5, T6);
      mesh.Faces.AddFace(M2, M1, T2, T3);
      mesh.Faces.AddFace(M5, M6, T7, T6);
      mesh.Faces.AddFace(M3, M4, T5, T4);
      mesh.Faces.AddFace(M1, L1, T1, T2);
      mesh.Faces.AddFace(M6, M7, T8, T7);
      mesh.Faces.AddFace(L1, M7, T8, T1);

      mesh.Compact();

      mesh.FaceNormals.ComputeFaceNormals();
      // UnifyNormals makes the face orientation consistent before vertex normals are derived from
      // the face normals.
      mesh.UnifyNormals();
      mesh.Normals.ComputeNormals();

      if (needToMoveDown)
      {
        // Lowers the shape by cutout so the added depth lies below y = 0, splits it at the world
        // ZX plane (y = 0), keeps the piece at index 0 and closes the cut with FillHoles.
        mesh.Transform(Transform.Translation(0.0, -cutout, 0));
        mesh = mesh.Split(Plane.WorldZX)[0];
        mesh.FillHoles();
        mesh.Compact();
        mesh.FaceNormals.ComputeFaceNormals();
        mesh.UnifyNormals();
        mesh.Normals.ComputeNormals();
      }

      //move back to origo
      mesh.Transform(Transform.Translation(-(tw / 2.0), 0.0, 0.0));

      //unweld
      mesh.Unweld(0.0001, true);

      return mesh;
    }

    public static Mesh CreateRolledIMesh(double hs, double he, double length, double tw, double tf, double b, double r)
    {
      double cutout = tf + r + 10.0;
      // The raise threshold is tf + r because the root fillet also needs room above the straight
      // part of the web. With tf = 10, r = 12 and he = 20, 20 - 22 <= 0, so cutout = 32 and he
      // becomes 52.
      bool needToMoveDown = (he - (tf + r)) <= 0;
      if (needToMoveDown)
      {
        he += cutout;
        hs += cutout;
      }

      var mesh = new Mesh();

      RelativeFactory relativeFactory = new RelativeFactory(mesh);

      var startHeight = hs - tf;
      var endHeight = he - tf;

      // AddRolledContour finishes at x = tw, so the jump's -tw offset brings the end contour's
      // first vertex back to x = 0, while length moves it along Z.
      var startVerts = AddRolledContour(relativeFactory, startHeight, tw, tf, b, r);
      relativeFactory.AddJump(-tw, 0.0, length);
      var endVerts = AddRolledContour(relativeFactory, endHeight, tw, tf, b, r);

      // AddWalls is given two equally long vertex lists, one per contour. No cap faces are added
      // here, so FillHoles closes the two open contour ends.
      MeshBuilder.AddWalls(startVerts, endVerts, mesh);
      mesh.FillHoles();
      mesh.Compact();
      mesh.FaceNormals.ComputeFaceNormals();
      mesh.UnifyNormals();
      mesh.Normals.ComputeNormals();

      if (needToMoveDown)
      {
        // Same trimming as in the welded builder: drop by cutout, split at y = 0, keep piece 0 and
        // refill the cut.
        mesh.Transform(Transform.Translation(0.0, -cutout, 0));
        mesh = mesh.Split(Plane.WorldZX)[0];
        mesh.FillHoles();
        mesh.Compact();
        mesh.FaceNormals.ComputeFaceNormals();
        mesh.UnifyNormals();
        mesh.Normals.ComputeNormals();
      }

      //move back to middle of web
      mesh.Transform(Transform.Translation(-(tw / 2.0), 0.0, 0.0));

      // A near-zero angle tolerance splits vertices along every edge between differently facing
      // faces, giving hard shaded edges.
      mesh.Unweld(0.0001, true);

      return mesh;
    }

    public static List<int> AddRolledContour(RelativeFactory relativeFactory, double webHeight, double tw, double tf, double b, double r)
    {
      List<int> contourVertices = new List<int>();

      // Web: Lower Right corner
      contourVertices.Add(relativeFactory.AddMeshVert(0.0, 0.0));

      // Web: Right side straight part
      contourVertices.Add(relativeFactory.AddMeshVert(0.0, webHeight - r));

      // Web: arcs
      Point3d webRightStraightPartEnd = relativeFactory.LastPoint;
      // This point is the end of the arc, not its center. The Arc constructor used takes a start
      // point, a start tangent and an end point, so the fillet leaves the web going up and meets
      // the flange underside r to the left and r higher.
      Point3d webRightUpperArcCenter = relativeFactory.GetRelativePointWithoutStepping(-r, r, 0);
      Curve startArcLeft = new ArcCurve(new Arc(webRightStraightPartEnd, new Vector3d(0.0, 1.0, 0.0), webRightUpperArcCenter));
      // DivideByCount(4, true) returns five parameters including both ends, so five points are
      // added and the first repeats the end of the straight part.
      foreach (var point in startArcLeft.DivideByCount(4, true).Select(d => startArcLeft.PointAt(d)))
        contourVertices.Add(relativeFactory.AddMeshVert(point));

      // Web: Upper Left corner
      contourVertices.Add(relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0 - r), 0.0));

      // Flange start:
      contourVertices.Add(relativeFactory.AddMeshVert(0.0, tf));

      // Flange end
      contourVertices.Add(relativeFactory.AddMeshVert(b, 0.0));

      // Flange edge
      contourVertices.Add(relativeFactory.AddMeshVert(0.0, -tf));

      // Flange relevant part start
      contourVertices.Add(relativeFactory.AddMeshVert(-(b / 2.0 - tw / 2.0 - r), 0.0));

      // Web: Lower right corner
      Point3d webLeftStraightPartEnd = relativeFactory.LastPoint;
      Point3d webRightLowerArcCenter = relativeFactory.GetRelativePointWithoutStepping(-r, -r, 0);

      // The second fillet leaves the flange underside heading left (-X) and ends r further left
      // and r lower, on the other face of the web.
      Curve startArcRight = new ArcCurve(new Arc(webLeftStraightPartEnd, new Vector3d(-1.0, 0.0, 0.0), webRightLowerArcCenter));
      foreach (var point in startArcRight.DivideByCount(4, true).Select(d => startArcRight.PointAt(d)))
        contourVertices.Add(relativeFactory.AddMeshVert(point));

      // Web: Lower right corner
      contourVertices.Add(relativeFactory.AddMeshVert(0.0, -(webHeight - r)));

      return contourVertices;
    }

    public BoundingBox ClippingBox => Boundingbox;
  }

  #endregion GH Types
}
