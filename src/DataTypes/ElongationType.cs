/*
 * Wraps a ConSteel Elongation load as Grasshopper data so it can pass between components and be
 * previewed in Rhino. A static parameter list uses reflection to pair each Elongation property
 * with a Grasshopper input that has a localized name, nickname and description. The constructors
 * and Duplicate share one wrapped value, and casting adds no targets of its own. The preview shows
 * the length change as viewport text placed from the beam's local coordinate system, and the
 * clipping box follows the beam edge.
 */
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Load;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace TeldaVel.DataTypes
{
    public class ElongationType : BaseCSLoadType<Elongation>
    {
        /// <summary>
        /// Built anew on every read, so each caller gets its own list. The order is name, load
        /// case, beam, then length change, all with item access.
        /// </summary>
        static IReadOnlyList<ConSteelPropertyParameter> Parameters
        {
            get
            {
                List<ConSteelPropertyParameter> parameters = new List<ConSteelPropertyParameter>();

                parameters.Add(new ConSteelPropertyParameter(
                    typeof(Elongation).GetProperty(nameof(Elongation.Name)),
                    new Grasshopper.Kernel.Parameters.Param_String()
                    {
                        Name = Resources.Strings.Loads.Elongation.Name_Name,
                        NickName = Resources.Strings.Loads.Elongation.Name_NickName,
                        Description = Resources.Strings.Loads.Elongation.Name_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(Elongation).GetProperty(nameof(Elongation.LoadCase)),
                    new CSLoadCaseParam()
                    {
                        Name = Resources.Strings.Loads.Elongation.LoadCase_Name,
                        NickName = Resources.Strings.Loads.Elongation.LoadCase_NickName,
                        Description = Resources.Strings.Loads.Elongation.LoadCase_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(Elongation).GetProperty(nameof(Elongation.Beam)),
                    new CSBeamParam()
                    {
                        Name = Resources.Strings.Loads.Elongation.Beam_Name,
                        NickName = Resources.Strings.Loads.Elongation.Beam_NickName,
                        Description = Resources.Strings.Loads.Elongation.Beam_Description,
                        Access = GH_ParamAccess.item,
                    }));
                parameters.Add(new ConSteelPropertyParameter(
                    typeof(Elongation).GetProperty(nameof(Elongation.DeltaLength)),
                    new Grasshopper.Kernel.Parameters.Param_Number()
                    {
                        Name = Resources.Strings.Loads.Elongation.DeltaLength_Name,
                        NickName = Resources.Strings.Loads.Elongation.DeltaLength_NickName,
                        Description = Resources.Strings.Loads.Elongation.DeltaLength_Description,
                        Access = GH_ParamAccess.item,
                    }));

                return parameters;
            }
        }

        /// <summary>
        /// Leaves the wrapper empty, so ClippingBox falls back to an empty box.
        /// </summary>
        public ElongationType()
        {
            Value = null;
        }
        public ElongationType(Elongation value)
        {
            Value = value;
        }
        public ElongationType(ElongationType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Goes through the copy constructor, so the duplicate holds the same Value as this
        /// wrapper; no deep copy of the load is made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new ElongationType(this);
        }
        /// <summary>
        /// Returns false for every Q, so this type adds no cast targets of its own.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            // Starts at the beam's local origin and moves 10 units along its negative local Z
            // axis; with origin (0,0,0) and Z (0,0,1) the label sits at (0,0,-10).
            Point3d point = Adapter.Point3dToPoint3d(Value.Beam.LocalCoordinateSystem.Value.O + Value.Beam.LocalCoordinateSystem.Value.Z * -10);
            // The length change is formatted with the shared numeric format and suffixed with mm,
            // and the final true centers the text on the point.
            args.Pipeline.Draw2dText("dL = " + Value.DeltaLength.ToString(ConSteel.Constants.Values.NumericFormat) + "mm",
                color,
                point, true);
        }
        /// <summary>
        /// Draws nothing in shaded previews; only the wire pass shows this load.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }

        public override string TypeName => Resources.Strings.Loads.Elongation.ElongationNick;
        public override string TypeDescription => Resources.Strings.Loads.Elongation.ElongationName;
        public override BoundingBox ClippingBox
        {
            get
            {
                // A null Value, Beam or Edge falls through to an empty box, so an empty or
                // beam-less wrapper still yields a box here.
                if (!(Value?.Beam?.Edge is null))
                {
                    return new CSEdgeType(Value.Beam.Edge).Boundingbox;
                }
                return BoundingBox.Empty;
            }
        }
    }
}
