// Stand-in for the MiniJSON plug-in: jsonEncode and jsonDecode over Hashtable, ArrayList, string,
// number, bool and null, handing the parsing and writing on to System.Text.Json. Undecodable or
// empty text gives null.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return Decode(document.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Decode(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object json)
    {
        using (var stream = new MemoryStream())
        {
            using (var writer = new Utf8JsonWriter(stream))
                Encode(writer, json);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    static void Encode(Utf8JsonWriter w, object value)
    {
        if (value is string s) w.WriteStringValue(s);
        else if (value is bool b) w.WriteBooleanValue(b);
        else if (value is IDictionary table)
        {
            w.WriteStartObject();
            foreach (DictionaryEntry entry in table)
            {
                w.WritePropertyName(entry.Key.ToString());
                Encode(w, entry.Value);
            }
            w.WriteEndObject();
        }
        else if (value is IEnumerable list)
        {
            w.WriteStartArray();
            foreach (object item in list)
                Encode(w, item);
            w.WriteEndArray();
        }
        else if (value is float f) w.WriteNumberValue(f);
        else if (value is double || value is int || value is long) w.WriteNumberValue(System.Convert.ToDouble(value));
        else w.WriteNullValue();
    }
}
