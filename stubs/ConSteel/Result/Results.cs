// Stand-in for ConSteel's analysis and design results (ConSteel.ModelObjects.Result), written from TeldaVel's callers.
using System.Collections.Generic;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Structural;

namespace ConSteel.ModelObjects.Result
{
    // Results of one beam; values are given at the normalised positions in Parameters (forces at ElementEndParameters).
    public class BeamResult : ModelObject
    {
        List<LoadCombinationResult> loadCombinationResults = new List<LoadCombinationResult>();

        public BeamResult() => SetRefs(nameof(LoadCombinationResults), () => loadCombinationResults);

        public Beam Beam { get => GetRef<Beam>(nameof(Beam)); set => SetRef(nameof(Beam), value, eReferenceType.PARENT); }
        public List<double> Parameters { get; set; } = new List<double>();
        public List<double> ElementEndParameters { get; set; } = new List<double>();
        public List<LoadCombinationResult> LoadCombinationResults
        {
            get => loadCombinationResults;
            set { loadCombinationResults = value ?? new List<LoadCombinationResult>(); SetRefs(nameof(LoadCombinationResults), () => loadCombinationResults); }
        }
        public SteelDesignResult DesignSteelBeam { get => GetRef<SteelDesignResult>(nameof(DesignSteelBeam)); set => SetRef(nameof(DesignSteelBeam), value); }
    }

    public class LoadCombinationResult : ModelObject
    {
        List<DisplacementResult> bucklingDisplacements = new List<DisplacementResult>();

        public LoadCombinationResult() => SetRefs(nameof(BucklingDisplacements), () => bucklingDisplacements);

        public LoadCombination LoadCombination { get => GetRef<LoadCombination>(nameof(LoadCombination)); set => SetRef(nameof(LoadCombination), value); }
        public DisplacementResult FirstOrderDisplacement { get => GetRef<DisplacementResult>(nameof(FirstOrderDisplacement)); set => SetRef(nameof(FirstOrderDisplacement), value); }
        public DisplacementResult SecondOrderDisplacement { get => GetRef<DisplacementResult>(nameof(SecondOrderDisplacement)); set => SetRef(nameof(SecondOrderDisplacement), value); }
        public ForceResult FirstOrderForce { get => GetRef<ForceResult>(nameof(FirstOrderForce)); set => SetRef(nameof(FirstOrderForce), value); }
        public ForceResult SecondOrderForce { get => GetRef<ForceResult>(nameof(SecondOrderForce)); set => SetRef(nameof(SecondOrderForce), value); }
        public List<double> BucklingEigenValues { get; set; } = new List<double>();
        public List<double> BucklingSensitivityFactors { get; set; } = new List<double>();
        public List<DisplacementResult> BucklingDisplacements
        {
            get => bucklingDisplacements;
            set { bucklingDisplacements = value ?? new List<DisplacementResult>(); SetRefs(nameof(BucklingDisplacements), () => bucklingDisplacements); }
        }
    }

    // Displacements [mm], rotations [deg] and warping at the beam result's Parameters.
    public class DisplacementResult : ModelObject
    {
        public List<double> X { get; set; } = new List<double>();
        public List<double> Y { get; set; } = new List<double>();
        public List<double> Z { get; set; } = new List<double>();
        public List<double> Rx { get; set; } = new List<double>();
        public List<double> Ry { get; set; } = new List<double>();
        public List<double> Rz { get; set; } = new List<double>();
        public List<double> W { get; set; } = new List<double>();
        public List<double> Rxx { get; set; } = new List<double>();
    }

    // Internal forces at the beam result's ElementEndParameters.
    public class ForceResult : ModelObject
    {
        public List<double> N { get; set; } = new List<double>();
        public List<double> Vy { get; set; } = new List<double>();
        public List<double> Vz { get; set; } = new List<double>();
        public List<double> My { get; set; } = new List<double>();
        public List<double> Mz { get; set; } = new List<double>();
        public List<double> T { get; set; } = new List<double>();
        public List<double> B { get; set; } = new List<double>();
    }

    // Steel design utilisations per governing combination, at the beam result's ElementEndParameters.
    public class SteelDesignResult : ModelObject
    {
        List<LoadCombination> combination = new List<LoadCombination>();

        public SteelDesignResult() => SetRefs(nameof(Combination), () => combination);

        public List<LoadCombination> Combination { get => combination; set { combination = value ?? new List<LoadCombination>(); SetRefs(nameof(Combination), () => combination); } }
        public List<double> R_Sign { get; set; } = new List<double>();
        public List<string> SignVer { get; set; } = new List<string>();
        public List<double> R_Stab { get; set; } = new List<double>();
        public List<double> R_Plast { get; set; } = new List<double>();
        public List<string> SignPlForm { get; set; } = new List<string>();
        public List<double> R_Cons { get; set; } = new List<double>();
        public List<double> R_El { get; set; } = new List<double>();
        public List<double> R_Pure { get; set; } = new List<double>();
        public List<double> R_Pure_N { get; set; } = new List<double>();
        public List<double> R_Pure_My { get; set; } = new List<double>();
        public List<double> R_Pure_Mz { get; set; } = new List<double>();
        public List<double> R_Pure_Vy { get; set; } = new List<double>();
        public List<double> R_Pure_Vz { get; set; } = new List<double>();
        public List<double> R_Pure_T { get; set; } = new List<double>();
    }
}
