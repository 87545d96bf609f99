// Stand-in for Unity's JsonUtility (UnityEngine), written for this project's player with Unity's rules:
// public and [SerializeField] fields of [Serializable] types (not properties, static, readonly or
// [NonSerialized]), base-class fields first, arrays and List<T>, nested serializable classes and structs,
// enums as ints, Unity structs as objects; a null or empty text gives null. Parsing uses System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly JsonDocumentOptions s_options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var type = obj.GetType();
            if (!(obj is Object) && !IsComposite(type)) return "{}";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Cloner.New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, s_options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadInto(doc.RootElement, objectToOverwrite);
            }
        }

        // --- field rules ---

        static bool IsComposite(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !IsList(t)
            && (t.Assembly == s_engine ? t.IsValueType : Cloner.Serializable(t) || typeof(Object).IsAssignableFrom(t));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (t.Assembly == s_engine ? f.IsPublic : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Cloner.Serializable(f.FieldType))
                        yield return f;
                }
        }

        // --- writing ---

        // Nesting stops at Unity's serialization depth of 10.
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (var f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
        {
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)v); return;
                case TypeCode.String: w.WriteStringValue((string)v ?? ""); return;
                case TypeCode.Char: w.WriteNumberValue((char)v); return;
                case TypeCode.Single: w.WriteRawValue(Num(((float)v).ToString("R", CultureInfo.InvariantCulture))); return;
                case TypeCode.Double: w.WriteRawValue(Num(((double)v).ToString("R", CultureInfo.InvariantCulture))); return;
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(v)); return;
                case TypeCode.UInt32: case TypeCode.UInt64: w.WriteNumberValue(Convert.ToUInt64(v)); return;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject(); w.WriteNumber("instanceID", v is Object o && o ? o.m_id : 0); w.WriteEndObject();
                return;
            }
            if (type.IsArray || IsList(type))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Cloner.New(type), depth + 1);
        }

        static string Num(string s)
        {
            if (s == "NaN" || s.Contains("Infinity")) return "0";
            return s.Contains('.') || s.Contains('E') ? s : s + ".0";
        }

        // --- reading ---

        static void ReadInto(JsonElement e, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var value))
                    f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonElement e, Type type, object existing)
        {
            if (type.IsEnum) return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
                case TypeCode.String: return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
                case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                    double d = e.ValueKind == JsonValueKind.Number ? e.GetDouble()
                        : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var p) ? p : 0;
                    var tc = Type.GetTypeCode(type);
                    if (tc == TypeCode.Single || tc == TypeCode.Double) return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                    return Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type.IsArray || IsList(type))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => ReadValue(x, et, null)).ToList() : new List<object>();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in items) list.Add(x);
                return list;
            }
            var obj = existing ?? Cloner.New(type);
            if (e.ValueKind == JsonValueKind.Object) ReadInto(e, obj);
            return obj;
        }
    }
}
