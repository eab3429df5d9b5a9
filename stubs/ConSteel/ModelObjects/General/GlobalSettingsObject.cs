// Stand-in for ConSteel's global model settings (ConSteel.ModelObjects.General.GlobalSettingsObject), written from TeldaVel's callers.
using ConSteel.ModelObjects.Load;

namespace ConSteel.ModelObjects.General
{
    public partial class GlobalSettingsObject : ModelObject
    {
        public LoadCase SelfWeightCase { get => GetRef<LoadCase>(nameof(SelfWeightCase)); set => SetRef(nameof(SelfWeightCase), value); }
        public double EigenValueLimit { get; set; } = 10;
    }
}
