// Stand-in for MiniJSON: Deserialize to Dictionary<string,object>/List<object>/long/double/bool/string/null and Serialize back, handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Like MiniJSON, text that is not JSON gives null rather than an exception.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    long l;
                    // Unlike MiniJSON, whose integers without a '.' parse as long or else 0, an
                    // exponent or an integer beyond long gives a double here.
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
                    Write(w, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }
            string s = value as string;
            if (s != null) { w.WriteStringValue(s); return; }
            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            if (value is char) { w.WriteStringValue(value.ToString()); return; }
            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry e in dict) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
                w.WriteEndObject();
                return;
            }
            // Any IEnumerable becomes an array here; MiniJSON arrays only IList values and writes
            // other objects as their ToString string.
            IEnumerable list = value as IEnumerable;
            if (list != null)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
                return;
            }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(value)); return;
                case TypeCode.UInt64: w.WriteNumberValue((ulong)value); return;
                case TypeCode.Decimal: w.WriteNumberValue((decimal)value); return;
                case TypeCode.Single: case TypeCode.Double:
                    double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    // NaN and infinities become null here; MiniJSON writes their round-trip text.
                    if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNullValue();
                    else if (value is float) w.WriteNumberValue((float)value);
                    else w.WriteNumberValue(d);
                    return;
            }
            // Enums are written as numbers here; MiniJSON writes their names as strings.
            if (value.GetType().IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            w.WriteStringValue(value.ToString());
        }
    }
}
