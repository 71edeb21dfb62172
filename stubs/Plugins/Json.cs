// Stand-ins for the SimpleJSON and MiniJSON plug-ins; both hand the parsing to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    /// <summary>A node of a parsed document. A missing key or index gives an empty node: Value "", AsInt 0, Count 0.</summary>
    public class JSONNode
    {
        static readonly JsonSerializerOptions text = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly JsonNode node;

        JSONNode(JsonNode node) { this.node = node; }

        public static JSONNode Parse(string aJSON)
        {
            try { return new JSONNode(JsonNode.Parse(aJSON ?? "")); }
            catch (JsonException) { return new JSONNode(null); }
        }

        public JSONNode this[string aKey]
        {
            get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null); }
        }

        public JSONNode this[int aIndex]
        {
            get { return new JSONNode(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); }
        }

        public int Count { get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; } }

        /// <summary>A string as it is, a number or bool as its JSON text, anything else "".</summary>
        public string Value
        {
            get
            {
                if (!(node is JsonValue v)) return "";
                if (v.GetValueKind() == JsonValueKind.String) return v.GetValue<string>();
                return v.ToJsonString();
            }
        }

        public int AsInt { get { return (int)AsDouble; } }

        double AsDouble { get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; } }

        /// <summary>The node as JSON text.</summary>
        public override string ToString() { return node == null ? "" : node.ToJsonString(text); }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }
}

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Objects as dictionaries in document order, arrays as lists, whole numbers as long, other numbers as double.</summary>
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new OrderedDictionary();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
