/*
 * Turns the colorings' saved objects into bytes and back: UTF-8 JSON (Newtonsoft), colours as
 * {r, g, b, a}. JSON because the stored configs file written this way is read back as JSON text.
 */
using System.Text;
using Hive.Serializers.JsonConverters;
using Newtonsoft.Json;

namespace PixelArt
{
    public static class DataConverter
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new UnityColorConverter() }
        };

        public static byte[] ToBytes(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings));
        }

        public static T ToObject<T>(byte[] bytes)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), Settings);
        }
    }
}
