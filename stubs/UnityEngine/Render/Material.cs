// Stand-in for Unity's Material and Shader: nothing is drawn, but shader names, material
// properties, keywords and the global shader properties are stored and read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        /// <summary>
        /// Property ids come from a counter in this stub, so the first new name gets 1, the next 2,
        /// and so on, while Unity hands out its own ids, which are not in that order.
        /// </summary>
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> Found = new Dictionary<string, Shader>();
        private static readonly Dictionary<int, object> Globals = new Dictionary<int, object>();

        private Shader()
        {
        }

        /// <summary>
        /// Every shader in this stub reports a queue of 2000, since nothing can set it from
        /// outside. Unity reads each shader's queue from the shader itself.
        /// </summary>
        public int renderQueue { get; internal set; } = 2000;

        /// <summary>
        /// Any name gives a shader in this stub, and the same name gives the same instance back.
        /// Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!Found.TryGetValue(name, out var shader))
                Found[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out var id))
                Ids[name] = id = Ids.Count + 1;
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int nameID, float value) { Globals[nameID] = value; }
        public static void SetGlobalColor(string name, Color value) { Globals[PropertyToID(name)] = (Vector4)value; }
        public static void SetGlobalColor(int nameID, Color value) { Globals[nameID] = (Vector4)value; }
        public static void SetGlobalVector(string name, Vector4 value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { Globals[nameID] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { Globals[PropertyToID(name)] = value; }
        public static float GetGlobalFloat(string name) { return Get(Globals, PropertyToID(name), 0f); }
        public static Color GetGlobalColor(string name) { return Get(Globals, PropertyToID(name), default(Vector4)); }
        public static Vector4 GetGlobalVector(string name) { return Get(Globals, PropertyToID(name), default(Vector4)); }
        public static Matrix4x4 GetGlobalMatrix(string name) { return Get(Globals, PropertyToID(name), Matrix4x4.identity); }

        internal static T Get<T>(Dictionary<int, object> values, int id, T fallback)
        {
            return values.TryGetValue(id, out var value) && value is T t ? t : fallback;
        }
    }

    public partial class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");
        private Dictionary<int, object> _values = new Dictionary<int, object>();
        private HashSet<string> _keywords = new HashSet<string>();
        private int _renderQueue = -1;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            get { return _renderQueue >= 0 ? _renderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { _renderQueue = value; }
        }

        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MainTexId); }
            set { SetTexture(MainTexId, value); }
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { _values[nameID] = (Vector4)value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Shader.Get(_values, nameID, (Vector4)Color.white); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { _values[nameID] = value; }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return Shader.Get(_values, nameID, default(Vector4)); }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { _values[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return Shader.Get(_values, nameID, 0f); }

        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }

        public void SetMatrix(string name, Matrix4x4 value) { SetMatrix(Shader.PropertyToID(name), value); }
        public void SetMatrix(int nameID, Matrix4x4 value) { _values[nameID] = value; }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { _values[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return Shader.Get<Texture>(_values, nameID, null); }

        public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material source)
        {
            _values = new Dictionary<int, object>(source._values);
            _keywords = new HashSet<string>(source._keywords);
            _renderQueue = source._renderQueue;
        }
    }
}
