// Replacement of the SimpleJSON parser (namespace SimpleJSON); no such package is served. Own code
// written from the game's calls; the parsing itself is handed to System.Text.Json. A missing key or
// index reads as 0, "" and an empty array. The enums JSONNodeType and JSONTextMode stay in src/.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var document = JsonDocument.Parse(aJSON))
            {
                return JSONNode.From(document.RootElement);
            }
        }
    }

    public class JSONNode : IEnumerable<JSONNode>
    {
        private readonly string value;
        private readonly bool missing;

        internal JSONNode(string value, bool missing = false)
        {
            this.value = value;
            this.missing = missing;
        }

        internal static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var property in element.EnumerateObject()) obj.children[property.Name] = From(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in element.EnumerateArray()) array.items.Add(From(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONNode(element.GetString());
                case JsonValueKind.Number:
                    return new JSONNode(element.GetRawText());
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONNode(element.GetRawText());
                default:
                    return new JSONNode("");
            }
        }

        internal static JSONNode Missing => new JSONNode("", true);

        /// <summary>
        /// Indexing a node that is neither object nor array gives an empty missing node in this
        /// stub, unlike SimpleJSON, whose base indexers return null; these indexers are also
        /// read-only, while SimpleJSON's can be assigned.
        /// </summary>
        public virtual JSONNode this[string aKey] => Missing;
        public virtual JSONNode this[int aIndex] => Missing;
        public virtual int Count => 0;
        public virtual string Value => value;

        public JSONArray AsArray => this as JSONArray ?? (missing ? new JSONArray() : null);

        public int AsInt => (int)AsFloat;

        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;

        public static implicit operator string(JSONNode node) => node?.Value;

        public static explicit operator int(JSONNode node) => node.AsInt;

        public virtual IEnumerator<JSONNode> GetEnumerator() => Enumerable.Empty<JSONNode>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        public JSONArray() : base("") { }

        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < items.Count ? items[aIndex] : Missing;
        public override int Count => items.Count;
        public override IEnumerator<JSONNode> GetEnumerator() => items.GetEnumerator();
    }

    public class JSONObject : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> children = new Dictionary<string, JSONNode>();

        public JSONObject() : base("") { }

        public override JSONNode this[string aKey] => children.TryGetValue(aKey, out var node) ? node : Missing;
        public override int Count => children.Count;
        public override IEnumerator<JSONNode> GetEnumerator() => children.Values.GetEnumerator();
    }
}
