// Stand-in for the SmartFox client's data objects (Sfs2X.Entities.Data): ordered key/value maps
// and arrays, written to and read from JSON. The getters take what the JSON gave (an int for a
// long, a number for a string) and give the type's default for a missing key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// This interface carries only the key checks, puts and gets listed here; the SmartFox client's
    /// ISFSObject also has members such as PutDouble, GetDouble, PutFloat, GetFloat and Size, which
    /// callers cannot use against this stub.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string[] GetKeys();
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutUtfString(string key, string val);
        void PutBool(string key, bool val);
        void PutIntArray(string key, int[] val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);
        int GetInt(string key);
        long GetLong(string key);
        string GetUtfString(string key);
        bool GetBool(string key);
        int[] GetIntArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        string ToJson();
    }

    /// <summary>
    /// Only size, adding and reading nested objects, and JSON output are here; the SmartFox
    /// client's ISFSArray also adds and reads plain values such as ints and strings by index, which
    /// this stub leaves out.
    /// </summary>
    public interface ISFSArray
    {
        int Size();
        void AddSFSObject(ISFSObject val);
        ISFSObject GetSFSObject(int index);
        string ToJson();
    }

    static class Values
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static int Int(object v) { return v == null ? 0 : v is bool b ? (b ? 1 : 0) : v is string s ? (int)Double(s) : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
        public static long Long(object v) { return v == null ? 0 : v is bool b ? (b ? 1 : 0) : v is string s ? (long)Double(s) : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
        public static bool Bool(object v) { return v is bool b ? b : v is string s ? s == "true" || s == "1" : v != null && Long(v) != 0; }
        static double Double(string s) { return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; }

        public static string Text(object v)
        {
            if (v == null || v is string) return (string)v;
            if (v is bool b) return b ? "true" : "false";
            if (v is ISFSObject o) return o.ToJson();
            if (v is ISFSArray a) return a.ToJson();
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static int[] IntArray(object v)
        {
            if (v is int[] ints) return ints;
            if (v is SFSArray a) return a.items.Select(Int).ToArray();
            return null;
        }

        public static JsonNode ToNode(object v)
        {
            switch (v)
            {
                case null: return null;
                case SFSObject o: var obj = new JsonObject(); foreach (var e in o.entries) obj[e.Key] = ToNode(e.Value); return obj;
                case SFSArray a: return new JsonArray(a.items.Select(ToNode).ToArray());
                case int[] ints: return new JsonArray(ints.Select(i => (JsonNode)JsonValue.Create(i)).ToArray());
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case int i: return JsonValue.Create(i);
                case long l: return JsonValue.Create(l);
                case double d: return JsonValue.Create(d);
                default: return JsonValue.Create(Text(v));
            }
        }

        public static string Json(object v) { return ToNode(v)?.ToJsonString(options) ?? "null"; }

        /// <summary>Whole numbers become int (long when they don't fit), arrays of whole numbers int[], objects SFSObject, other arrays SFSArray.</summary>
        public static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new SFSObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o.entries.Add(new KeyValuePair<string, object>(p.Name, FromElement(p.Value)));
                    return o;
                case JsonValueKind.Array:
                    List<object> items = e.EnumerateArray().Select(FromElement).ToList();
                    if (items.Count > 0 && items.All(x => x is int)) return items.Cast<int>().ToArray();
                    var a = new SFSArray();
                    a.items.AddRange(items);
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out int i)) return i;
                    if (e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public class SFSObject : ISFSObject
    {
        internal readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public static ISFSObject NewFromJsonData(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Values.FromElement(doc.RootElement) as ISFSObject ?? new SFSObject();
        }

        object Get(string key) { return entries.FirstOrDefault(e => e.Key == key).Value; }

        void Put(string key, object val)
        {
            int i = entries.FindIndex(e => e.Key == key);
            if (i >= 0) entries[i] = new KeyValuePair<string, object>(key, val);
            else entries.Add(new KeyValuePair<string, object>(key, val));
        }

        public bool ContainsKey(string key) { return entries.Any(e => e.Key == key); }
        public string[] GetKeys() { return entries.Select(e => e.Key).ToArray(); }
        public void PutInt(string key, int val) { Put(key, val); }
        public void PutLong(string key, long val) { Put(key, val); }
        public void PutUtfString(string key, string val) { Put(key, val); }
        public void PutBool(string key, bool val) { Put(key, val); }
        public void PutIntArray(string key, int[] val) { Put(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, val); }
        public int GetInt(string key) { return Values.Int(Get(key)); }
        public long GetLong(string key) { return Values.Long(Get(key)); }
        public string GetUtfString(string key) { return Values.Text(Get(key)); }
        public bool GetBool(string key) { return Values.Bool(Get(key)); }
        public int[] GetIntArray(string key) { return Values.IntArray(Get(key)); }
        public ISFSObject GetSFSObject(string key) { return Get(key) as ISFSObject; }
        public ISFSArray GetSFSArray(string key) { return Get(key) as ISFSArray; }
        public string ToJson() { return Values.Json(this); }
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> items = new List<object>();

        public int Size() { return items.Count; }
        public void AddSFSObject(ISFSObject val) { items.Add(val); }
        public ISFSObject GetSFSObject(int index) { return items[index] as ISFSObject; }
        public string ToJson() { return Values.Json(this); }
    }
}
