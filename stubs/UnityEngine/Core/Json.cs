// Stand-in for UnityEngine.JsonUtility and PlayerPrefs (Unity's field rules, written with System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Serializer.New(type);
            using (var doc = Parse(json)) Read(doc.RootElement, obj, null);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (var doc = Parse(json)) Read(doc.RootElement, objectToOverwrite, null);
        }

        // Unity reports malformed JSON as an ArgumentException.
        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in Serializer.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", Object.IsNull((Object)v) ? 0 : ((Object)v).m_id); w.WriteEndObject(); return; }
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            var et = Serializer.ElementType(t);
            if (et != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, et);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Serializer.New(t));
        }

        // Reads the JSON object's members into obj's serialized fields; resolve turns a member into an object reference (null: references are left as they are).
        internal static void Read(JsonElement el, object obj, Func<JsonElement, Type, Action<object>, object> resolve)
        {
            if (el.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Serializer.Fields(obj.GetType()))
            {
                if (!el.TryGetProperty(f.Name, out var p)) continue;
                var target = obj;
                var field = f;
                if (ReadValue(p, f.FieldType, f.GetValue(obj), resolve, v => field.SetValue(target, v), out var value)) f.SetValue(obj, value);
            }
        }

        static bool ReadValue(JsonElement p, Type t, object current, Func<JsonElement, Type, Action<object>, object> resolve, Action<object> later, out object value)
        {
            value = null;
            try
            {
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (resolve == null) return false;
                    value = resolve(p, t, later);
                    return value != null;
                }
                if (t == typeof(string)) { value = p.ValueKind == JsonValueKind.String ? p.GetString() : p.ValueKind == JsonValueKind.Null ? "" : p.GetRawText(); return true; }
                if (t.IsEnum) { value = p.ValueKind == JsonValueKind.String ? Enum.Parse(t, p.GetString(), true) : Enum.ToObject(t, p.GetInt64()); return true; }
                if (t == typeof(bool)) { value = p.ValueKind == JsonValueKind.True || p.ValueKind == JsonValueKind.Number && p.GetDouble() != 0; return true; }
                if (t.IsPrimitive)
                {
                    double d = p.ValueKind == JsonValueKind.String ? double.Parse(p.GetString(), CultureInfo.InvariantCulture) : p.GetDouble();
                    value = t == typeof(float) || t == typeof(double) ? Convert.ChangeType(d, t, CultureInfo.InvariantCulture) : Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                    return true;
                }
                var et = Serializer.ElementType(t);
                if (et != null)
                {
                    if (p.ValueKind != JsonValueKind.Array) return false;
                    var items = new List<object>();
                    var arr = t.IsArray ? Array.CreateInstance(et, p.GetArrayLength()) : null;
                    var list = arr == null ? (IList)Activator.CreateInstance(t) : null;
                    int i = 0;
                    foreach (var e in p.EnumerateArray())
                    {
                        int index = i++;
                        object cur = et.IsValueType ? Activator.CreateInstance(et) : null;
                        if (list != null) list.Add(cur);
                        Action<object> setLater = v => { if (arr != null) arr.SetValue(v, index); else list[index] = v; };
                        if (!typeof(Object).IsAssignableFrom(et) && !et.IsPrimitive && !et.IsEnum && et != typeof(string)) { cur = Serializer.New(et); Serializer.Fill(cur, 1); }
                        if (ReadValue(e, et, cur, resolve, setLater, out var item)) setLater(item);
                        else if (cur != null) setLater(cur);
                    }
                    value = (object)arr ?? list;
                    return true;
                }
                if (p.ValueKind != JsonValueKind.Object) return false;
                value = current ?? Serializer.New(t);
                Read(p, value, resolve);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_prefs;
        /// <summary>
        /// Prefs are kept in a JSON file under persistentDataPath, not in the registry, plist or
        /// preferences file that Unity uses on each platform.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_prefs != null) return s_prefs;
                s_prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_prefs;
                using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.TryGetProperty("i", out var i)) s_prefs[p.Name] = i.GetInt32();
                    else if (p.Value.TryGetProperty("f", out var f)) s_prefs[p.Name] = f.GetSingle();
                    else if (p.Value.TryGetProperty("s", out var s)) s_prefs[p.Name] = s.GetString();
                }
                return s_prefs;
            }
        }

        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);

        /// <summary>
        /// Only an explicit Save writes the file in this stub, while Unity also writes PlayerPrefs
        /// to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            if (s_prefs == null) return;
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in s_prefs)
                {
                    w.WriteStartObject(kv.Key);
                    if (kv.Value is int i) w.WriteNumber("i", i);
                    else if (kv.Value is float f) w.WriteNumber("f", f);
                    else w.WriteString("s", (string)kv.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(FilePath, ms.ToArray());
        }

        internal static void Reset() => s_prefs = null;
    }
}
