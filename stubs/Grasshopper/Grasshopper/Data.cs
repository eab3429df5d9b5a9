// Stand-in for Grasshopper's data trees (Grasshopper.Kernel.Data: GH_Path, IGH_Structure, GH_Structure<T>), written from TeldaVel's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IEquatable<GH_Path>
    {
        public GH_Path(params int[] indices) { Indices = indices.Length == 0 ? new[] { 0 } : (int[])indices.Clone(); }

        public int[] Indices { get; }

        public bool Equals(GH_Path other) => other != null && Indices.SequenceEqual(other.Indices);
        public override bool Equals(object obj) => Equals(obj as GH_Path);
        public override int GetHashCode() => Indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        IList get_Branch(GH_Path path);
        IEnumerable AllData(bool skipNulls);
    }

    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        /// <summary>
        /// Paths stay in insertion order here, so appending to {1} and then {0} lists {1} first.
        /// Grasshopper's structure keeps its branches sorted by path.
        /// </summary>
        private readonly List<GH_Path> paths = new List<GH_Path>();
        private readonly List<List<T>> branches = new List<List<T>>();

        public int DataCount => branches.Sum(b => b.Count);
        public IList<GH_Path> Paths => paths.AsReadOnly();

        public List<T> get_Branch(GH_Path path)
        {
            int index = paths.IndexOf(path);
            return index < 0 ? null : branches[index];
        }

        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);

        private List<T> EnsureBranch(GH_Path path)
        {
            var branch = get_Branch(path);
            if (branch != null) return branch;
            paths.Add(path);
            branches.Add(branch = new List<T>());
            return branch;
        }

        public void Append(T data) => Append(data, new GH_Path(0));
        public void Append(T data, GH_Path path) => EnsureBranch(path).Add(data);
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsureBranch(path).AddRange(data);

        public void Clear()
        {
            paths.Clear();
            branches.Clear();
        }

        public List<T> FlattenData() => branches.SelectMany(b => b).ToList();

        public IEnumerable AllData(bool skipNulls) => FlattenData().Where(x => !skipNulls || x != null);

        public IEnumerator<T> GetEnumerator() => FlattenData().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
