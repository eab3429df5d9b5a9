// Stand-in for Grasshopper's component kernel (Grasshopper.Kernel: GH_Component, its param managers, GH_ComponentParamServer, IGH_DataAccess), written from TeldaVel's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_Component : IGH_ActiveObject
    {
        GH_ComponentParamServer Params { get; }
    }

    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int paramIndex, object data);
        bool SetData(string paramName, object data);
        bool SetDataList(int paramIndex, IEnumerable data);
        bool SetDataList(string paramName, IEnumerable data);
    }

    public class GH_ParamServerEventArgs : EventArgs
    {
        internal GH_ParamServerEventArgs(int index, GH_ParameterSide side, IGH_Param parameter)
        {
            ParameterIndex = index; ParameterSide = side; Parameter = parameter;
        }

        public int ParameterIndex { get; }
        public GH_ParameterSide ParameterSide { get; }
        public IGH_Param Parameter { get; }
    }

    public class GH_ComponentParamServer
    {
        private readonly GH_Component owner;

        internal GH_ComponentParamServer(GH_Component owner) { this.owner = owner; }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
        public event EventHandler<GH_ParamServerEventArgs> ParameterSourcesChanged;

        public bool RegisterInputParam(IGH_Param param) => RegisterInputParam(param, Input.Count);
        public bool RegisterOutputParam(IGH_Param param) => RegisterOutputParam(param, Output.Count);
        public bool RegisterInputParam(IGH_Param param, int index) => Register(Input, param, index);
        public bool RegisterOutputParam(IGH_Param param, int index) => Register(Output, param, index);

        private bool Register(List<IGH_Param> list, IGH_Param param, int index)
        {
            if (param == null || list.Contains(param)) return false;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), param);
            ((IGH_ParamCore)param).Parent = owner;
            owner.ExpireDownstream(new HashSet<GH_DocumentObject>());
            return true;
        }

        public bool UnregisterInputParameter(IGH_Param param)
        {
            if (!Input.Remove(param)) return false;
            param.RemoveAllSources();
            ((IGH_ParamCore)param).Parent = null;
            owner.ExpireDownstream(new HashSet<GH_DocumentObject>());
            return true;
        }

        public bool UnregisterOutputParameter(IGH_Param param)
        {
            if (!Output.Remove(param)) return false;
            owner.ExpireDownstream(new HashSet<GH_DocumentObject>());
            foreach (var recipient in param.Recipients.ToList()) ((IGH_ParamCore)recipient).RemoveSource(param);
            ((IGH_ParamCore)param).Parent = null;
            return true;
        }

        public void Clear()
        {
            foreach (var p in Input.ToList()) UnregisterInputParameter(p);
            foreach (var p in Output.ToList()) UnregisterOutputParameter(p);
        }

        public void OnParametersChanged() => owner.OnAttributesChanged();

        internal void OnSourcesChanged(IGH_Param param)
        {
            int index = Input.IndexOf(param);
            if (index >= 0) ParameterSourcesChanged?.Invoke(this, new GH_ParamServerEventArgs(index, GH_ParameterSide.Input, param));
        }
    }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        /// <summary>
        /// Message is only stored here; Grasshopper also draws it under the component on the
        /// canvas.
        /// </summary>
        public string Message { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);
        public override void CreateAttributes() => m_attributes = new Attributes.GH_ComponentAttributes(this);

        internal override IEnumerable<GH_ActiveObject> OwnedParams() => Params.Input.Concat(Params.Output).OfType<GH_ActiveObject>();
        internal override IEnumerable<GH_DocumentObject> Upstream() => Params.Input.SelectMany(p => ((GH_ActiveObject)p).Upstream());
        internal override IEnumerable<GH_DocumentObject> Downstream() => Params.Output.SelectMany(p => ((GH_ActiveObject)p).Downstream());

        internal override void Solve()
        {
            ClearRuntimeMessages();
            foreach (var p in Params.Output) { ((IGH_ParamCore)p).ClearData(); p.ClearRuntimeMessages(); }
            foreach (var p in Params.Input) ((IGH_ParamCore)p).CollectData();
            if (Locked) return;

            // Each input is flattened across all its branches, and list access hands the whole
            // flat list to every iteration. For example, a list input with {0} holding a,b and {1}
            // holding c, and no item inputs, runs once with a,b,c here, while Grasshopper solves
            // once per branch, first with a,b and then with c.
            var inputs = Params.Input.Select(p => p.VolatileData.AllData(false).Cast<object>().ToList()).ToList();
            bool complete = true;
            for (int i = 0; i < inputs.Count; i++)
            {
                if (inputs[i].Count > 0 || Params.Input[i].Optional) continue;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {Params.Input[i].NickName} failed to collect data");
                complete = false;
            }

            int iterations = Enumerable.Range(0, inputs.Count).Where(i => Params.Input[i].Access == GH_ParamAccess.item)
                .Select(i => inputs[i].Count).DefaultIfEmpty(1).Max();
            var access = new GH_DataAccess(this, inputs);
            try
            {
                BeforeSolveInstance();
                for (int i = 0; complete && i < Math.Max(1, iterations); i++)
                {
                    access.Iteration = i;
                    try { SolveInstance(access); }
                    catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + (e.InnerException ?? e).Message); }
                }
                AfterSolveInstance();
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + (e.InnerException ?? e).Message); }
        }

        public class GH_InputParamManager
        {
            private readonly GH_Component owner;
            internal GH_InputParamManager(GH_Component owner) { this.owner = owner; }

            public IGH_Param this[int index] => owner.Params.Input[index];

            public int AddParameter(IGH_Param item)
            {
                owner.Params.RegisterInputParam(item);
                return owner.Params.Input.Count - 1;
            }

            public int AddParameter(IGH_Param item, string name, string nickname, string description, GH_ParamAccess access)
            {
                item.Name = name; item.NickName = nickname; item.Description = description; item.Access = access;
                return AddParameter(item);
            }

            private int Add<G>(GH_PersistentParam<G> param, string name, string nickname, string description, GH_ParamAccess access, object defaultValue = null) where G : class, IGH_Goo
            {
                if (defaultValue != null) param.SetPersistentData(defaultValue);
                return AddParameter(param, name, nickname, description, access);
            }

            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string defaultValue) => Add(new Param_String(), name, nickname, description, access, defaultValue);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double defaultValue) => Add(new Param_Number(), name, nickname, description, access, defaultValue);
            /// <summary>
            /// This gives a plain number parameter with no angle handling, unlike Grasshopper,
            /// whose angle parameter is a number parameter marked as an angle.
            /// </summary>
            public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access, double defaultValue) => Add(new Param_Number(), name, nickname, description, access, defaultValue);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int defaultValue) => Add(new Param_Integer(), name, nickname, description, access, defaultValue);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Boolean(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool defaultValue) => Add(new Param_Boolean(), name, nickname, description, access, defaultValue);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d defaultValue) => Add(new Param_Point(), name, nickname, description, access, defaultValue);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d defaultValue) => Add(new Param_Vector(), name, nickname, description, access, defaultValue);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Plane(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane defaultValue) => Add(new Param_Plane(), name, nickname, description, access, defaultValue);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Line(), name, nickname, description, access);
            public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Arc(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Colour(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
        }

        public class GH_OutputParamManager
        {
            private readonly GH_Component owner;
            internal GH_OutputParamManager(GH_Component owner) { this.owner = owner; }

            public int AddParameter(IGH_Param item)
            {
                owner.Params.RegisterOutputParam(item);
                return owner.Params.Output.Count - 1;
            }

            public int AddParameter(IGH_Param item, string name, string nickname, string description, GH_ParamAccess access)
            {
                item.Name = name; item.NickName = nickname; item.Description = description; item.Access = access;
                return AddParameter(item);
            }

            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_String(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Number(), name, nickname, description, access);
            public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Surface(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Mesh(), name, nickname, description, access);
        }
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component component;
        private readonly List<List<object>> inputs;

        internal GH_DataAccess(GH_Component component, List<List<object>> inputs)
        {
            this.component = component;
            this.inputs = inputs;
        }

        public int Iteration { get; internal set; }

        private List<object> ItemsOf(int index) =>
            component.Params.Input[index].Access == GH_ParamAccess.item && inputs[index].Count > 0
                ? new List<object> { inputs[index][Math.Min(Iteration, inputs[index].Count - 1)] }
                : inputs[index];

        private bool Cast<T>(object item, out T value)
        {
            if (GH_Cast.Convert(item, out value)) return true;
            component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {GH_Cast.NameOf(item)} » {GH_Cast.NameOf(typeof(T))}");
            return false;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            var items = ItemsOf(index);
            if (items.Count == 0 || items[0] == null || !Cast(items[0], out T value)) return false;
            destination = value;
            return true;
        }

        public bool GetDataList<T>(int index, List<T> list)
        {
            var items = ItemsOf(index);
            if (items.Count == 0) return false;
            foreach (var item in items)
            {
                if (item == null) list.Add(default);
                else if (Cast(item, out T value)) list.Add(value);
                else return false;
            }
            return true;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            var data = component.Params.Input[index].VolatileData;
            foreach (var path in data.Paths)
                foreach (var item in data.get_Branch(path))
                {
                    if (item == null) tree.Append(default, path);
                    else if (Cast(item, out T value)) tree.Append(value, path);
                    else return false;
                }
            return true;
        }

        private IGH_Param Output(string name) =>
            component.Params.Output.FirstOrDefault(p => p.Name == name) ?? component.Params.Output.FirstOrDefault(p => p.NickName == name);

        public bool SetData(int paramIndex, object data) => SetData(component.Params.Output[paramIndex], data);
        public bool SetData(string paramName, object data) => SetData(Output(paramName), data);
        public bool SetDataList(int paramIndex, IEnumerable data) => SetDataList(component.Params.Output[paramIndex], data);
        public bool SetDataList(string paramName, IEnumerable data) => SetDataList(Output(paramName), data);

        /// <summary>
        /// Items set in every iteration are appended to branch {0}, and SetDataList puts iteration
        /// i's list on path {i}. Grasshopper instead derives the output paths from the input
        /// branches being solved.
        /// </summary>
        private bool SetData(IGH_Param param, object data) => param != null && Append(param, data, new GH_Path(0));

        private bool SetDataList(IGH_Param param, IEnumerable data)
        {
            if (param == null) return false;
            bool ok = true;
            if (data != null)
                foreach (var item in data) ok &= Append(param, item, new GH_Path(Iteration));
            return ok;
        }

        private bool Append(IGH_Param param, object data, GH_Path path)
        {
            if (((IGH_ParamCore)param).AppendData(data, path, out var error)) return true;
            component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
            return false;
        }
    }
}
