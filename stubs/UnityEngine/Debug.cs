// A stand-in for the Unity engine: the log, the application, resources and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Prints only the type name and message; Unity also logs the stack trace.
        /// </summary>
        public static void LogException(Exception exception) => Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    }

    /// <summary>
    /// Searches only the components of scene objects, so GameObjects and prefab assets, which Unity
    /// returns, are never found.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Inactive objects are found too.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            PlayerLoop.objects.SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    /// <summary>
    /// Unity's rule: public and [SerializeField] fields, not [NonSerialized] ones, no properties.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        class FieldsOnly : DefaultContractResolver
        {
            /// <summary>
            /// Readonly fields are included here; Unity skips them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
            {
                JsonProperty property = base.CreateProperty(member, serialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
