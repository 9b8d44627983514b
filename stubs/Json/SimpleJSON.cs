// Stand-in for SimpleJSON's JSONNode, not the real library: written from its callers
// (Parse, this[string], Value), handing on to System.Text.Json.
// SimpleJSON.JSON (the short entry point) is the project's own, in src/SimpleJSON/JSON.cs.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;

        JSONNode(JsonElement element, bool exists)
        {
            this.element = element;
            this.exists = exists;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return new JSONNode(doc.RootElement.Clone(), true);
        }

        /// <summary>A missing key (or a non-object) gives a node whose Value is "".</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
                    return new JSONNode(child, true);
                return new JSONNode(default(JsonElement), false);
            }
        }

        /// <summary>A string's text; a number's, bool's or null's raw JSON text; "" otherwise.</summary>
        public string Value
        {
            get
            {
                if (!exists) return "";
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                    case JsonValueKind.Null: return element.GetRawText();
                    default: return "";
                }
            }
        }
    }
}
