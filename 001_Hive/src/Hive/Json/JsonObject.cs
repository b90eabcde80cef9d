/*
 * Typed reads and writes by dotted path over the wrapped JObject. Each public accessor forwards to
 * Opt or Set, which split the path on '.' and walk the nested objects. Reads fall back to the
 * default instead of throwing, and writes create any missing or non-object levels along the way.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Hive.Json
{
    /// <summary>
    /// A JSON object whose values are read and written by dotted paths such as "Player.SfxEnabled";
    /// writing creates the objects along the path.
    /// </summary>
    public class JsonObject : JsonNode
    {
        public JsonObject() : base(new JObject())
        {
        }

        /// <summary>
        /// JsonNode.Wrap uses this for object tokens, so the node works on the parsed JObject
        /// itself rather than a copy.
        /// </summary>
        internal JsonObject(JObject token) : base(token)
        {
        }

        public bool OptBooleanFromPath(string path, bool defaultValue) { return Opt(path, defaultValue); }
        public int OptInt32FromPath(string path, int defaultValue) { return Opt(path, defaultValue); }
        public long OptInt64FromPath(string path, long defaultValue) { return Opt(path, defaultValue); }
        public uint OptUInt32FromPath(string path, uint defaultValue) { return Opt(path, defaultValue); }
        public ulong OptUInt64FromPath(string path, ulong defaultValue) { return Opt(path, defaultValue); }
        public float OptSingleFromPath(string path, float defaultValue) { return Opt(path, defaultValue); }
        public double OptDoubleFromPath(string path, double defaultValue) { return Opt(path, defaultValue); }
        public string OptStringFromPath(string path, string defaultValue) { return Opt(path, defaultValue); }

        public void SetBooleanToPath(string path, bool value) { Set(path, value); }
        public void SetInt32ToPath(string path, int value) { Set(path, value); }
        public void SetInt64ToPath(string path, long value) { Set(path, value); }
        public void SetUInt32ToPath(string path, uint value) { Set(path, value); }
        public void SetUInt64ToPath(string path, ulong value) { Set(path, value); }
        public void SetSingleToPath(string path, float value) { Set(path, value); }
        public void SetDoubleToPath(string path, double value) { Set(path, value); }
        public void SetStringToPath(string path, string value) { Set(path, value); }

        private T Opt<T>(string path, T defaultValue)
        {
            JToken token = _token;
            foreach (var key in path.Split('.'))
            {
                // A missing key or a non-object step ends the walk with the default, e.g. reading
                // "A.B" where A is 5.
                token = (token as JObject)?[key];
                if (token == null)
                    return defaultValue;
            }
            try
            {
                // An explicit JSON null yields the default. Otherwise ToObject converts the token,
                // and a failed conversion, such as "abc" read as int, is caught below and also
                // gives the default.
                return token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private void Set(string path, object value)
        {
            var keys = path.Split('.');
            var obj = (JObject)_token;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var child = obj[keys[i]] as JObject;
                // Any existing non-object value at an intermediate key is replaced, e.g. setting
                // "A.B" when A is 5 turns A into {"B": value}.
                if (child == null)
                    obj[keys[i]] = child = new JObject();
                obj = child;
            }
            // The last key is overwritten. A null value is stored as JSON null, which Opt reads
            // back as the default.
            obj[keys[keys.Length - 1]] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }
    }
}
