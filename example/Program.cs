// Does Grasshopper's part for TeldaVel: loads the plug-in through the host stand-in's component server, builds a small
// steel frame from its components, assembles the model, saves it as an .elrofen file (the path given), loads it back,
// deconstructs it and prints the object counts by type before and after.
using System;
using System.IO;
using System.Linq;
using ConSteel.ModelObjects.General;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using TeldaVel.Components.Deconstruct;

internal static class Program
{
    private static readonly GH_Document Document = new GH_Document { FilePath = Path.Combine(Environment.CurrentDirectory, "frame.gh") };

    // places a component found by its class name and sets the persistent data of some inputs (an array sets several values)
    private static IGH_Component Place(string type, params (int input, object value)[] inputs)
    {
        var proxy = Instances.ComponentServer.ObjectProxies.Values.Single(o => o.GetType().Name == type);
        var component = (IGH_Component)Instances.ComponentServer.EmitObject(proxy.ComponentGuid);
        Document.AddObject(component, false);
        foreach (var (input, value) in inputs)
        {
            var param = component.Params.Input[input];
            param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) }).Invoke(param, new object[] { value as object[] ?? new[] { value } });
        }
        return component;
    }

    private static void Wire(IGH_Component to, int input, IGH_Component from, int output = 0) => to.Params.Input[input].AddSource(from.Params.Output[output]);

    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: Example.exe <path of the .elrofen file to write>");
            return 2;
        }
        var server = Instances.ComponentServer;
        var plugin = server.LoadAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TeldaVel.dll"));
        Console.WriteLine($"{plugin.Name} {plugin.Version}: {server.ObjectProxies.Count} components and parameters");
        foreach (var error in server.LoadErrors) Console.WriteLine("load error: " + error);

        // a column and a girder of IPE 200 in S235 on two point supports, with a node load on the girder
        var steel = Place("SteelComponent", (0, "S235"));
        var bank = Place("SectionBankPreviewComponent", (1, "IPE 200"));
        var section = Place("SectionFromBankComponent"); Wire(section, 0, bank); Wire(section, 1, steel);
        var column = Place("CSLineFromLineComponent", (1, new Line(0, 0, 0, 0, 0, 3000)));
        var girder = Place("CSLineFromLineComponent", (1, new Line(0, 0, 3000, 4000, 0, 3000)));
        var columnBeam = Place("BeamComponent", (5, "C1")); Wire(columnBeam, 1, column); Wire(columnBeam, 2, section);
        var girderBeam = Place("BeamComponent", (5, "G1")); Wire(girderBeam, 1, girder); Wire(girderBeam, 2, section);
        var supportModel = Place("SupportComponent");
        var supports = Place("SupportPointComponent", (2, new object[] { new Point3d(0, 0, 0), new Point3d(4000, 0, 3000) }));
        Wire(supports, 1, columnBeam); Wire(supports, 1, girderBeam); Wire(supports, 3, supportModel);
        var group = Place("CSLGPermanentComponent", (0, "G"));
        var loadCase = Place("CSLoadCaseComponent", (0, "Dead")); Wire(loadCase, 1, group);
        var load = Place("CSNodeLoadComponent", (3, new GH_Point(new Point3d(2000, 0, 3000))), (8, -10.0)); Wire(load, 1, loadCase); Wire(load, 2, girderBeam);
        var model = Place("ConSteelModelComponent", (1, "frame"));
        foreach (var part in new[] { columnBeam, girderBeam, supports, load }) Wire(model, 0, part);

        // saved with the connection component, loaded back and deconstructed by type
        var connection = Place("ConnectionComponent", (5, true), (6, args[0])); Wire(connection, 0, model);
        var path = Path.GetExtension(args[0]) == ".elrofen" ? args[0] : args[0] + ".elrofen";
        var loader = Place("ElrofenLoaderComponent", (0, Path.GetFullPath(path)));
        var deconstruct = (DeconstructConsteelModel)Place("DeconstructConsteelModel"); Wire(deconstruct, 0, loader);
        Document.NewSolution(true);
        deconstruct.UpdateParams(); // the "Update output" button

        var saved = (ConSteelModel)model.Params.Output[0].VolatileData.AllData(true).Cast<IGH_Goo>().Single().ScriptVariable();
        Console.WriteLine($"model '{saved.Name}' saved to {path} ({new FileInfo(path).Length} bytes)");
        Console.WriteLine("objects by type: assembled / loaded and deconstructed");
        var after = deconstruct.OutputObjectTypes.Zip(deconstruct.Params.Output, (t, p) => (t, p.VolatileDataCount)).ToDictionary(x => x.t, x => x.VolatileDataCount);
        foreach (var g in saved.AsList.GroupBy(o => o.GetType()).OrderBy(g => g.Key.GetPriority()))
            Console.WriteLine($"  {g.Key.Name,-14} {g.Count(),3} / {(after.TryGetValue(g.Key, out var n) ? n.ToString() : "-"),3}");

        var messages = Document.Objects.OfType<IGH_Component>()
            .SelectMany(c => c.RuntimeMessages(GH_RuntimeMessageLevel.Error).Concat(c.RuntimeMessages(GH_RuntimeMessageLevel.Warning)).Select(m => $"{c.GetType().Name}: {m}")).ToList();
        messages.ForEach(m => Console.WriteLine("message: " + m));
        var same = after.Count > 0 && after.All(kv => saved.AsList.Count(o => o.GetType() == kv.Key) == kv.Value);
        return server.LoadErrors.Count == 0 && messages.Count == 0 && same ? 0 : 1;
    }
}
