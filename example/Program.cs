// Does Grasshopper's part for TeldaVel: loads the plug-in through the host stand-in's component server
// and prints what it holds.
using System;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;

internal static class Program
{
    private static int Main()
    {
        var server = Instances.ComponentServer;
        var plugin = server.LoadAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TeldaVel.dll"));
        Console.WriteLine($"{plugin.Name} {plugin.Version}: {plugin.Description}");

        foreach (var obj in server.ObjectProxies.Values.OrderBy(o => o.SubCategory).ThenBy(o => o.Name))
        {
            var kind = obj is GH_Component ? "component" : "parameter";
            Console.WriteLine($"  {obj.Category} / {obj.SubCategory}: {obj.Name} ({kind})");
        }
        foreach (var error in server.LoadErrors)
        {
            Console.WriteLine("load error: " + error);
        }
        return server.LoadErrors.Count == 0 ? 0 : 1;
    }
}
