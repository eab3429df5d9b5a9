/*
 * Wraps a node load for Grasshopper and draws each force component as an arrow and each moment
 * component as an arc with an arrowhead. The geometry is built lazily. The DisplayProxy getter
 * calls GetArrowShafts when no proxy is cached, and that method fills the proxy's paired lists
 * (shafts with forces, arcs with bendingMoments) and its bounding box. Drawing and the clipping
 * box both read through DisplayProxy, so they share this cache. Setting Value clears the cache, so
 * the next read rebuilds the geometry for the new load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ConSteel.Constants;

namespace TeldaVel.DataTypes
{
    public class CSNodeLoadType : BaseCSLoadType<NodeLoad>
    {
        /// <summary>
        /// Cached display geometry; null means it has not been built for the current Value.
        /// </summary>
        private NodeLoadDisplayProxy _displayProxy;

        private NodeLoadDisplayProxy DisplayProxy
        {
            get
            {
                if (_displayProxy == null)
                {
                    GetArrowShafts();
                }

                return _displayProxy;
            }
        }

        public override NodeLoad Value
        {
            get { return base.Value; }
            set
            {
                // Clearing before assigning makes the next DisplayProxy read rebuild the geometry;
                // without it, arrows for the previous load would still be drawn.
                _displayProxy = null;
                base.Value = value;
            }
        }

        /// <summary>
        /// Shafts and forces are filled in X, Y, Z order and matched by index when drawing, and
        /// arcs and bendingMoments are filled and matched the same way.
        /// </summary>
        public class NodeLoadDisplayProxy : LoadDisplayProxy
        {
            /// <summary>
            /// A public field rather than a property, so calling Union on it grows this stored box
            /// in place instead of a copy.
            /// </summary>
            public BoundingBox BoundingBox = BoundingBox.Empty;

            public IEnumerable<Line> Shafts => shafts;

            private readonly List<Line> shafts = new List<Line>();
            public readonly List<double> forces = new List<double>();
            public readonly List<Line> momentShafts = new List<Line>();
            public readonly List<Arc> arcs = new List<Arc>();
            public readonly List<double> bendingMoments = new List<double>();

            /// <summary>
            /// Grows the bounding box by both ends of the shaft, so the clipping box covers every
            /// arrow.
            /// </summary>
            public void AddShaft(Line shaft)
            {
                shafts.Add(shaft);
                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }
            public NodeLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed)
            {

            }
        }

        public CSNodeLoadType()
        {
            Value = null;
        }

        public CSNodeLoadType(NodeLoad value)
        {
            Value = value;
        }

        public CSNodeLoadType(CSNodeLoadType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new CSNodeLoadType(this);
        }

        /// <summary>
        /// The only supported cast is to CSPointType, built from the load's point; every other
        /// target type returns false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSPointType))
            {
                target = (Q)(object)new CSPointType(Value.Point);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The index i pairs each shaft with its force. Zero components are skipped, but i still
        /// advances, so the pairing stays aligned. The label is placed at shaft.From, the tail end
        /// away from the node.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // display forces
            var i = 0;
            foreach (var shaft in DisplayProxy.Shafts)
            {
                if (DisplayProxy.forces[i] != 0)
                {
                    args.Pipeline.DrawArrow(shaft, color, 0, 0.3);
                    args.Pipeline.Draw2dText((DisplayProxy.forces[i]).ToString(Values.NumericFormat) + " kN", color,
                        shaft.From, true, 16);
                }
                i++;
            }

            // Reset so the moment loop pairs arcs with bendingMoments from the first entry.
            i = 0; 
            // display moments
            foreach (var arc in DisplayProxy.arcs)
            {
                if (DisplayProxy.bendingMoments[i] != 0)
                {
                    // draw the arc's outline
                    args.Pipeline.DrawArc(arc, color);

                    // draw the arrow
                    var reverseTangent = new Line(arc.StartPoint, -arc.TangentAt(0),
                        100 * LoadDisplayProxy.ScalingFactor);
                    // The arrowhead is a line from the arc's start point against its start
                    // tangent, 100 times the scaling factor long, which marks the turning
                    // direction.
                    args.Pipeline.DrawArrow(reverseTangent, color, 0, 1);

                    args.Pipeline.Draw2dText((DisplayProxy.bendingMoments[i]).ToString(Values.NumericFormat) + " kNm",
                        color,
                        arc.EndPoint, true, 16);
                }
                i++;
            }
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }

        /// <summary>
        /// Rebuilds the proxy with the current global scaling factor. It places a load plane at the
        /// node using the load's local X and Y axes, builds arrows and arcs around the world
        /// origin, then maps them onto that plane.
        /// </summary>
        public void GetArrowShafts()
        {
            _displayProxy = new NodeLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);
            var pObj = Adapter.Point3dToPoint3d(Value.Point.Value);
            var loadPlane = new Plane(pObj,
                Adapter.Vector3dToVector3d(Value.LocalCoordSys.Value.X),
                Adapter.Vector3dToVector3d(Value.LocalCoordSys.Value.Y));
            

            // For loads on other objects, the plane stays at the node with no offset or rotation.
            if (Value.StructuralObject is Beam b)
            {
                var bt = new CSBeamType(b);

                // find the section coordinate system
                if (bt.GetRotatedSectionPlaneAtPoint(out var loadProjectionPlane, pObj))
                {
                    var st = new CSSectionType(b.Section);

                    double sectionCornerOffsetY;
                    double sectionCornerOffsetZ;
                    // Starts from the offset of the section corner chosen by the load's
                    // eccentricity type, then adds the load and beam eccentricities, applied along
                    // the section plane's X and Y axes.
                    st.TranslationBySectionCorner(Value.EccType, out sectionCornerOffsetY, out sectionCornerOffsetZ);

                    // modify the distance of the origin based on ECC info
                    sectionCornerOffsetY += Value.EccY + b.Eccentricity_Y;
                    sectionCornerOffsetZ += Value.EccZ + b.Eccentricity_Z;

                    loadPlane.Translate(loadProjectionPlane.XAxis * sectionCornerOffsetY);
                    loadPlane.Translate(loadProjectionPlane.YAxis * sectionCornerOffsetZ);
                }
                
                // rotate the load plane if necessary
                if (Value.DirectionType == eDirectionType.eDT_Beta)
                {
                    // Beta direction loads turn about the plane's own X axis by the beam's
                    // direction angle.
                    loadPlane.Transform(Transform.Rotation(b.Direction_Rad, loadPlane.XAxis, loadPlane.Origin));
                }
            }
            // Maps geometry built around the world origin onto the load plane, so it lands at the
            // (possibly offset) load point.
            var toPlane = Transform.PlaneToPlane(Plane.WorldXY, loadPlane);

            // calculate the line of force
            var lineX = new Line(new Point3d(-Value.X * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0),
                Point3d.Origin);
            var lineY = new Line(new Point3d(0, -Value.Y * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0),
                Point3d.Origin);
            var lineZ = new Line(new Point3d(0, 0, -Value.Z * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10),
                Point3d.Origin);

            // calculate the arc of moment:
            var arcX = new Arc(Plane.WorldYZ,
                100 * _displayProxy.GlobalScalingFactorUsed, (Value.Mx * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            var arcY = new Arc(Plane.WorldZX,
                100 * _displayProxy.GlobalScalingFactorUsed, Value.My * Value.Multiplier >= 0 ? -1.5 * Math.PI : 1.5 * Math.PI);
            var arcZ = new Arc(Plane.WorldXY,
                100 * _displayProxy.GlobalScalingFactorUsed, Value.Mz * Value.Multiplier>= 0 ? -1.5 * Math.PI : 1.5 * Math.PI);

            // move them to a reasonable distance from node
            arcX.Transform(Transform.Translation(new Vector3d(lineX.Length / (Value.X >= 0 ? -2 : 2), 0, 0)));
            arcY.Transform(Transform.Translation(new Vector3d(0, lineY.Length / (Value.Y >= 0 ? -2 : 2), 0)));
            arcZ.Transform(Transform.Translation(new Vector3d(0, 0, lineZ.Length / (Value.Z >= 0 ? -2 : 2))));

            // transform to the current plane
            arcX.Transform(toPlane);
            // Arcs and moments are added in X, Y, Z order so drawing can pair them by index.
            _displayProxy.arcs.Add(arcX);
            _displayProxy.BoundingBox.Union(arcX.BoundingBox());
            _displayProxy.bendingMoments.Add(Value.Mx * Value.Multiplier);

            arcY.Transform(toPlane);
            _displayProxy.arcs.Add(arcY);
            _displayProxy.BoundingBox.Union(arcY.BoundingBox());
            _displayProxy.bendingMoments.Add(Value.My * Value.Multiplier);

            arcZ.Transform(toPlane);
            _displayProxy.arcs.Add(arcZ);
            _displayProxy.BoundingBox.Union(arcZ.BoundingBox());
            _displayProxy.bendingMoments.Add(Value.Mz * Value.Multiplier);

            // Lengths were read before this step, and only the final placed lines are stored.
            lineX.Transform(toPlane);
            lineY.Transform(toPlane);
            lineZ.Transform(toPlane);

            _displayProxy.AddShaft(lineX);
            _displayProxy.AddShaft(lineY);
            _displayProxy.AddShaft(lineZ);

            // Forces are added in the same order as the shafts above.
            _displayProxy.forces.Add(Value.X * Value.Multiplier);
            _displayProxy.forces.Add(Value.Y * Value.Multiplier);
            _displayProxy.forces.Add(Value.Z * Value.Multiplier);

        }

        public override string TypeName
        {
            get { return "CSNodeLoad"; }
        }

        public override string TypeDescription
        {
            get { return "ConSteel Node Load"; }
        }

        /// <summary>
        /// Reading this builds the display geometry first if it is not cached.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;

        public override BoundingBox ClippingBox
        {
            get { return Boundingbox; }
        }
    }
}
