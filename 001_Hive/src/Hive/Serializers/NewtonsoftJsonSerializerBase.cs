using Hive.Serializers.JsonConverters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;

namespace Hive.Serializers
{
	public abstract class NewtonsoftJsonSerializerBase
	{
		/// <summary>
		/// The settings used when performing serialization actions.
		/// </summary>
		public readonly JsonSerializerSettings SerializerSettings;

		public NewtonsoftJsonSerializerBase()
		{ }

		public NewtonsoftJsonSerializerBase(JsonSerializerSettings settings)
		{
			SerializerSettings = settings;
		}

		#region Serialization Helper Methods

		protected virtual JsonSerializer CreateDefaultSerializer(JsonSerializerSettings settings = null)
		{
			// create the serializer with the given settings.
			// if settings are null and the serializer is not null, use those values.
			// finally too the default settings.
			settings = settings ?? SerializerSettings;
			if (settings == null)
				settings = new JsonSerializerSettings();
			if (!settings.Converters.Any(converter => converter is UnityColorConverter))
				settings.Converters.Add(new UnityColorConverter());

			return settings != null ? JsonSerializer.CreateDefault(settings) : JsonSerializer.CreateDefault();
		}

		#endregion
	}
}
