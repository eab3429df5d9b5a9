/*
 * Wraps a ConSteel support plate as Grasshopper goo and previews it in the Rhino viewport. A
 * private Parameters property binds four plate properties to Grasshopper input parameters through
 * reflection: name, plate, support and local coordinate system. The wire preview turns the plate
 * polygon into a surface, samples points along each 3D edge curve and draws a support symbol at
 * every sample. Meshes are not drawn. The bounding box, which is also the clipping box, is built
 * from each polygon edge's start, end and mid-parameter points.
 */
using ConSteel.Constants;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.EnumParameters;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TeldaVel.DataTypes
{
    public class SupportPlateType : BaseCSType<ConSteel.ModelObjects.Structural.SupportPlate>, IGH_PreviewData
    {
        #region variables

        /// <summary>
        /// Each read builds a new list with new parameter objects, so no two callers share
        /// parameter instances. Properties are looked up with nameof, and GetProperty returns null
        /// for a name the type lacks.
        /// </summary>
        private static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();
                parameters.Add(new ConSteelPropertyParameter(
                   typeof(ConSteel.ModelObjects.Structural.SupportPlate).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPlate.Name)),
                   new Param_String
                   {
                       Name = TeldaVel.Resources.Strings.Struct.SupportPlate.Name_Name,
                       NickName = TeldaVel.Resources.Strings.Struct.SupportPlate.Name_NickName,
                       Description = TeldaVel.Resources.Strings.Struct.SupportPlate.Name_Description,
                       Access = GH_ParamAccess.item
                   }
               ));
                parameters.Add(new ConSteelPropertyParameter(
                   typeof(ConSteel.ModelObjects.Structural.SupportPlate).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPlate.Plate)),
                   new CSPlateParam
                   {
                       Name = TeldaVel.Resources.Strings.Struct.SupportPlate.PlateParam_Name,
                       NickName = TeldaVel.Resources.Strings.Struct.SupportPlate.PlateParam_NickName,
                       Description = TeldaVel.Resources.Strings.Struct.SupportPlate.PlateParam_Description,
                       Access = GH_ParamAccess.item
                   }
               ));

                parameters.Add(new ConSteelPropertyParameter(
                typeof(ConSteel.ModelObjects.Structural.SupportPlate).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPlate.Support)),
                new CSSupportParam
                {
                    Name = TeldaVel.Resources.Strings.Struct.SupportPlate.Support_Name,
                    NickName = TeldaVel.Resources.Strings.Struct.SupportPlate.Support_NickName,
                    Description = TeldaVel.Resources.Strings.Struct.SupportPlate.Support_Description,
                    Access = GH_ParamAccess.item
                }
            ));
                // The coordinate-system input is an eDirectionType enum parameter whose default is
                // Local1.
                parameters.Add(new ConSteelPropertyParameter(
                  typeof(ConSteel.ModelObjects.Structural.SupportPlate).GetProperty(nameof(ConSteel.ModelObjects.Structural.SupportPlate.LocalCoordinateSystem)),
                  new EnumParam<eDirectionType>(eDirectionType.Local1)
                  {
                      Name = TeldaVel.Resources.Strings.Struct.SupportPlate.CoordSys_Name,
                      NickName = TeldaVel.Resources.Strings.Struct.SupportPlate.CoordSys_NickName,
                      Description = TeldaVel.Resources.Strings.Struct.SupportPlate.CoordSys_Description,
                      Access = GH_ParamAccess.item
                  }
              ));
                return parameters;
            }
        }

        #endregion
        #region Constructors

        public SupportPlateType()
        {
            Value = null;
        }

        public SupportPlateType(ConSteel.ModelObjects.Structural.SupportPlate value)
        {
            Value = value;
        }

        public SupportPlateType(SupportPlateType source)
        {
            Value = source.Value;
        }
        #endregion

        #region Overrides

        public override IGH_Goo Duplicate()
        {
            return new SupportPlateType(this);
        }
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            GH_Surface gHplate = null;
            // The polygon is wrapped in CSPolygonType and cast to a Grasshopper surface; when that
            // cast fails, nothing is drawn.
            if (new CSPolygonType(Value.Polygon).CastTo(ref gHplate))
            {

                foreach (var curve in gHplate.Value.Curves3D)
                {
                    // One sample per 1000 units of edge length, truncated and clamped to 2..100.
                    // For example, a 4500-long edge gives 4, a 500-long edge gives 0, which is
                    // raised to 2, and a 250000-long edge is capped at 100.
                    int count = (int)(curve.GetLength() / 1000);
                    if (count < 2)
                    {
                        count = 2;
                    }
                    else if (count > 100)
                    {
                        count = 100;
                    }
                    Point3d[] points;
                    // Splits the curve into count equal-length segments and, with includeEnds set,
                    // returns the division points including the curve ends.
                    curve.DivideByCount(count, true, out points);


                    foreach (var point in points)
                    {
                        // Every sample shares one orientation, taken from the plate's local
                        // coordinate system X and Y axes; only the origin moves along the edge.
                        var plane = new Plane(point, Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X), Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));
                        SupportType.DrawSupportWires(Value.Support, plane, args, false);
                        args.Pipeline.DrawLine(new Line(point, plane.Origin), SupportType.DisplayColor);
                    }


                }
            }
        }

        /// <summary>
        /// Plates contribute no shaded geometry; only the wire preview draws them.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            return;
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // The null-conditional passes a null support into SupportType when Value is null,
            // instead of throwing.
            if (typeof(Q) == typeof(SupportType))
            {
                target = (Q)(object)new SupportType(Value?.Support);
                return true;
            }
            return false;
        }
        #endregion

        #region Properties

        public override string TypeName
        {
            get
            {
                return Resources.Strings.Struct.SupportPlate.SupportPlateNick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Struct.SupportPlate.SupportPlateName;
            }
        }

        public BoundingBox Boundingbox
        {
            get
            {
                // A null Value or polygon yields an empty, invalid BoundingBox. Otherwise each
                // edge adds its start node, its end node and the point evaluated at parameter 0.5,
                // so curved edges are approximated by their midpoint.
                return Value?.Polygon == null ? new BoundingBox() : new BoundingBox(Value.Polygon.Edges.SelectMany(e =>
                {
                    ConSteel.MathObjects.Point3D mid = default;
                    e.EvaluateEdgeAtParameter(ref mid, 0.5);
                    return new Point3d[] { Util.Adapter.Point3dToPoint3d(e.StartNode.Value), Util.Adapter.Point3dToPoint3d(e.EndNode.Value), Util.Adapter.Point3dToPoint3d(mid) };
                }));
            }
        }

        public BoundingBox ClippingBox
        {
            get
            {
                // Viewport clipping uses the same box as the bounding box.
                return Boundingbox;
            }
        }

        #endregion
    }
}
