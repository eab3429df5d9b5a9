// Stand-in for ConSteel's load groups and their factors (ConSteel.ModelObjects.Load.LoadGroupData), written from TeldaVel's callers.
using ConSteel.Constants;
using ConSteel.ModelObjects.General;

namespace ConSteel.ModelObjects.Load.LoadGroupData
{
    public abstract class LoadGroup : ModelObject
    {
    }

    public class Permanent : LoadGroup
    {
        public Permanent(string name) { Name = name; }
    }

    public class Accidental : LoadGroup
    {
        public Accidental(string name) { Name = name; }
    }

    public class AccidentalSnow : LoadGroup
    {
        public AccidentalSnow(string name) { Name = name; }
    }

    // ψ0, ψ1, ψ2 of the variable kinds: CombinationFactor, FrequentLoadFactor, QuasiPermanentFactor
    public abstract class FactoredLoadGroup : LoadGroup
    {
        protected FactoredLoadGroup(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name)
        {
            CombinationFactor = combinationFactor; FrequentLoadFactor = frequentLoadFactor; QuasiPermanentFactor = quasiPermanentFactor; Name = name;
        }
        public float CombinationFactor { get; set; }
        public float FrequentLoadFactor { get; set; }
        public float QuasiPermanentFactor { get; set; }
    }

    // the same factors followed by CombinableCases: in one class, so that reflection lists them in this order
    public abstract class CombinableLoadGroup : LoadGroup
    {
        protected CombinableLoadGroup(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, bool combinableCases, string name)
        {
            CombinationFactor = combinationFactor; FrequentLoadFactor = frequentLoadFactor; QuasiPermanentFactor = quasiPermanentFactor;
            CombinableCases = combinableCases; Name = name;
        }
        public float CombinationFactor { get; set; }
        public float FrequentLoadFactor { get; set; }
        public float QuasiPermanentFactor { get; set; }
        public bool CombinableCases { get; set; }
    }

    public class Variable : CombinableLoadGroup
    {
        public Variable(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, bool combinableCases, string name)
            : base(combinationFactor, frequentLoadFactor, quasiPermanentFactor, combinableCases, name) { }
    }

    public class Meteorological : CombinableLoadGroup
    {
        public Meteorological(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, bool combinableCases, string name)
            : base(combinationFactor, frequentLoadFactor, quasiPermanentFactor, combinableCases, name) { }
    }

    public class Snow : FactoredLoadGroup
    {
        public Snow(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name)
            : base(combinationFactor, frequentLoadFactor, quasiPermanentFactor, name) { }
    }

    public class Wind : FactoredLoadGroup
    {
        public Wind(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name)
            : base(combinationFactor, frequentLoadFactor, quasiPermanentFactor, name) { }
    }

    public class Crane : FactoredLoadGroup
    {
        public Crane(float safetyFactor, float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name)
            : base(combinationFactor, frequentLoadFactor, quasiPermanentFactor, name) { SafetyFactor = safetyFactor; }
        public float SafetyFactor { get; set; }
    }

    public class Fire : LoadGroup
    {
        public Fire(bool fire_Expansion, eFireCombinationFacQ1 fireCombinationFacQ1, string name)
        {
            Fire_Expansion = fire_Expansion; FireCombinationFacQ1 = fireCombinationFacQ1; Name = name;
        }
        public bool Fire_Expansion { get; set; }
        public eFireCombinationFacQ1 FireCombinationFacQ1 { get; set; }
    }
}
