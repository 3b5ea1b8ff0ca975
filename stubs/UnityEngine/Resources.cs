// Stand-in for UnityEngine's Resources and JsonUtility (the engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity loads assets built from Resources folders. Here Load returns only host-registered
    /// objects, ScriptableObjects read from JSON files, or fresh blank instances, each cached by
    /// path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        // Host hook: the asset (usually a prefab made with Engine.MakePrefab) that Load(path) hands out.
        public static void Register(string path, Object asset) { s_registered[path] = asset; }

        internal static void Reset()
        {
            s_registered.Clear();
            s_cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            Object o;
            if (s_registered.TryGetValue(path, out o) && o)
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            if (s_cache.TryGetValue(path, out o) && o && type.IsInstanceOfType(o)) return o;
            string key = path + "|" + type.FullName;
            if (s_cache.TryGetValue(key, out o) && o) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file) && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                JObject json = JObject.Parse(File.ReadAllText(file));
                Type t = type;
                string typeName = (string)json["_type"];
                if (typeName != null)
                {
                    Type named = Engine.FindType(typeName);
                    if (named != null && type.IsAssignableFrom(named)) t = named;
                }
                if (!typeof(ScriptableObject).IsAssignableFrom(t)) return null;
                json.Remove("_type");
                var so = ScriptableObject.CreateInstance(t);
                JsonUtility.Serializer.Populate(json.CreateReader(), so);
                o = so;
                key = path;
            }
            else if (type != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // A concrete type that is not a ScriptableObject, GameObject or Component gets a
                // new blank instance even when no file exists. Unity's Resources.Load returns null
                // for a missing asset.
                o = (Object)Activator.CreateInstance(type, true);
            }
            if (o == null) return null;
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            s_cache[key] = o;
            return o;
        }

        /// <summary>
        /// Does nothing here, so the cached instance stays loaded. Unity's UnloadAsset frees the
        /// asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] fields, no properties; Object-typed fields hold a resource path.
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var res = new List<JsonProperty>();
                foreach (FieldInfo f in Object.SerializedFields(type, false))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || res.Any(p => p.PropertyName == f.Name)) continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    p.Ignored = false;
                    res.Add(p);
                }
                return res;
            }
        }

        sealed class AssetPathConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                if (reader.TokenType != JsonToken.String) { JToken.Load(reader); return null; }
                string path = (string)reader.Value;
                return string.IsNullOrEmpty(path) ? null : Resources.Load(path, t);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
            {
                var o = value as Object;
                if (o) writer.WriteValue(o.name); else writer.WriteNull();
            }
        }

        /// <summary>
        /// Newtonsoft serializes dictionaries through its own dictionary contract, which bypasses
        /// FieldResolver, so dictionary fields round-trip here. Unity's JsonUtility skips them.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new AssetPathConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object o = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }
}
