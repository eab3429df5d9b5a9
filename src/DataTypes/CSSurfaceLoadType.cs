/*
 * Wraps a ConSteel surface load as a Grasshopper value and turns it into preview geometry.
 * CalculateDisplayProxy meshes the load's polygon, then builds arrows (shafts) and offset meshes
 * that stand off the surface by the load intensity times the load's Multiplier, the shared
 * LoadDisplayProxy.ScalingFactor and a base scale of 50. Uniform loads get one offset mesh per
 * nonzero axis, and linear loads get one mesh tilted onto a plane through the scaled corner loads.
 * The result is cached in a nested SurfaceLoadDisplayProxy that records the scaling factor it was
 * built with. The DisplayProxy getter rebuilds it when that shared factor changes or after Value
 * is replaced, and both drawing and the clipping box read geometry through that getter.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Load;
using GrasshopperPreview;
using Rhino.Display;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using TeldaVel.Util;
using Grasshopper.Kernel.Types;
using TeldaVel.Standards;

namespace TeldaVel.DataTypes
{
    /// <summary>
    /// Goo for CSSurfaceLoads.
    /// </summary>
    public class CSSurfaceLoadType : BaseCSLoadType<SurfaceLoad>
    {
        /// <summary>
        /// Proxy for scaled previewing.
        /// </summary>
        private SurfaceLoadDisplayProxy _displayProxy;

        /// <summary>
        /// Fixed factor that, together with the load's Multiplier and the shared scaling factor,
        /// turns a value in kN/m2 into a model-space offset; the nested proxy also uses it for
        /// DisplayForceMultiplierUsed.
        /// </summary>
        private const double _baseScale = 50d;

        /// <summary>
        /// Updates display proxy if needed.
        /// </summary>
        private SurfaceLoadDisplayProxy DisplayProxy
        {
            get
            {
                // Rebuild lazily: the cache is missing after construction or a Value change, or
                // stale when the shared scaling factor differs from the one recorded at build
                // time. If CalculateDisplayProxy returns early, the field keeps what it held, so
                // this can still return null or an older proxy and will retry on each access while
                // the factors differ.
                if(_displayProxy == null || _displayProxy.GlobalScalingFactorUsed != LoadDisplayProxy.ScalingFactor)
                {
                    CalculateDisplayProxy();
                }
                return _displayProxy;
            }
        }

        /// <summary>
        /// Access the ConSteel SurfaceLoad.
        /// </summary>
        public override SurfaceLoad Value
        {
            get => base.Value;
            set
            {
                // Dropping the cached proxy makes the next DisplayProxy access build arrows for
                // the new load instead of showing the previous load's geometry.
                _displayProxy = null;
                base.Value = value;
            }
        }

        /// <summary>
        /// Basic Constructor. Empty CSSurfaceLoad.
        /// </summary>
        public CSSurfaceLoadType()
        {
            // A null Value makes CalculateDisplayProxy return at once, so an empty instance draws
            // nothing.
            Value = null;
        }

        /// <summary>
        /// Construct CSSurfaceLoad directly from ConSteel.SurfaceLoad instance.
        /// </summary>
        /// <param name="value"></param>
        public CSSurfaceLoadType(SurfaceLoad value)
        {
            Value = value;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source"></param>
        public CSSurfaceLoadType(CSSurfaceLoadType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Return new instance of CSSurfaceLoad with the same Value as the current one.
        /// </summary>
        /// <returns></returns>
        public override IGH_Goo Duplicate()
        {
            // The duplicate receives the same Value through the copy constructor and starts with
            // no cached proxy, building its own on first use.
            return new CSSurfaceLoadType(this);
        }

        /// <summary>
        /// Grasshopper casting shenanigans.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target) { return false; }

        /// <summary>
        /// Draw CSSurfaceLoad as arrows on the surface it is acting on.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="color"></param>
        protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args, Color color)
        {
            // Each DisplayProxy access may rebuild; null here means the load had no valid polygon
            // or its surface did not mesh into exactly one piece.
            if(DisplayProxy == null)
                return;
            int i = 0;
            foreach(var item in DisplayProxy.Shafts)
            {
                // Every shaft runs from its offset tail to a point on the loaded surface, so the
                // arrowhead at the line's end sits on the surface.
                args.Pipeline.DrawArrow(item.Line, color, 0.0, 0.3);
                // The label sits at the arrow's tail and shows the value already multiplied by the
                // load's Multiplier, in ConSteel's shared numeric format.
                args.Pipeline.Draw2dText(item.Value.ToString(ConSteel.Constants.Values.NumericFormat) + " kN/m2", color, item.Line.From, true, 16);
                i++;
            }
            // Offset meshes exist only for axes with a nonzero uniform component, or in surfaceZ
            // for a linear load; each one is drawn translucent in the load color.
            if(DisplayProxy.surfaceX != null)
            {
                args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceX, new DisplayMaterial(color, 0.3));
            }
            if(DisplayProxy.surfaceY != null)
            {
                args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceY, new DisplayMaterial(color, 0.3));
            }
            if(DisplayProxy.surfaceZ != null)
            {
                args.Pipeline.DrawMeshShaded(DisplayProxy.surfaceZ, new DisplayMaterial(color, 0.3));
            }
        }

        /// <summary>
        /// Currently not doing anything.
        /// </summary>
        protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args, Color color)
        {

        }

        /// <summary>
        /// Argument for DisplayProxy methods.
        /// </summary>
        /// <returns></returns>
        private double GetDisplayMultiplier()
        {
            // Model-space length per kN/m2 of load. Example: Multiplier 1 and ScalingFactor 0.03
            // give 1 × 0.03 × 50 = 1.5, so a 2 kN/m2 load is drawn 3 units off the surface.
            return Value.Multiplier * LoadDisplayProxy.ScalingFactor * _baseScale;
        }

        /// <summary>
        /// Calculate geometry for display.
        /// </summary>
        public void CalculateDisplayProxy()
        {
            // Returning here leaves _displayProxy untouched, so nothing new is built for a missing
            // polygon or a load that fails its own validity check.
            if(Value?.Polygon == null || !Value.IsValid())
                return;

            GH_Surface surface = null;
            // The polygon is turned into a Grasshopper surface through CSPolygonType's cast; if
            // that cast fails, no proxy is built.
            if(new CSPolygonType(Value.Polygon).CastTo(ref surface))
            {
                var meshes = Rhino.Geometry.Mesh.CreateFromBrep(surface.Value, new Rhino.Geometry.MeshingParameters(0, 100));
                // Only a single-mesh result is used; a null result or several meshes stop here,
                // before a new proxy replaces the old one.
                if(meshes == null || meshes.Length != 1)
                    return;
                var mesh = meshes[0];
                // Records the current shared factor so the DisplayProxy getter can detect a later
                // change and rebuild.
                _displayProxy = new SurfaceLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);
                if(Value is UniformSurfaceLoad uniLoad)
                {
                    // Each nonzero component is handled on its own; a zero component adds no
                    // arrows and no mesh.
                    if(uniLoad.X != 0.0)
                    {
                        var secondLoadpos = mesh.DuplicateMesh();
                        // A copy of the mesh is shifted against the local X axis, so a positive
                        // load puts the arrow tails on the negative side. Example: X = 2,
                        // Multiplier 1, ScalingFactor 0.03 gives a shift of 2 × 1 × 0.03 × 50 = 3
                        // units along −X.
                        secondLoadpos.Transform(Rhino.Geometry.Transform.Translation((Value.LocalCoordSys.X * -uniLoad.X * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale).Vector3dToVector3d()));
                        var vertices = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = secondLoadpos.Vertices.ToPoint3dArray();
                        // Zip pairs vertices by index, and the duplicate keeps the original vertex
                        // order, so each line runs from a shifted vertex (p2) back to its source
                        // vertex (p1), giving one arrow per mesh vertex.
                        var lines = vertices.Zip(vertices2, (p1, p2) => new Rhino.Geometry.Line(p2, p1));
                        foreach(var line in lines)
                        {
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniLoad.X * Value.Multiplier));
                        }
                        // The label text and its anchor, the first arrow's tail, are stored on the
                        // proxy next to the offset mesh.
                        _displayProxy.valueX = (uniLoad.X * Value.Multiplier).ToString(ConSteel.Constants.Values.NumericFormat)
                                               + " kN/m2";
                        _displayProxy.valuePosX = lines.First().From;
                        _displayProxy.surfaceX = secondLoadpos;
                    }
                    // Same construction as for X, along the local Y axis.
                    if(uniLoad.Y != 0.0)
                    {
                        var secondLoadpos = mesh.DuplicateMesh();
                        secondLoadpos.Transform(Rhino.Geometry.Transform.Translation((Value.LocalCoordSys.Y * -uniLoad.Y * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * _baseScale).Vector3dToVector3d()));
                        var vertices = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = secondLoadpos.Vertices.ToPoint3dArray();
                        var lines = vertices.Zip(vertices2, (p1, p2) => new Rhino.Geometry.Line(p2, p1));
                        foreach(var line in lines)
                        {
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniLoad.Y * Value.Multiplier));
                        }
                        _displayProxy.valueY = (uniLoad.Y * Value.Multiplier).ToString(ConSteel.Constants.Values.NumericFormat)
                                               + " kN/m2";
                        _displayProxy.valuePosY = lines.First().From;
                        _displayProxy.surfaceY = secondLoadpos;
                    }
                    if(uniLoad.Z != 0.0)
                    {
                        var secondLoadpos = mesh.DuplicateMesh();
                        // GetDisplayMultiplier yields the same product that the X and Y branches
                        // write out inline.
                        secondLoadpos.Transform(Rhino.Geometry.Transform.Translation((Value.LocalCoordSys.Z * -uniLoad.Z * GetDisplayMultiplier()).Vector3dToVector3d()));
                        var vertices = mesh.Vertices.ToPoint3dArray();
                        var vertices2 = secondLoadpos.Vertices.ToPoint3dArray();
                        var lines = vertices.Zip(vertices2, (p1, p2) => new Rhino.Geometry.Line(p2, p1));
                        foreach(var line in lines)
                        {
                            _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(line, uniLoad.Z * Value.Multiplier));
                        }
                        _displayProxy.valueZ = (uniLoad.Z * Value.Multiplier).ToString(ConSteel.Constants.Values.NumericFormat) +" kN/m2";
                        _displayProxy.valuePosZ = lines.First().From;
                        _displayProxy.surfaceZ = secondLoadpos;
                    }
                }
                else if(Value is LinearSurfaceLoad linLoad)
                {
                    // lam is the local Z axis: the direction of the rays cast from the surface and
                    // of the corner offsets that define the load plane.
                    var lam = linLoad.LocalCoordSys.Z;
                    var meshZ = mesh.DuplicateMesh();
                    // Plane of the load-bearing object's coordinate system; its X and Y axes fix
                    // the load plane's orientation for the horizontal and vertical distributions.
                    var srcLoadPlane = linLoad.LoadBearingObject.CoordinateSystem.Value.PlaneToPlane();
                    Rhino.Geometry.Plane loadPlane = Rhino.Geometry.Plane.Unset;
                    // The first two load points are pushed against local Z by their scaled loads;
                    // GetValueOrDefault supplies the default point when a point has no value.
                    Rhino.Geometry.Point3d corner1 = (linLoad.Point1 + lam * -linLoad.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    Rhino.Geometry.Point3d corner2 = (linLoad.Point2 + lam * -linLoad.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    Rhino.Geometry.Point3d corner3 = Rhino.Geometry.Point3d.Unset;
                    Vector3d laxis = new Vector3d();
                    // For any other LoadDirection, laxis stays a zero vector, and the axis corners
                    // then coincide with their load points.
                    switch(linLoad.LoadDirection)
                    {
                        case eAxis.X:
                            laxis = linLoad.LocalCoordSys.X;
                            break;
                        case eAxis.Y:
                            laxis = linLoad.LocalCoordSys.Y;
                            break;
                        case eAxis.Z:
                            laxis = linLoad.LocalCoordSys.Z;
                            break;
                        default:
                            break;
                    }
                    // Tails of the marker arrows at the defining points, offset along the load
                    // direction rather than along Z, so they match the vertex shafts.
                    Rhino.Geometry.Point3d axisCorner1 = (linLoad.Point1 + laxis * -linLoad.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    Rhino.Geometry.Point3d axisCorner2 = (linLoad.Point2 + laxis * -linLoad.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    Rhino.Geometry.Point3d axisCorner3 = (linLoad.Point3 + laxis * -linLoad.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                    // Vertical: the three points corner1, corner2 projected onto the plane normal
                    // to the source Y axis, and corner1 moved along that Y axis define a plane
                    // that contains the Y direction, so the drawn load does not change along Y.
                    // Horizontal does the same with the X axis. All uses the three corners
                    // directly.
                    switch(linLoad.Distribution)
                    {
                        case eLinearityDirection.Vertical:
                            var vPlane1 = new Rhino.Geometry.Plane(corner1, srcLoadPlane.YAxis);
                            var vp1 = vPlane1.ClosestPoint(corner2);
                            var vp2 = corner1 + (srcLoadPlane.YAxis * (corner1 - vp1).Length);
                            loadPlane = new Rhino.Geometry.Plane(corner1, vp1, vp2);
                            break;
                        case eLinearityDirection.Horizontal:
                            var hPlane1 = new Rhino.Geometry.Plane(corner1, srcLoadPlane.XAxis);
                            var hp1 = hPlane1.ClosestPoint(corner2);
                            var hp2 = corner1 + (srcLoadPlane.XAxis * (corner1 - hp1).Length);
                            loadPlane = new Rhino.Geometry.Plane(corner1, hp1, hp2);
                            break;
                        case eLinearityDirection.All:
                            // Corners one and two are recomputed the same way, and corner3 is set
                            // only in this branch; the later test against Unset relies on that.
                            corner1 = (linLoad.Point1 + lam * -linLoad.Load1 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            corner2 = (linLoad.Point2 + lam * -linLoad.Load2 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            corner3 = (linLoad.Point3 + lam * -linLoad.Load3 * GetDisplayMultiplier()).GetValueOrDefault().Point3dToPoint3d();
                            loadPlane = new Rhino.Geometry.Plane(corner1, corner2, corner3);
                            break;
                        default:
                            break;
                    }

                    var shafts = new List<SurfaceLoadDisplayProxy.Shaft>();
                    // Each vertex of meshZ is projected along lam onto the load plane; the moved
                    // vertices form the tilted mesh, and each vertex yields one shaft.
                    for(int i = 0; i < meshZ.Vertices.Count; i++)
                    {
                        var v = meshZ.Vertices[i];
                        var ray = new Rhino.Geometry.Line(v, lam.Vector3dToVector3d());
                        // The hit point is v + t·lam, since the ray runs from v along lam. A
                        // negative t means the plane lies behind the vertex, which is where a
                        // positive load places it.
                        if(Rhino.Geometry.Intersect.Intersection.LinePlane(ray, loadPlane, out var t))
                        {
                            var inverted = t < 0;
                            var pos = ray.PointAt(t);
                            Rhino.Geometry.Point3f modifiedVertex = new Rhino.Geometry.Point3f();
                            switch(linLoad.LoadDirection)
                            {
                                case eAxis.X:
                                    var xmoveVector = (pos - v).Length * ((SurfaceLoad)linLoad).LocalCoordSys.X * (inverted ? -1 : 1);
                                    // Turns the offset back into a load value: distance ÷ display
                                    // multiplier × Multiplier, positive when inverted. Example:
                                    // Multiplier 1, ScalingFactor 0.03 and a unit lam give a
                                    // display multiplier of 1.5; a plane 3 units behind gives t =
                                    // −3 and a value of 3 / 1.5 × 1 = 2.
                                    var xmLength = xmoveVector.Length / GetDisplayMultiplier() * Value.Multiplier * (inverted ? 1 : -1);
                                    // For X and Y, the tail is moved from the Z-projected point to
                                    // the same distance along the load axis, so the arrows follow
                                    // the load direction; the Z branch keeps the intersection
                                    // point.
                                    pos = new Rhino.Geometry.Point3d(v.X, v.Y, v.Z) + xmoveVector.Vector3dToVector3d();
                                    shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(pos, v), xmLength));
                                    break;
                                case eAxis.Y:
                                    var ymoveVector = (pos - v).Length * ((SurfaceLoad)linLoad).LocalCoordSys.Y * (inverted ? -1 : 1);
                                    var ymLength = ymoveVector.Length / GetDisplayMultiplier() * Value.Multiplier * (inverted ? 1 : -1);
                                    pos = new Rhino.Geometry.Point3d(v.X, v.Y, v.Z) + ymoveVector.Vector3dToVector3d();
                                    shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(pos, v), ymLength));
                                    break;
                                case eAxis.Z:
                                    var zmoveVector = (pos - v).Length * ((SurfaceLoad)linLoad).LocalCoordSys.Z * (inverted ? -1 : 1);
                                    var zmLength = zmoveVector.Length / GetDisplayMultiplier() * Value.Multiplier * (inverted ? 1 : -1);
                                    shafts.Add(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(pos, v), zmLength));
                                    break;
                            }
                            // The mesh vertex is replaced by the tail point, stored in single
                            // precision.
                            modifiedVertex = new Rhino.Geometry.Point3f((float)pos.X, (float)pos.Y, (float)pos.Z);
                            meshZ.Vertices[i] = modifiedVertex;
                        }
                        else
                        {
                            // If any vertex's ray misses the plane, the build ends here; the new
                            // proxy is already assigned, so it stays without this load's mesh and
                            // arrows.
                            return;
                        }

                    }
                    // Normals are recomputed after the vertices move, so shaded drawing lights the
                    // tilted mesh correctly.
                    meshZ.RebuildNormals();
                    _displayProxy.surfaceZ = meshZ;
                    foreach(var shaft in shafts)
                    {
                        _displayProxy.AddShaft(shaft);
                    }
                    // Extra arrows at the defining load points, with tails taken from the axis
                    // corners computed along the load direction.
                    _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(axisCorner1, linLoad.Point1.GetValueOrDefault().Point3dToPoint3d()), linLoad.Load1 * Value.Multiplier));
                    _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(axisCorner2, linLoad.Point2.GetValueOrDefault().Point3dToPoint3d()), linLoad.Load2 * Value.Multiplier));
                    // corner3 is set only by the All distribution, so the third marker arrow
                    // appears only then.
                    if(corner3 != Rhino.Geometry.Point3d.Unset)
                    {
                        _displayProxy.AddShaft(new SurfaceLoadDisplayProxy.Shaft(new Rhino.Geometry.Line(axisCorner3, linLoad.Point3.GetValueOrDefault().Point3dToPoint3d()), linLoad.Load3 * Value.Multiplier));
                    }
                }
            }
        }

        public override string TypeName => "CSSurfaceLoad";

        public override string TypeDescription => "ConSteel Surface Load";

        /// <summary>
        /// Reads through DisplayProxy, so asking for the bounds can trigger a rebuild.
        /// </summary>
        public Rhino.Geometry.BoundingBox Boundingbox => DisplayProxy.BoundingBox;

        /// <summary>
        /// Grasshopper's clipping uses the same bounds, which cover both ends of every shaft added
        /// through AddShaft.
        /// </summary>
        public override Rhino.Geometry.BoundingBox ClippingBox => Boundingbox;

        /// <summary>
        /// Proxy for CSSurfaceLoad display, which will enable dynamic scaling of the load arrows.
        /// </summary>
        public class SurfaceLoadDisplayProxy : LoadDisplayProxy
        {
            public struct Shaft
            {
                /// <summary>
                /// Runs from the arrow tail to its head on the surface; Value is the intensity
                /// already multiplied by the load's Multiplier and is used for the label.
                /// </summary>
                public Rhino.Geometry.Line Line { get; }

                public double Value { get; }

                public Shaft(Rhino.Geometry.Line line, double value)
                {
                    Line = line;
                    Value = value;
                }
            }

            /// <summary>
            /// Access <see cref="shafts"/> (the lines represnting individual loads) via a read-only interface.
            /// </summary>
            public IReadOnlyList<Shaft> Shafts => shafts;

            /// <summary>
            /// Lines representing individual loads.
            /// </summary>
            private readonly List<Shaft> shafts = new List<Shaft>();

            /// <summary>
            /// Boundingbox of the arrange containing all load arrows.
            /// </summary>
            public Rhino.Geometry.BoundingBox BoundingBox = Rhino.Geometry.BoundingBox.Empty;

            public SurfaceLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed) {}

            /// <summary>
            /// Offset mesh, label text and label anchor for the uniform X component; they stay
            /// unset when X is zero.
            /// </summary>
            public Rhino.Geometry.Mesh surfaceX { get; set; }

            public string valueX { get; set; }

            public Rhino.Geometry.Point3d valuePosX { get; set; }

            public Rhino.Geometry.Mesh surfaceY { get; set; }

            public string valueY { get; set; }

            public Rhino.Geometry.Point3d valuePosY { get; set; }

            /// <summary>
            /// Also holds the tilted mesh for linear loads, which leave valueZ and valuePosZ unset.
            /// </summary>
            public Rhino.Geometry.Mesh surfaceZ { get; set; }

            public string valueZ { get; set; }

            public Rhino.Geometry.Point3d valuePosZ { get; set; }

            /// <summary>
            /// Adds a shaft (as a <see cref="Shaft"/>) to <see cref="shafts"/>.
            /// <para/>
            /// Also expands <see cref="BoundingBox"/>.
            /// </summary>
            /// <param name="shaft"></param>
            public void AddShaft(Shaft shaft)
            {
                shafts.Add(shaft);
                // BoundingBox is a field rather than a property, so Union updates the stored box
                // in place; adding both ends makes the box span the tails as well as the surface
                // points.
                BoundingBox.Union(shaft.Line.From);
                BoundingBox.Union(shaft.Line.To);
            }

            /// <summary>
            /// Model length per kN/m2 before the load's own Multiplier is applied; for example,
            /// 0.03 × 50 = 1.5.
            /// </summary>
            public double DisplayForceMultiplierUsed => GlobalScalingFactorUsed * _baseScale;
        }

    }
}
