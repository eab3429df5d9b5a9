// Stand-in for Grasshopper's document-object kernel (Grasshopper.Kernel: descriptions, document and active objects, runtime messages), written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }
    /// <summary>
    /// Only seven of Grasshopper's exposure values exist here; its septenary and obscure levels are
    /// absent.
    /// </summary>
    public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64 }
    public enum GH_GetterResult { accept, cancel }
    /// <summary>
    /// Only Input is defined here, while Grasshopper's enum also has Output, so code naming the
    /// output side does not compile against this stub.
    /// </summary>
    public enum GH_ParameterSide { Input }
    public enum GH_LoadingInstruction { Proceed }

    public interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        Guid InstanceGuid { get; }
    }

    public interface IGH_DocumentObject : IGH_InstanceDescription
    {
        Guid ComponentGuid { get; }
        GH_Document OnPingDocument();
        void AddedToDocument(GH_Document document);
        void RemovedFromDocument(GH_Document document);
    }

    public delegate void GH_SolutionExpiredEventHandler(IGH_DocumentObject sender, GH_SolutionExpiredEventArgs e);

    public class GH_SolutionExpiredEventArgs : EventArgs
    {
        internal GH_SolutionExpiredEventArgs() { }
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; set; }
        event GH_SolutionExpiredEventHandler SolutionExpired;
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void ClearRuntimeMessages();
    }

    public abstract class GH_InstanceDescription : IGH_InstanceDescription
    {
        private Guid instanceGuid = Guid.NewGuid();

        protected GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public virtual Guid InstanceGuid => instanceGuid;
        public virtual string InstanceDescription => $"{Name} ({NickName})\n{Description}";

        internal void SetInstanceGuid(Guid id) => instanceGuid = id;
    }

    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        internal GH_Document document;
        internal GH_DocumentObject parent;

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            CreateAttributes();
        }

        public abstract Guid ComponentGuid { get; }
        protected virtual Bitmap Icon => null;
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        public virtual IEnumerable<string> Keywords => null;

        public IGH_Attributes Attributes
        {
            get { if (m_attributes == null) CreateAttributes(); return m_attributes; }
            set => m_attributes = value;
        }

        public virtual void CreateAttributes() => m_attributes = new Attributes.GH_Attributes<IGH_DocumentObject>(this);

        public GH_Document OnPingDocument() => document ?? parent?.OnPingDocument();

        public virtual void ExpireSolution(bool recompute)
        {
            var top = parent ?? this;
            top.ExpireDownstream(new HashSet<GH_DocumentObject>());
            if (recompute) OnPingDocument()?.NewSolution(false);
        }

        internal virtual void ExpireDownstream(HashSet<GH_DocumentObject> seen) { }

        public virtual void AddedToDocument(GH_Document document) { }
        public virtual void RemovedFromDocument(GH_Document document) { }
        public virtual void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument) { }
        /// <summary>
        /// RecordUndoEvent and OnDisplayExpired are empty here; in Grasshopper the first records an
        /// undo step and the second redraws the canvas.
        /// </summary>
        public virtual void RecordUndoEvent(string undoName) { }
        public virtual void OnDisplayExpired(bool redraw) { }
        public virtual void OnAttributesChanged() { }
        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("InstanceGuid", InstanceGuid.ToString());
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            string id = null, name = Name, nickName = NickName;
            if (reader.TryGetString("InstanceGuid", ref id) && Guid.TryParse(id, out var guid)) SetInstanceGuid(guid);
            reader.TryGetString("Name", ref name);
            reader.TryGetString("NickName", ref nickName);
            Name = name; NickName = nickName;
            return true;
        }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click)
            => Menu_AppendItem(menu, text, click, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text, null, click) { Enabled = enabled, Checked = @checked };
            menu.Items.Add(item);
            return item;
        }

        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
            var separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            return separator;
        }
    }

    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<(GH_RuntimeMessageLevel level, string text)> messages = new List<(GH_RuntimeMessageLevel, string)>();
        internal bool expired = true;

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public bool Locked { get; set; }
        public event GH_SolutionExpiredEventHandler SolutionExpired;

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => messages.Add((level, text));
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => messages.Where(m => m.level == level).Select(m => m.text).ToList();
        public void ClearRuntimeMessages() => messages.Clear();

        internal override void ExpireDownstream(HashSet<GH_DocumentObject> seen)
        {
            if (!seen.Add(this)) return;
            expired = true;
            SolutionExpired?.Invoke(this, new GH_SolutionExpiredEventArgs());
            foreach (var owned in OwnedParams()) owned.SolutionExpired?.Invoke(owned, new GH_SolutionExpiredEventArgs());
            foreach (var next in Downstream()) next.ExpireDownstream(seen);
        }

        internal virtual IEnumerable<GH_ActiveObject> OwnedParams() => Enumerable.Empty<GH_ActiveObject>();
        internal abstract IEnumerable<GH_DocumentObject> Downstream();
        internal abstract IEnumerable<GH_DocumentObject> Upstream();
        internal abstract void Solve();
    }
}
