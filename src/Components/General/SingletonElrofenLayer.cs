using ConSteel.ModelObjects.General;
using TeldaVel.Util;

namespace TeldaVel.Components.General
{
    /// <summary>
    /// The layer given to every layered object whose Layer input is empty.
    /// </summary>
    public class SingletonElrofenLayer
    {
        public static SingletonElrofenLayer Instance { get; } = new SingletonElrofenLayer();

        public Layer DefaultElrofenLayer { get; } = new Layer("Elrofen", true, false, true, Constants.TeldaVelOwnerGuid);

        private SingletonElrofenLayer()
        {
        }
    }
}
