// Stand-in for the Unity engine (UnityEngine): JsonUtility, JSON of an object's serialized fields (Unity's rules), written with System.Text.Json. Draws nothing.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the serialized fields of an object: public and [SerializeField] fields, not
    /// [NonSerialized], static, readonly or properties. Nested [Serializable] classes/structs, List and
    /// arrays, enums as numbers, Vector/Color/Quaternion as {"x":..} objects, Object references as
    /// {"instanceID":n} (read also from a string, the Resources path of an asset). Non-finite floats
    /// are written as the strings "NaN", "Infinity", "-Infinity".
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException("objectToOverwrite");
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return;
            }
            // Malformed JSON makes JsonDocument.Parse throw a JsonException here, whereas Unity's
            // JsonUtility reports a parse error as an ArgumentException.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Populate(objectToOverwrite, document.RootElement, 0);
            }
        }

        /// <summary>
        /// Resources: a ScriptableObject from JSON naming its class in "$type" (or of a_Requested).
        /// a_Created gets it before its fields are read, so assets that name each other load once.
        /// </summary>
        internal static ScriptableObject ScriptableObjectFromJson(string a_Json, Type a_Requested, Action<ScriptableObject> a_Created)
        {
            using (JsonDocument document = JsonDocument.Parse(a_Json))
            {
                JsonElement root = document.RootElement;
                Type type = a_Requested;
                JsonElement typeName;
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out typeName) && typeName.ValueKind == JsonValueKind.String)
                {
                    type = Engine.FindTypeByName(typeName.GetString());
                    if (type == null)
                    {
                        Debug.LogError("Resources: no class named " + typeName.GetString());
                        return null;
                    }
                }
                if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || !a_Requested.IsAssignableFrom(type))
                {
                    return null;
                }
                return Engine.CreateAsset(type, a =>
                {
                    a_Created(a);
                    Populate(a, root, 0);
                });
            }
        }

        // ---- Writing ----

        private static void WriteObject(Utf8JsonWriter a_Writer, object a_Value, int a_Depth)
        {
            a_Writer.WriteStartObject();
            if (a_Depth <= Serialization.MaxDepth)
            {
                foreach (FieldInfo field in Serialization.GetFields(a_Value.GetType()))
                {
                    a_Writer.WritePropertyName(field.Name);
                    WriteValue(a_Writer, field.GetValue(a_Value), field.FieldType, a_Depth + 1);
                }
            }
            a_Writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter a_Writer, object a_Value, Type a_Type, int a_Depth)
        {
            if (typeof(Object).IsAssignableFrom(a_Type))
            {
                a_Writer.WriteStartObject();
                a_Writer.WriteNumber("instanceID", Object.IsNull((Object)a_Value) ? 0 : ((Object)a_Value).GetInstanceID());
                a_Writer.WriteEndObject();
                return;
            }
            if (a_Type == typeof(string))
            {
                a_Writer.WriteStringValue((string)a_Value ?? string.Empty);
                return;
            }
            if (a_Type.IsEnum)
            {
                a_Writer.WriteNumberValue(Convert.ToInt64(a_Value, CultureInfo.InvariantCulture));
                return;
            }
            if (a_Type == typeof(bool))
            {
                a_Writer.WriteBooleanValue((bool)a_Value);
                return;
            }
            if (a_Type == typeof(float))
            {
                float f = (float)a_Value;
                if (float.IsFinite(f))
                {
                    a_Writer.WriteNumberValue(f);
                }
                else
                {
                    a_Writer.WriteStringValue(float.IsNaN(f) ? "NaN" : f > 0 ? "Infinity" : "-Infinity");
                }
                return;
            }
            if (a_Type == typeof(double))
            {
                double d = (double)a_Value;
                if (double.IsFinite(d))
                {
                    a_Writer.WriteNumberValue(d);
                }
                else
                {
                    a_Writer.WriteStringValue(double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity");
                }
                return;
            }
            if (a_Type == typeof(decimal))
            {
                a_Writer.WriteNumberValue((decimal)a_Value);
                return;
            }
            if (a_Type == typeof(ulong))
            {
                a_Writer.WriteNumberValue((ulong)a_Value);
                return;
            }
            if (a_Type == typeof(char))
            {
                a_Writer.WriteNumberValue((int)(char)a_Value);
                return;
            }
            if (a_Type.IsPrimitive)
            {
                a_Writer.WriteNumberValue(Convert.ToInt64(a_Value, CultureInfo.InvariantCulture));
                return;
            }
            Type element = Serialization.ElementType(a_Type);
            if (element != null)
            {
                a_Writer.WriteStartArray();
                if (a_Value != null)
                {
                    foreach (object item in (IEnumerable)a_Value)
                    {
                        WriteValue(a_Writer, item, element, a_Depth + 1);
                    }
                }
                a_Writer.WriteEndArray();
                return;
            }
            if (a_Value == null)
            {
                a_Value = a_Type.IsAbstract || a_Type.IsInterface ? null : Serialization.CreateInstance(a_Type);
                if (a_Value == null)
                {
                    a_Writer.WriteStartObject();
                    a_Writer.WriteEndObject();
                    return;
                }
            }
            WriteObject(a_Writer, a_Value, a_Depth);
        }

        // ---- Reading ----

        private static void Populate(object a_Target, JsonElement a_Element, int a_Depth)
        {
            if (a_Element.ValueKind != JsonValueKind.Object || a_Depth > Serialization.MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in Serialization.GetFields(a_Target.GetType()))
            {
                JsonElement value;
                if (a_Element.TryGetProperty(field.Name, out value))
                {
                    field.SetValue(a_Target, ReadValue(value, field.FieldType, field.GetValue(a_Target), a_Depth + 1));
                }
            }
        }

        private static object ReadValue(JsonElement a_Element, Type a_Type, object a_Existing, int a_Depth)
        {
            try
            {
                return ReadValueUnsafe(a_Element, a_Type, a_Existing, a_Depth);
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
            {
                return a_Existing;
            }
        }

        private static object ReadValueUnsafe(JsonElement a_Element, Type a_Type, object a_Existing, int a_Depth)
        {
            JsonValueKind kind = a_Element.ValueKind;
            if (typeof(Object).IsAssignableFrom(a_Type))
            {
                JsonElement id;
                if (kind == JsonValueKind.Object && a_Element.TryGetProperty("instanceID", out id) && id.ValueKind == JsonValueKind.Number)
                {
                    Object found = Object.FindByInstanceID(id.GetInt32());
                    return found != null && a_Type.IsInstanceOfType(found) ? found : null;
                }
                // A string value is taken as a Resources path and loaded with the requested type.
                // Unity's JsonUtility does not load assets from path strings.
                return kind == JsonValueKind.String ? Resources.Load(a_Element.GetString(), a_Type) : null;
            }
            if (a_Type == typeof(string))
            {
                if (kind == JsonValueKind.String)
                {
                    return a_Element.GetString();
                }
                return kind == JsonValueKind.Null ? string.Empty : a_Element.GetRawText();
            }
            if (a_Type == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    return a_Element.GetBoolean();
                }
                if (kind == JsonValueKind.Number)
                {
                    return a_Element.GetDouble() != 0;
                }
                return a_Existing;
            }
            if (a_Type.IsEnum)
            {
                if (kind == JsonValueKind.Number)
                {
                    return Enum.ToObject(a_Type, a_Element.GetInt64());
                }
                if (kind == JsonValueKind.String)
                {
                    return Enum.Parse(a_Type, a_Element.GetString(), true);
                }
                return a_Existing;
            }
            if (a_Type.IsPrimitive || a_Type == typeof(decimal))
            {
                return ReadNumber(a_Element, a_Type, a_Existing);
            }
            Type element = Serialization.ElementType(a_Type);
            if (element != null)
            {
                if (kind != JsonValueKind.Array)
                {
                    return a_Existing;
                }
                IList list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
                foreach (JsonElement item in a_Element.EnumerateArray())
                {
                    list.Add(ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null, a_Depth + 1));
                }
                if (a_Type.IsArray)
                {
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            if (kind != JsonValueKind.Object || !Serialization.IsSerializableType(a_Type))
            {
                return a_Existing;
            }
            object target = a_Existing ?? Serialization.CreateInstance(a_Type);
            Populate(target, a_Element, a_Depth);
            return target;
        }

        private static object ReadNumber(JsonElement a_Element, Type a_Type, object a_Existing)
        {
            if (a_Element.ValueKind == JsonValueKind.String)
            {
                string text = a_Element.GetString();
                double special;
                switch (text)
                {
                    case "NaN": special = double.NaN; break;
                    case "Infinity": special = double.PositiveInfinity; break;
                    case "-Infinity": special = double.NegativeInfinity; break;
                    default:
                        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out special))
                        {
                            return a_Existing;
                        }
                        break;
                }
                if (a_Type == typeof(float))
                {
                    return (float)special;
                }
                if (a_Type == typeof(double))
                {
                    return special;
                }
                return Convert.ChangeType(special, a_Type, CultureInfo.InvariantCulture);
            }
            if (a_Element.ValueKind == JsonValueKind.True || a_Element.ValueKind == JsonValueKind.False)
            {
                return Convert.ChangeType(a_Element.GetBoolean() ? 1 : 0, a_Type, CultureInfo.InvariantCulture);
            }
            if (a_Element.ValueKind != JsonValueKind.Number)
            {
                return a_Existing;
            }
            if (a_Type == typeof(float))
            {
                return a_Element.GetSingle();
            }
            if (a_Type == typeof(double))
            {
                return a_Element.GetDouble();
            }
            if (a_Type == typeof(decimal))
            {
                return a_Element.GetDecimal();
            }
            if (a_Type == typeof(ulong))
            {
                ulong unsigned;
                return a_Element.TryGetUInt64(out unsigned) ? unsigned : (ulong)a_Element.GetDouble();
            }
            if (a_Type == typeof(char))
            {
                return (char)a_Element.GetInt32();
            }
            long whole;
            if (!a_Element.TryGetInt64(out whole))
            {
                whole = (long)Math.Round(a_Element.GetDouble());
            }
            return Convert.ChangeType(whole, a_Type, CultureInfo.InvariantCulture);
        }
    }
}
