// Stand-in for JsonFx (the JSON library the game ships as a Unity plugin): JsonWriter.Serialize
// really writes JSON of an object's public fields and properties, through System.Text.Json.
using System;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new EngineValues() },
        };

        public static string Serialize(object value) { return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options); }

        /// <summary>The engine's value types (Vector3, Color ...) are written as their fields only (their derived properties loop).</summary>
        sealed class EngineValues : JsonConverterFactory
        {
            public override bool CanConvert(Type t) { return t.IsValueType && t.Namespace == "UnityEngine" && !t.IsEnum && !t.IsPrimitive; }
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) { return (JsonConverter)Activator.CreateInstance(typeof(Fields<>).MakeGenericType(t)); }
        }
        sealed class Fields<T> : JsonConverter<T>
        {
            public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) { throw new NotSupportedException(); }
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
            {
                writer.WriteStartObject();
                foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    writer.WritePropertyName(f.Name);
                    JsonSerializer.Serialize(writer, f.GetValue(value), f.FieldType, o);
                }
                writer.WriteEndObject();
            }
        }
    }
}
