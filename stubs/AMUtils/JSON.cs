// Stand-in for the SDK's small JSON reader: JSON.Parse(text) gives a node that is read by key.
// The parsing itself is done by System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace AMUtils
{
    public static class JSON
    {
        /// <summary>Parses the text; empty text gives a missing node.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return JSONNode.Missing;
            using (var document = JsonDocument.Parse(text))
                return new JSONNode(document.RootElement.Clone());
        }
    }

    /// <summary>
    /// One value of a parsed JSON text. A key that is not there gives a missing node, which reads
    /// as null, false and 0, and whose keys are missing too.
    /// </summary>
    public class JSONNode
    {
        internal static readonly JSONNode Missing = new JSONNode();

        readonly bool present;
        readonly JsonElement element;

        JSONNode()
        {
        }

        internal JSONNode(JsonElement element)
        {
            this.element = element;
            present = true;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                if (present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
                    return new JSONNode(child);
                return Missing;
            }
        }

        public bool AsBool
        {
            get
            {
                if (!present)
                    return false;
                if (element.ValueKind == JsonValueKind.True)
                    return true;
                bool value;
                return element.ValueKind == JsonValueKind.String && bool.TryParse(element.GetString(), out value) && value;
            }
        }

        public int AsInt
        {
            get
            {
                if (!present)
                    return 0;
                double number;
                if (element.ValueKind == JsonValueKind.Number)
                    return (int)element.GetDouble();
                if (element.ValueKind == JsonValueKind.String
                    && double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return (int)number;
                return 0;
            }
        }

        /// <summary>A string's text, a number's or bool's JSON text, an object's or array's JSON; null when missing.</summary>
        public static implicit operator string(JSONNode node)
        {
            if (node == null || !node.present || node.element.ValueKind == JsonValueKind.Null)
                return null;
            if (node.element.ValueKind == JsonValueKind.String)
                return node.element.GetString();
            return node.element.GetRawText();
        }
    }
}
