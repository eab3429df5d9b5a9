// Stand-in for ConSteel's analysis and design settings (ConSteel.ModelObjects.Calculation.Analysis / .Design), written from TeldaVel's callers.
using ConSteel.ModelObjects.General;

namespace ConSteel.ModelObjects.Calculation.Analysis
{
    // which results the analysis keeps
    public class ResultSettings : ModelObject
    {
        public bool BeamForces { get; set; } = true;
        public bool PlateForces { get; set; } = true;
        public bool PlateStresses { get; set; } = true;
        public bool Reactions { get; set; } = true;
    }
}

namespace ConSteel.ModelObjects.Calculation.Design
{
    public enum DesignOrder { FirstOrder, SecondOrder }

    public class DesignSettings : ModelObject
    {
        public DesignOrder DesignOrder { get; set; }
    }
}
