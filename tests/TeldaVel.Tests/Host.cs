using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TeldaVel.Tests
{
    /// <summary>
    /// Does Grasshopper's part in the tests: the plug-in loaded through the component server, components placed
    /// on a document, inputs set or wired, the document solved and the outputs read.
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// Runs once before the first use of any helper, so components of the plug-in can be
        /// emitted by Guid and placed from then on.
        /// </summary>
        static Host() => Instances.ComponentServer.LoadAssembly(typeof(GrasshopperComponentsInfo).Assembly);

        public static T Place<T>(this GH_Document document) where T : IGH_DocumentObject, new()
        {
            var obj = new T();
            document.AddObject(obj, false);
            return obj;
        }

        public static IGH_Component Place(this GH_Document document, System.Guid componentGuid)
        {
            var obj = (IGH_Component)Instances.ComponentServer.EmitObject(componentGuid);
            document.AddObject(obj, false);
            return obj;
        }

        /// <summary>Sets the persistent data of an input.</summary>
        public static void Set(this IGH_Component component, int input, params object[] values)
        {
            var param = component.Params.Input[input];
            // Persistent data is set through reflection because the interface type of an input
            // declares no such setter. The array is wrapped in another so that Invoke passes it as
            // the one argument instead of spreading it.
            param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) }).Invoke(param, new object[] { values });
        }

        /// <summary>
        /// Calling this again on the same input adds another source, and the data of all sources is
        /// merged.
        /// </summary>
        public static void Wire(this IGH_Component to, int input, IGH_Component from, int output = 0)
            => to.Params.Input[input].AddSource(from.Params.Output[output]);

        /// <summary>The values of an output, as scripts see them.</summary>
        public static List<object> Out(this IGH_Component component, int output)
            => component.Params.Output[output].VolatileData.AllData(true).Cast<IGH_Goo>().Select(g => g.ScriptVariable()).ToList();

        /// <summary>
        /// Throws unless the output holds exactly one item.
        /// </summary>
        public static T Single<T>(this IGH_Component component, int output = 0) => (T)component.Out(output).Single();

        /// <summary>The items of a document object's right-click menu.</summary>
        public static List<System.Windows.Forms.ToolStripItem> MenuItems(this IGH_DocumentObject obj)
        {
            // The menu is built fresh and never shown, only filled so its items can be inspected
            // and clicked.
            var menu = new System.Windows.Forms.ContextMenuStrip();
            ((GH_DocumentObject)obj).AppendAdditionalMenuItems(menu);
            return menu.Items.Cast<System.Windows.Forms.ToolStripItem>().ToList();
        }

        public static IList<string> Errors(this IGH_Component component)
            => component.RuntimeMessages(GH_RuntimeMessageLevel.Error);

        /// <summary>
        /// Passing true expires every object, so the whole document is recomputed.
        /// </summary>
        public static void Solve(this GH_Document document) => document.NewSolution(true);
    }
}
