/*
 * The parsed tree is walked recursively by ToObject, which turns each element into a Hashtable,
 * ArrayList or plain value. Encoding goes the other way through the serializer.
 */
using System.Collections;
using System.Text.Json;

namespace GalsafenUtils
{
    /// <summary>
    /// JSON text to and from plain collections, on System.Text.Json: objects are Hashtable, arrays ArrayList,
    /// whole numbers long, other numbers double, true/false bool, null null. JsonDecode returns null on bad text.
    /// </summary>
    public static class JSON
    {
        public static object JsonDecode(string json)
        {
            try
            {
                // The tree is converted inside the using block, because a JsonElement stops being
                // valid once its JsonDocument is disposed.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string JsonEncode(object json)
        {
            return JsonSerializer.Serialize(json);
        }

        static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // A repeated property name keeps its last value, since the indexer
                        // overwrites the earlier one.
                        table[property.Name] = ToObject(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    // 42 becomes long 42, while 3.5 or 99999999999999999999 (past long's range)
                    // become double.
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // JSON null, and any kind not listed above, becomes null.
                default:
                    return null;
            }
        }
    }
}
