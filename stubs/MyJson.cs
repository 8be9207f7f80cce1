// Stand-in for MyJson, the small JSON helper library the scripts bundle: a tree of nodes, parsed by
// handing on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// Parses text with System.Text.Json and copies the tree into these nodes: numbers become doubles,
/// true and false become the numbers 1 and 0, and null becomes an empty string; arrays and objects
/// throw InvalidCastException when read as an int, double or string.
/// </summary>
public class MyJson
{
    public interface IJsonNode
    {
        int AsInt();
        double AsDouble();
        bool AsBool();
        string AsString();
    }

    public class JsonNode_ValueNumber : IJsonNode
    {
        public double value;
        public int AsInt() => (int)value;
        public double AsDouble() => value;
        public bool AsBool() => value != 0;
        public string AsString() => value.ToString(CultureInfo.InvariantCulture);
        public override string ToString() => AsString();
    }

    public class JsonNode_ValueString : IJsonNode
    {
        public string value;
        public int AsInt() => int.Parse(value, CultureInfo.InvariantCulture);
        public double AsDouble() => double.Parse(value, CultureInfo.InvariantCulture);
        public bool AsBool() => value == "1" || value.ToLowerInvariant() == "true";
        public string AsString() => value;
        public override string ToString() => value;
    }

    public class JsonNode_Array : List<IJsonNode>, IJsonNode
    {
        public int AsInt() => throw new System.InvalidCastException("array");
        public double AsDouble() => throw new System.InvalidCastException("array");
        public bool AsBool() => Count > 0;
        public string AsString() => throw new System.InvalidCastException("array");
    }

    public class JsonNode_Object : Dictionary<string, IJsonNode>, IJsonNode
    {
        public int AsInt() => throw new System.InvalidCastException("object");
        public double AsDouble() => throw new System.InvalidCastException("object");
        public bool AsBool() => Count > 0;
        public string AsString() => throw new System.InvalidCastException("object");
    }

    public static IJsonNode Parse(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
            return Convert(doc.RootElement);
    }

    static IJsonNode Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Array:
                var arr = new JsonNode_Array();
                foreach (JsonElement item in e.EnumerateArray()) arr.Add(Convert(item));
                return arr;
            case JsonValueKind.Object:
                var obj = new JsonNode_Object();
                foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Convert(p.Value);
                return obj;
            case JsonValueKind.Number: return new JsonNode_ValueNumber { value = e.GetDouble() };
            case JsonValueKind.True: return new JsonNode_ValueNumber { value = 1 };
            case JsonValueKind.False: return new JsonNode_ValueNumber { value = 0 };
            case JsonValueKind.Null: return new JsonNode_ValueString { value = "" };
            default: return new JsonNode_ValueString { value = e.GetString() };
        }
    }
}
