// Stand-in for Grasshopper's document (Grasshopper.Kernel: GH_Document and its solution, document owners, component upgrades), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
    public interface IGH_DocumentOwner
    {
        GH_Document OwnerDocument();
    }

    public class GH_SolutionEventArgs : EventArgs
    {
        internal GH_SolutionEventArgs() { }
    }

    public delegate void GH_SolutionEndEventHandler(object sender, GH_SolutionEventArgs e);

    public class GH_Document
    {
        private readonly List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        private bool solving, pending;

        public IList<IGH_DocumentObject> Objects => objects.AsReadOnly();
        public bool Enabled { get; set; } = true;
        public string FilePath { get; set; }
        public IGH_DocumentOwner Owner { get; set; }
        public event GH_SolutionEndEventHandler SolutionEnd;

        /// <summary>
        /// The update flag is ignored in this stub. In Grasshopper, passing true lets the document
        /// give the object a new instance id when its id is already in use.
        /// </summary>
        public bool AddObject(IGH_DocumentObject obj, bool update)
        {
            if (obj == null || objects.Contains(obj)) return false;
            objects.Add(obj);
            var docObject = (GH_DocumentObject)obj;
            docObject.document = this;
            docObject.ExpireDownstream(new HashSet<GH_DocumentObject>());
            obj.AddedToDocument(this);
            return true;
        }

        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!objects.Remove(obj)) return false;
            var parameters = obj is IGH_Component c ? c.Params.Input.Concat(c.Params.Output) : new[] { obj as IGH_Param };
            foreach (var p in parameters.Where(p => p != null))
            {
                p.RemoveAllSources();
                foreach (var recipient in p.Recipients.ToList()) ((IGH_ParamCore)recipient).RemoveSource(p);
            }
            obj.RemovedFromDocument(this);
            ((GH_DocumentObject)obj).document = null;
            return true;
        }

        public void NewSolution(bool expireAllObjects)
        {
            if (solving) { pending = true; return; }
            if (!Enabled) return;
            solving = true;
            try
            {
                if (expireAllObjects)
                    foreach (var obj in objects.OfType<GH_ActiveObject>()) obj.expired = true;
                for (int round = 0; round < 10; round++)
                {
                    pending = false;
                    var visited = new HashSet<GH_DocumentObject>();
                    foreach (var obj in objects.ToList()) Solve(obj as GH_ActiveObject, visited);
                    if (!pending) break;
                }
            }
            finally { solving = false; }
            SolutionEnd?.Invoke(this, new GH_SolutionEventArgs());
        }

        private void Solve(GH_ActiveObject obj, HashSet<GH_DocumentObject> visited)
        {
            if (obj == null || !visited.Add(obj)) return;
            foreach (var upstream in obj.Upstream()) Solve(upstream as GH_ActiveObject, visited);
            if (!obj.expired) return;
            obj.expired = false;
            obj.Solve();
        }
    }

    public interface IGH_UpgradeObject
    {
        Guid UpgradeFrom { get; }
        Guid UpgradeTo { get; }
        IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document);
    }

    public static class GH_UpgradeUtil
    {
        public static IGH_Component SwapComponents(IGH_Component component, Guid newComponentId)
        {
            if (!(Instances.ComponentServer.EmitObject(newComponentId) is IGH_Component replacement)) return null;
            var document = component.OnPingDocument();
            // The old parameters, with their data and wires, move into the new instance; the upgraders then fix them up.
            replacement.Params.Clear();
            foreach (var p in component.Params.Input.ToList()) { component.Params.Input.Remove(p); replacement.Params.RegisterInputParam(p); }
            foreach (var p in component.Params.Output.ToList()) { component.Params.Output.Remove(p); replacement.Params.RegisterOutputParam(p); }
            if (document != null)
            {
                document.AddObject(replacement, false);
                document.RemoveObject(component, false);
            }
            return replacement;
        }
    }
}
