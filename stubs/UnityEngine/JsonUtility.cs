// Stand-in for UnityEngine.JsonUtility over System.Text.Json: public and [SerializeField] fields, no properties.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = Make(false), _pretty = Make(true);

        static JsonSerializerOptions Make(bool indented) => new JsonSerializerOptions
        {
            WriteIndented = indented,
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            Type type = info.Type;
            info.Properties.Clear();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            if (info.CreateObject == null && !type.IsAbstract && !type.IsInterface)
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _pretty : _options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, _options);

        /// <summary>
        /// Unlike Unity, which leaves fields the JSON omits untouched, this copies every
        /// non-readonly field from a freshly deserialized object, so omitted fields take that
        /// object's default values. A null or empty json returns early and changes nothing.
        /// </summary>
        public static void FromJsonOverwrite(string json, object target)
        {
            object read = FromJson(json, target.GetType());
            if (read == null) return;
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(target, f.GetValue(read));
        }
    }
}
