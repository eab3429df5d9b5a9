/*
 * Grasshopper component that takes one ConSteel beam and splits it into fourteen outputs: name,
 * layer, section, reference edge, both end releases, structural group, the two eccentricities,
 * direction, both bow imperfections, and the finite element count and type. Object values are
 * wrapped in their TeldaVel data types before they are output. SolveInstance writes the outputs by
 * a running index, so its order of SetData calls must match the registration order in
 * RegisterOutputParams.
 */
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Parameters;
using System;
using GH = Grasshopper;
using System.Windows.Forms;
using Rhino.Geometry;

namespace TeldaVel.Components
{
    public class DeconstructBeamComponent : CSComponent
    {
        #region Constructor
        public DeconstructBeamComponent() : base("Deconstruct Beam", "DB",
            "Deconstructs a ConSteel beam into it's constituent attributes.",
            "Pangolin", "Structural")
        {
        }
        #endregion
        #region IDs
        /// <summary>
        /// The GUID identifies this component in saved Grasshopper definitions, so it must stay
        /// fixed; a new value would leave existing files unable to resolve the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("d753edbf-b1b5-4446-af44-e868b69d0da7"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.DeconstructBeamComponent; }
        }
        #endregion
        #region Input and output
        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Item access means SolveInstance runs once per incoming beam, and each run produces
            // one value per output.
            pManager.AddParameter(new CSBeamParam(), "Beam", "B",
                "The beam whose attributes you wish to deconstruct.", GH.Kernel.GH_ParamAccess.item);
        }
        /// <summary>
        /// Outputs are registered in the order that the running index in SolveInstance assumes, so
        /// inserting, removing or reordering one here needs the same change to the SetData
        /// sequence.
        /// </summary>
        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N",
                "Name of the beam. Note: beams with empty names will be auto named by ConSteel" +
                " upon import.",
                GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSLayerParam(), "Layer", "L",
                "The layer of the beam.", GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSSectionParam(), "Section", "S",
                "The section of this beam.", GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSEdgeParam(), "Edge", "E",
                "The reference edge of this beam.", GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSReleaseParam(), "ReleaseStart", "RS",
                "The release model at the beam's start point", GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new CSReleaseParam(), "ReleaseEnd", "RE",
                "The release model at the beam's end point", GH.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new StructuralGroupParam(), "StructuralGroup", "SG", 
                "The structural group of this beam", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("EccentricityY", "EY",
                "Eccentricity of the beam in the Y direction. Note: this attribute of beams is" +
                " deprecated, and should not be used.", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("EccentricityZ", "EZ",
                "Eccentricity of the beam in the Z direction. Note: this attribute of beams is" +
                " deprecated, and should not be used.", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("DirectionRAD", "DR",
                "Direction of the section's Z axis as measured from the reference edge's Z axis, in radians.",
                GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("BowImperfectionY", "BY",
                "Bow imperfection in Y direction.",
                GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("BowImperfectionZ", "BZ",
                "Bow imperfection in Z direction.",
                GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("FiniteElementCount", "FC",
                "Finite element count of the beam. 0 means automatic.",
                GH.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("FiniteElementType", "FT",
                "Finite element type of the beam.",
                GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            TeldaVel.DataTypes.CSBeamType con_b = null;
            // Without a beam the method returns before any output is set, so nothing downstream
            // receives values from this iteration.
            if (!DA.GetData(0, ref con_b)) return;
            
            Beam con_beam = con_b.Value;
            // The warning fires when either eccentricity is non-zero or the eccentricity type is
            // anything other than DoNotUse. It does not stop the method, so the deprecated values
            // are still output below.
            if (con_beam.Eccentricity_Z != 0 || con_beam.Eccentricity_Y != 0 || con_beam.EccType != EccentricityType.DoNotUse)
            {
                AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Warning,
                    "Warning, the beam eccentricity attributes are deprecated, do not use them.");
            }
            // i advances after each SetData, so output 0 receives Name and output 13 receives the
            // finite element type.
            int i = 0;
            DA.SetData(i++, con_beam.Name);
            // The layer is read through the beam's CSModelObjectLayered base type and cast to
            // Layer before it is wrapped for the layer parameter.
            DA.SetData(i++, new TeldaVel.DataTypes.CSLayerType((con_beam as ConSteel.ModelObjects.CSModelObjectLayered).Layer as ConSteel.ModelObjects.Layer));
            DA.SetData(i++, new TeldaVel.DataTypes.CSSectionType(con_beam.Section));
            DA.SetData(i++, new TeldaVel.DataTypes.CSEdgeType(con_beam.Edge));
            DA.SetData(i++, new TeldaVel.DataTypes.CSReleaseType(con_beam.ReleaseStart));
            DA.SetData(i++, new TeldaVel.DataTypes.CSReleaseType(con_beam.ReleaseEnd));
            DA.SetData(i++, new TeldaVel.DataTypes.StructuralGroupType(con_beam.StructuralGroup));
            DA.SetData(i++, con_beam.Eccentricity_Y);
            DA.SetData(i++, con_beam.Eccentricity_Z);
            DA.SetData(i++, con_beam.Direction_Rad);
            DA.SetData(i++, con_beam.BowImperfectionY);
            DA.SetData(i++, con_beam.BowImperfectionZ);
            DA.SetData(i++, con_beam.FiniteElementCount);
            // The text is the enum's integer value followed directly by its name, with no
            // separator, so a member with value 2 gives "2" immediately followed by that member's
            // name.
            DA.SetData(i++, (int)con_beam.FiniteElementType + con_beam.FiniteElementType.ToString());
        }
        #endregion
    }
}
