// Stand-in for GH_IO's serialization interfaces (GH_IO, GH_IO.Serialization), written from TeldaVel's callers: one in-memory chunk.
using System.Collections.Generic;

namespace GH_IO
{
    /// <summary>
    /// Empty here, unlike GH_IO, where it declares Write(GH_IWriter) and Read(GH_IReader), both
    /// returning bool.
    /// </summary>
    public interface GH_ISerializable { }
}

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        void SetString(string itemName, string itemValue);
        void SetBoolean(string itemName, bool itemValue);
        void SetDouble(string itemName, double itemValue);
    }

    public interface GH_IReader
    {
        bool TryGetString(string itemName, ref string value);
        bool TryGetBoolean(string itemName, ref bool value);
        bool TryGetDouble(string itemName, ref double value);
    }

    public class GH_Chunk : GH_IWriter, GH_IReader
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public GH_Chunk(string name) { Name = name; }

        public string Name { get; }

        public void SetString(string itemName, string itemValue) => items[itemName] = itemValue;
        public void SetBoolean(string itemName, bool itemValue) => items[itemName] = itemValue;
        public void SetDouble(string itemName, double itemValue) => items[itemName] = itemValue;

        public bool TryGetString(string itemName, ref string value) => TryGet(itemName, ref value);
        public bool TryGetBoolean(string itemName, ref bool value) => TryGet(itemName, ref value);
        public bool TryGetDouble(string itemName, ref double value) => TryGet(itemName, ref value);

        private bool TryGet<T>(string itemName, ref T value)
        {
            if (!items.TryGetValue(itemName, out var item) || !(item is T t) && item != null) return false;
            value = (T)item;
            return true;
        }
    }
}
