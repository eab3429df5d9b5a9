// Stand-in for ConSteel's serialization marker interface (ConSteel.Serialization.ISerializable), written from TeldaVel's callers.
namespace ConSteel.Serialization
{
    public interface ISerializable { }
}
