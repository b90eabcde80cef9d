using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hive.Json
{
    /// <summary>
    /// A JSON value: an object, an array or a scalar, with lookups that give defaults where a key is
    /// missing.
    /// </summary>
    public class JsonNode
    {
        protected JToken _token;

        protected JsonNode(JToken token)
        {
            _token = token;
        }

        internal JToken Token
        {
            get { return _token; }
        }

        internal static JsonNode Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return null;
            return token is JObject obj ? new JsonObject(obj) : new JsonNode(token);
        }

        public static JsonNode ParseJsonString(string json)
        {
            return Wrap(JToken.Parse(json));
        }

        public static bool TryParseJsonString(string json, out JsonNode node)
        {
            try
            {
                node = ParseJsonString(json);
                return node != null;
            }
            catch (JsonException)
            {
                node = null;
                return false;
            }
        }

        public JsonNode this[int index]
        {
            get { return Wrap(((JArray)_token)[index]); }
        }

        public JsonNode this[string key]
        {
            get { return Wrap(((JObject)_token)[key]); }
        }

        /// <summary>
        /// Elements of an array, or properties of an object.
        /// </summary>
        public int Count
        {
            get { return _token is JContainer container ? container.Count : 0; }
        }

        public JsonNode OptArray(string key)
        {
            var value = (_token as JObject)?[key] as JArray;
            return value != null ? new JsonNode(value) : null;
        }

        public int OptInt32(string key, int defaultValue = 0)
        {
            var value = (_token as JObject)?[key];
            return value != null && (value.Type == JTokenType.Integer || value.Type == JTokenType.Float) ? (int)value : defaultValue;
        }

        /// <summary>
        /// The string under key; throws when the key is missing.
        /// </summary>
        public string GetString(string key)
        {
            var value = ((JObject)_token)[key];
            if (value == null)
                throw new KeyNotFoundException("No value for key '" + key + "'");
            return (string)value;
        }

        /// <summary>
        /// Adds the other node's properties (for objects, replacing equal keys) or elements (for
        /// arrays) to this one.
        /// </summary>
        public void AddRange(JsonNode other)
        {
            if (_token is JObject obj && other._token is JObject otherObj)
                obj.Merge(otherObj, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            else if (_token is JArray array && other._token is JArray otherArray)
                foreach (var item in otherArray)
                    array.Add(item.DeepClone());
        }

        public void Clear()
        {
            if (_token is JContainer container)
                container.RemoveAll();
        }

        public override string ToString()
        {
            return _token.ToString(Formatting.None);
        }
    }
}
