/*
 * Stand-in for the SimpleJSON script the data loaders use (JSON.Parse, JSONNode, JSONClass),
 * written on System.Text.Json. A missing key reads as an empty node: 0 as a number, null as text.
 */
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Wrap(JsonDocument.Parse(aJSON).RootElement); }
    }

    public class JSONNode
    {
        internal JsonElement element;

        internal static JSONNode Wrap(JsonElement e)
        {
            // Only objects get a subclass here: arrays, strings and numbers all stay plain,
            // read-only JSONNodes. The real SimpleJSON has its own node types for arrays and
            // values and lets values be set.
            var node = e.ValueKind == JsonValueKind.Object ? new JSONClass() : new JSONNode();
            node.element = e;
            return node;
        }

        public int Count
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
                if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Count();
                return 0;
            }
        }

        public JSONNode this[int aIndex] { get { return Wrap(element[aIndex]); } }
        public JSONNode this[string aKey]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var v) ? Wrap(v) : new JSONNode(); }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Undefined: case JsonValueKind.Null: return null;
                    default: return element.GetRawText();
                }
            }
        }

        public int AsInt { get { return (int)AsFloat; } }
        public float AsFloat
        {
            get { float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f); return f; }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }

    public class JSONClass : JSONNode { }
}
