// Stand-in for SimpleJson (namespace SimpleJson) with the typed readers the game's copy had: JsonObject is a string-keyed
// dictionary, JsonArray a list; parsing uses System.Text.Json, ToString() writes compact JSON (invariant culture).
// Readers are lenient: numbers may be stored as JSON numbers or numeric strings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        // Like a dictionary indexer: a repeated key replaces the old value.
        public new void Add(string key, object value) { this[key] = value; }

        object Value(string key) { return TryGetValue(key, out var v) ? v : null; }
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public string GetString(string key)
        {
            var v = Value(key);
            switch (v)
            {
                case null: return "";
                case string s: return s;
                case JsonObject _: case JsonArray _: return v.ToString();
                case IFormattable f: return f.ToString(v is float || v is double ? "R" : null, Inv);
                default: return v.ToString();
            }
        }
        double GetDouble(string key)
        {
            var v = Value(key);
            switch (v)
            {
                case null: return 0;
                case bool b: return b ? 1 : 0;
                case string s: return s.Trim().Length == 0 ? 0 : double.Parse(s, NumberStyles.Float, Inv);
                default: return Convert.ToDouble(v, Inv);
            }
        }
        public int GetInt(string key) { var v = Value(key); return v is long l ? (int)l : v is int i ? i : (int)GetDouble(key); }
        public long GetLong(string key)
        {
            var v = Value(key);
            if (v is long l) return l;
            if (v is int i) return i;
            if (v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out long p)) return p;
            return (long)GetDouble(key);
        }
        public float GetFloat(string key) { return (float)GetDouble(key); }
        public bool GetBoolean(string key)
        {
            var v = Value(key);
            switch (v)
            {
                case null: return false;
                case bool b: return b;
                case string s: return bool.TryParse(s.Trim(), out bool r) ? r : (double.TryParse(s, NumberStyles.Float, Inv, out double d) && d != 0);
                default: return Convert.ToDouble(v, Inv) != 0;
            }
        }
        public JsonObject GetJsonObject(string key) { var v = Value(key); return v as JsonObject ?? (v is string s && s.TrimStart().StartsWith("{") ? SimpleJson.DeserializeObject<JsonObject>(s) : null); }
        public JsonArray GetJsonArray(string key) { var v = Value(key); return v as JsonArray ?? (v is string s && s.TrimStart().StartsWith("[") ? SimpleJson.DeserializeObject<JsonArray>(s) : null); }

        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            using var doc = JsonDocument.Parse(json);
            return (T)Convert(doc.RootElement);
        }
        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (var x in e.EnumerateArray()) a.Add(Convert(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        internal static string SerializeObject(object value) { var sb = new StringBuilder(); Write(sb, value); return sb.ToString(); }
        static void Write(StringBuilder sb, object v)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (v)
            {
                case null: sb.Append("null"); break;
                case string s: WriteString(sb, s); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case float f: if (float.IsFinite(f)) sb.Append(f.ToString("R", inv)); else WriteString(sb, f.ToString(inv)); break;
                case double d: if (double.IsFinite(d)) sb.Append(d.ToString("R", inv)); else WriteString(sb, d.ToString(inv)); break;
                case Enum en: sb.Append(System.Convert.ToInt64(en, inv).ToString(inv)); break;
                case int _: case long _: case short _: case byte _: case sbyte _: case ushort _: case uint _: case ulong _: case decimal _:
                    sb.Append(((IFormattable)v).ToString(null, inv)); break;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry kv in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, System.Convert.ToString(kv.Key, inv));
                        sb.Append(':');
                        Write(sb, kv.Value);
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool f1 = true;
                    foreach (var x in list) { if (!f1) sb.Append(','); f1 = false; Write(sb, x); }
                    sb.Append(']');
                    break;
                // Any other type is written as its ToString text in quotes. SimpleJson's default
                // serializer strategy instead writes such an object as a JSON object of its public
                // fields and properties.
                default: WriteString(sb, v.ToString()); break; // e.g. the game's BigInteger: its decimal text
            }
        }
        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
