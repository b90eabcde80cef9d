// Stand-in for Unity's Resources, TextAsset and ScriptableObject. Load reads the output folder's
// Resources/ (a path with any file extension, as Unity does): text and bytes as TextAsset, a
// ScriptableObject from JSON of its serialized fields with its type named under "$type". Prefabs
// are not in the sources, so a GameObject or component load gives null unless a test registered
// one; missing art (sprites, audio, materials, fonts, shaders) is a blank placeholder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            _bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(_bytes); }
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.InitFields(so);
            // The instance is named after its type here, whereas in Unity a ScriptableObject made
            // by CreateInstance starts with an empty name.
            so.name = type.Name;
            var awake = PlayerLoopMessages.Find(type, "Awake");
            awake?.Invoke(so, null);
            var enable = PlayerLoopMessages.Find(type, "OnEnable");
            enable?.Invoke(so, null);
            return so;
        }
    }

    internal static class PlayerLoopMessages
    {
        internal static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                    return m;
            }
            return null;
        }
    }

    public static class Resources
    {
        /// <summary>The folder Load reads from.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly System.Collections.Generic.Dictionary<string, GameObject> Prefabs = new System.Collections.Generic.Dictionary<string, GameObject>();

        static Resources()
        {
            PlayerLoop.Resetting += Prefabs.Clear;
        }

        /// <summary>Test hook: says what the prefab at this path holds. A load of it gives the object or its component of the asked type.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (Prefabs.TryGetValue(path, out var prefab))
                return type.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(type);
            var file = FindFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && file != null)
                return LoadScriptableObject(File.ReadAllText(file), type);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object))
                return null;
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
        }

        /// <summary>Every live object of the type, inactive ones included; no asset is loaded here, so none is among them.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var result = new System.Collections.Generic.List<T>();
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go)
                    continue;
                if (go is T g)
                    result.Add(g);
                foreach (var c in go.Components)
                    if (c is T t && c)
                        result.Add(t);
            }
            return result.ToArray();
        }

        /// <summary>
        /// The body is empty, so nothing is released. Unity frees the asset's memory and loads it
        /// again from disk when it is next used.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is already complete when it is returned here. In Unity it runs
            // asynchronously, so a coroutine that yields it resumes only after the unload
            // finishes.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                ?? (File.Exists(full) ? full : null);
        }

        private static Object LoadScriptableObject(string json, Type type)
        {
            var data = JObject.Parse(json);
            var typeName = (string)data["$type"];
            if (typeName != null)
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(typeName, false))
                    .FirstOrDefault(t => t != null) ?? type;
                data.Remove("$type");
            }
            var so = ScriptableObject.CreateInstance(type);
            JsonConvert.PopulateObject(data.ToString(), so, new JsonSerializerSettings { ContractResolver = new UnityFieldsResolver() });
            return so;
        }

        /// <summary>Unity's serialization: public fields and fields marked SerializeField.</summary>
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new System.Collections.Generic.List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
