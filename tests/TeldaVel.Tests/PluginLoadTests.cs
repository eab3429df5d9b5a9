using System.Linq;
using Grasshopper;
using TeldaVel;
using Xunit;

namespace TeldaVel.Tests
{
    public class PluginLoadTests
    {
        [Fact]
        public void PluginLoadsThroughTheComponentServer()
        {
            var server = Instances.ComponentServer;
            var plugin = typeof(GrasshopperComponentsInfo).Assembly;

            var info = server.LoadAssembly(plugin);

            // Name, version, category icon and symbol are all read from the assembly info; the
            // version string must change with it on every release.
            Assert.Equal("Pangolin", info.Name);
            Assert.Equal("3.1.3", info.Version);
            Assert.NotNull(server.CategoryIcons["Pangolin"]);
            Assert.Equal('P', server.CategorySymbolNames["Pangolin"]);
            Assert.Empty(server.LoadErrors);
            var loaded = server.ObjectProxies.Values.Where(o => o.GetType().Assembly == plugin).ToList();
            Assert.Contains(loaded, o => o is Components.General.ConSteelModelComponent);
            // Every proxy from the plugin needs a non-blank name; the type name is the message
            // shown on failure.
            Assert.All(loaded, o => Assert.False(string.IsNullOrWhiteSpace(o.Name), o.GetType().Name));
        }
    }
}
