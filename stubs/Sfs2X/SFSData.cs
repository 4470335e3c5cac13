// Replacement for the SmartFox client's data types: SFSObject and SFSArray really store typed values
// (int, bool, text, nested object, array) and convert to and from the stand-in wire form (JSON).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Only int, bool, text and nested object or array values exist here; the SmartFox client's
    /// ISFSObject also holds long, double, float, byte, short and typed-array values and has Size,
    /// IsNull and RemoveElement.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool GetBool(string key);
        int GetInt(string key);
        string[] GetKeys();
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        string GetText(string key);
        string GetUtfString(string key);
        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutText(string key, string val);
        void PutUtfString(string key, string val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);
    }

    /// <summary>
    /// Beyond ICollection this exposes only object items; the SmartFox client's ISFSArray also adds
    /// and reads ints, strings, bools and nested arrays and reports its Size.
    /// </summary>
    public interface ISFSArray : ICollection
    {
        void AddSFSObject(ISFSObject val);
        ISFSObject GetSFSObject(int index);
    }

    public class SFSObject : ISFSObject
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        List<string> keys = new List<string>();

        void Put(string key, object val)
        {
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = val;
        }

        internal object Get(string key)
        {
            object val;
            values.TryGetValue(key, out val);
            return val;
        }

        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public bool GetBool(string key) { object v = Get(key); return v is bool ? (bool)v : false; }
        public int GetInt(string key) { object v = Get(key); return v is int ? (int)v : 0; }
        public string[] GetKeys() { return keys.ToArray(); }
        public ISFSArray GetSFSArray(string key) { return Get(key) as ISFSArray; }
        public ISFSObject GetSFSObject(string key) { return Get(key) as ISFSObject; }
        public string GetText(string key) { object v = Get(key); return v == null ? null : v.ToString(); }
        public string GetUtfString(string key) { return GetText(key); }
        public void PutBool(string key, bool val) { Put(key, val); }
        public void PutInt(string key, int val) { Put(key, val); }
        public void PutText(string key, string val) { Put(key, val); }
        public void PutUtfString(string key, string val) { Put(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, val); }

        // Wire form: every value is tagged so the type survives, e.g. {"balance":{"i":100},"tc":{"s":"123"}}
        public static JsonNode ToJson(object val)
        {
            if (val is ISFSObject)
            {
                ISFSObject obj = (ISFSObject)val;
                JsonObject o = new JsonObject();
                foreach (string key in obj.GetKeys())
                {
                    o[key] = ToJson(((SFSObject)obj).Get(key));
                }
                return new JsonObject { ["o"] = o };
            }
            if (val is ISFSArray)
            {
                JsonArray a = new JsonArray();
                foreach (object item in (ISFSArray)val)
                {
                    a.Add(ToJson(item));
                }
                return new JsonObject { ["a"] = a };
            }
            if (val is int)
            {
                return new JsonObject { ["i"] = (int)val };
            }
            if (val is bool)
            {
                return new JsonObject { ["b"] = (bool)val };
            }
            return new JsonObject { ["s"] = val == null ? null : val.ToString() };
        }

        public static object FromJson(JsonNode node)
        {
            JsonObject o = (JsonObject)node;
            if (o.ContainsKey("o"))
            {
                SFSObject obj = new SFSObject();
                foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)o["o"])
                {
                    obj.Put(kv.Key, FromJson(kv.Value));
                }
                return obj;
            }
            if (o.ContainsKey("a"))
            {
                SFSArray arr = new SFSArray();
                foreach (JsonNode item in (JsonArray)o["a"])
                {
                    arr.Add(FromJson(item));
                }
                return arr;
            }
            if (o.ContainsKey("i"))
            {
                return (int)o["i"];
            }
            if (o.ContainsKey("b"))
            {
                return (bool)o["b"];
            }
            return o["s"] == null ? null : (string)o["s"];
        }

        public string ToWire()
        {
            return ToJson(this).ToJsonString();
        }

        public static SFSObject FromWire(string json)
        {
            return (SFSObject)FromJson(JsonNode.Parse(json));
        }
    }

    public class SFSArray : ISFSArray
    {
        List<object> items = new List<object>();

        internal void Add(object val) { items.Add(val); }

        public void AddSFSObject(ISFSObject val) { items.Add(val); }
        public ISFSObject GetSFSObject(int index) { return items[index] as ISFSObject; }

        public int Count { get { return items.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return items; } }
        public void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
