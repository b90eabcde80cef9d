using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Hive.Serializers.JsonConverters
{
	public class UnityColorConverter : JsonConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnityColorConverter"/> class.
		/// </summary>
		public UnityColorConverter()
		{
		}

		/// <summary>
		/// Determines whether this instance can convert the specified object type.
		/// </summary>
		/// <param name="objectType">Type of the object.</param>
		/// <returns><c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.</returns>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Color);
		}

		/// <summary>
		/// Reads the JSON representation of the object.
		/// </summary>
		/// <param name="reader">The <see cref="T:Newtonsoft.Json.JsonReader"/> to read from.</param>
		/// <param name="objectType">Type of the object.</param>
		/// <param name="existingValue">The existing value of object being read.</param>
		/// <param name="serializer">The calling serializer.</param>
		/// <returns>The object value.</returns>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var jObject = JObject.Load(reader);
			return new Color((float)jObject.GetValue("r"),
				(float)jObject.GetValue("g"),
				(float)jObject.GetValue("b"),
				(float)jObject.GetValue("a"));
		}

		/// <summary>
		/// Writes the JSON representation of the object.
		/// </summary>
		/// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter"/> to write to.</param>
		/// <param name="value">The value.</param>
		/// <param name="serializer">The calling serializer.</param>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var color = (Color)value;
			var jObject = new JObject();
			jObject.Add("r", new JValue(color.r));
			jObject.Add("g", new JValue(color.g));
			jObject.Add("b", new JValue(color.b));
			jObject.Add("a", new JValue(color.a));
			jObject.WriteTo(writer);
		}
	}
}
