// Stand-in for the Unity engine: JsonUtility, handing the JSON work to System.Text.Json.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads an object's public fields and its private [SerializeField] fields.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = Options(false);
        private static readonly JsonSerializerOptions indented = Options(true);

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, compact);
        }

        private static JsonSerializerOptions Options(bool prettyPrint)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseFields);
            return new JsonSerializerOptions { TypeInfoResolver = resolver, WriteIndented = prettyPrint };
        }

        /// <summary>
        /// Swaps the properties for the serialized fields; objects are made without a constructor.
        /// </summary>
        private static void UseFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
            foreach (var field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                {
                    var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    property.Get = field.GetValue;
                    property.Set = field.SetValue;
                    info.Properties.Add(property);
                }
            }
        }
    }
}
