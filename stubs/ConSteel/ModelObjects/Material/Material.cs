// Stand-in for ConSteel's materials (ConSteel.ModelObjects.Material), written from TeldaVel's callers.
using ConSteel.ModelObjects.General;

namespace ConSteel.ModelObjects.Material
{
    public interface IMaterial : IModelObject, IValidable, IName { }
    public interface ISteel : IMaterial { }

    public enum ConcreteMaterialModelType { Linear }

    public class Steel : ModelObject, ISteel
    {
        public Steel(string name, double elasticity, double poisson, double thermal, double thermalFire, double density,
            double fy1, double fy2, double fu1, double fu2, double thicknessY, double thicknessU)
        {
            Name = name; Elasticity = elasticity; Poisson = poisson; Thermal = thermal; ThermalFire = thermalFire; Density = density;
            Fy1 = fy1; Fy2 = fy2; Fu1 = fu1; Fu2 = fu2; ThicknessY = thicknessY; ThicknessU = thicknessU;
        }
        public double Elasticity { get; set; }
        public double Poisson { get; set; }
        public double Thermal { get; set; }
        public double ThermalFire { get; set; }
        public double Density { get; set; }
        public double Fy1 { get; set; }
        public double Fy2 { get; set; }
        public double Fu1 { get; set; }
        public double Fu2 { get; set; }
        public double ThicknessY { get; set; }
        public double ThicknessU { get; set; }
        public override bool IsValid() => Elasticity > 0 && Fy1 > 0;
    }

    public class Concrete : ModelObject, IMaterial
    {
        public double Elasticity { get; set; }
        public double GammacE { get; set; }
        public double Poisson { get; set; }
        public double Exponent { get; set; }
        public double Thermal { get; set; }
        public double Fck { get; set; }
        public double Fctk { get; set; }
        public double Density { get; set; }
        public double FinalCreep { get; set; }
        public ConcreteMaterialModelType ModelType { get; set; }
        public double EpsC1 { get; set; }
        public double EpsCu1 { get; set; }
        public double EpsC2 { get; set; }
        public double EpsCu2 { get; set; }
        public double EpsC3 { get; set; }
        public double EpsCu3 { get; set; }
        public override bool IsValid() => Elasticity > 0 && Fck > 0;
    }
}
