/*
 * Serializes objects to BSON, either onto a caller's stream or as a Base64 string that wraps the
 * same bytes. Both directions build a Json.NET serializer through CreateDefaultSerializer, which
 * adds UnityColorConverter to the settings if it is not already there.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Serialization;
using System.IO;
using System;

namespace Hive.Serializers
{
	public class NewtonsoftBsonSerializer : NewtonsoftJsonSerializerBase, IStreamSerializer, IStringSerializer, ISerializer
	{
		public NewtonsoftBsonSerializer()
		{ }

		public NewtonsoftBsonSerializer(JsonSerializerSettings settings)
			: base(settings)
		{ }

		#region Stream Serialization 

		public void Serialize(Stream stream, object value)
		{
			JsonSerializer jsonSerializer = CreateDefaultSerializer();

			// leaveOpen is true, so disposing the writers leaves the caller's stream open.
			using (BinaryWriter sw = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
			using (BsonWriter writer = new BsonWriter(sw))
				jsonSerializer.Serialize(writer, value);
		}

		public object Deserialize(Stream stream, Type type)
		{
			JsonSerializer jsonSerializer = CreateDefaultSerializer();

			using (BinaryReader sr = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
			using (BsonReader reader = new BsonReader(sr, jsonSerializer.ContractResolver.ResolveContract(type) is JsonArrayContract, DateTimeKind.Local))
				return jsonSerializer.Deserialize(reader, type);
		}

		#endregion

		#region String Serialization 

		public string Serialize(object value)
		{
			// http://stackoverflow.com/questions/9034203/how-to-serialize-object-to-bson-in-c
			byte[] bytes = null;
			using (MemoryStream ms = new MemoryStream())
			{
				// The bytes are copied out of the MemoryStream before it is disposed, then
				// Base64-encoded.
				Serialize(ms, value);
				bytes = ms.ToArray();
			}

			// http://stackoverflow.com/questions/1009560/convert-byte-to-base64-string
			return Convert.ToBase64String(bytes);
		}

		public object Deserialize(string value, Type type)
		{
			// http://stackoverflow.com/questions/1009560/convert-byte-to-base64-string
			byte[] bytes = Convert.FromBase64String(value);

			// http://stackoverflow.com/questions/9034203/how-to-serialize-object-to-bson-in-c
			using (MemoryStream ms = new MemoryStream(bytes))
				return Deserialize(ms, type);
		}

		#endregion
	}
}
