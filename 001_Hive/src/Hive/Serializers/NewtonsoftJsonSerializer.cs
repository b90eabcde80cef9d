/*
 * Serializes objects as JSON text, either over a caller's stream or to and from a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Hive.Serializers
{
	public class NewtonsoftJsonSerializer : NewtonsoftJsonSerializerBase, IStreamSerializer, IStringSerializer, ISerializer
	{
		public NewtonsoftJsonSerializer()
		{ }

		public NewtonsoftJsonSerializer(JsonSerializerSettings settings)
			: base(settings)
		{ }

		#region Stream Serialization 

		public void Serialize(Stream stream, object value)
		{
			JsonSerializer jsonSerializer = CreateDefaultSerializer();

			// Writes UTF-8 without a byte-order mark, with a 1024 buffer. leaveOpen is true, so
			// the caller's stream survives disposal.
			using (StreamWriter sw = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
			using (JsonTextWriter writer = new JsonTextWriter(sw))
				jsonSerializer.Serialize(writer, value);
		}

		public object Deserialize(Stream stream, Type type)
		{
			JsonSerializer jsonSerializer = CreateDefaultSerializer();

			// Detects the encoding from a byte-order mark and otherwise reads UTF-8, leaving the
			// caller's stream open.
			using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, true))
			using (JsonTextReader reader = new JsonTextReader(sr))
				return jsonSerializer.Deserialize(reader, type);
		}

		#endregion

		#region String Serialization 

		public string Serialize(object value)
		{
			// The string methods pass SerializerSettings straight to JsonConvert without going
			// through CreateDefaultSerializer. UnityColorConverter is therefore used here only if
			// those settings already hold it.
			return JsonConvert.SerializeObject(value, SerializerSettings);
		}

		public object Deserialize(string value, Type type)
		{
			return JsonConvert.DeserializeObject(value, type, SerializerSettings);
		}

		#endregion


	}
}
