/*
 * Persistent store file holding a list of polymorphic data segments. Segment singletons and
 * wrappers fetch their segment through GetOrCreateDataSegment, which creates, resets and registers
 * a segment the first time its type is asked for. Each segment is saved with its type name. On
 * load, a custom converter rebuilds the list and drops entries whose type cannot be resolved or is
 * not a concrete segment type. ResetToDefault resets every stored segment in place and removes
 * none.
 */
using System;
using System.Collections.Generic;
using Hive.IO.StorageFiles;
using Hive.IO.Storages;
using Hive.IO.Storages.PlatformFileSystem;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hive { internal sealed class HiveHostData : StorageFileSingleton<HiveHostData>
{
	/// <summary>
	/// The list is saved under "$dataSegments" with a type name on each item, so the reader can
	/// restore the right subclass. A null list is left out of the file.
	/// </summary>
	[JsonConverter(typeof(DataSegmentsCollectionJsonConverter))]
	[JsonProperty(PropertyName = "$dataSegments", ItemTypeNameHandling = TypeNameHandling.Objects, NullValueHandling = NullValueHandling.Ignore)]
	private List<HiveHostDataSegment> _dataSegments;
	
	private class DataSegmentsCollectionJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(List<HiveHostDataSegment>).IsAssignableFrom(objectType);
		}

		/// <summary>
		/// For each object element, the "$type" name is resolved with Type.GetType and deserialized
		/// as that type. Elements that are not objects, have no type, have an unknown or abstract
		/// type, or are not segments are skipped without error. Example: [{"$type":"Missing"}, 5]
		/// yields an empty list, not null.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var list = default(List<HiveHostDataSegment>);

			var jsonArray = JArray.Load(reader);
			if (jsonArray != null)
			{
				list = new List<HiveHostDataSegment>();
				foreach (var jsonElement in jsonArray)
				{
					if (jsonElement.Type == JTokenType.Object)
					{
						var typeName = (string)jsonElement["$type"];
						var type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
						if (type != null && !type.IsAbstract && typeof(HiveHostDataSegment).IsAssignableFrom(type))
						{
							var item = (HiveHostDataSegment)jsonElement.ToObject(type, serializer);

							list.Add(item);
						}
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Because CanWrite is false, saving uses the default list serialization, including type
		/// names from the property attribute, and WriteJson is never reached.
		/// </summary>
		public override bool CanWrite 
		{
			get { return false; }
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}

    public HiveHostData()
    {
    }

    internal void RegisterDataSegment(HiveHostDataSegment dataSegment)
    {
        if (_dataSegments == null)
        {
            _dataSegments = new List<HiveHostDataSegment>();
        }

        // Duplicates are not checked, so registering a second segment of the same type adds
        // another entry.
        _dataSegments.Add(dataSegment);
    }

    /// <summary>
    /// This returns the first entry assignable to TSegment, so asking for a base type can return a
    /// subclass instance. It returns null when nothing has been registered yet.
    /// </summary>
    internal TSegment FindDataSegment<TSegment>() where TSegment : HiveHostDataSegment
    {
        return _dataSegments != null
            ? _dataSegments.Find(
                item => item is TSegment
            ) as TSegment
            : null;
    }

    internal TSegment GetOrCreateDataSegment<TSegment>() where TSegment : HiveHostDataSegment, new()
    {
        var segment = FindDataSegment<TSegment>();
        if (segment == null)
        {
            // A new segment is reset to its defaults before it is registered, so callers never see
            // a segment that has not been initialised.
            segment = new TSegment();
            segment.ResetToDefault();

            RegisterDataSegment(segment);
        }

        return segment;
    }

    internal HiveHostDataSegment[] GetDataSegments()
    {
        // The array is a copy, so changes to it do not affect the stored list. When nothing has
        // been registered the result is null rather than empty.
        return _dataSegments != null ? _dataSegments.ToArray() : null;
    }

    protected override IStorageFileDefinition GetFileDefinition()
    {
        return new PlatformFileSystemStorageFileDefinition(
            "hive_data",
            typeof(HiveHostData),
            FileSystemStorageScope.Native,
            BackupMode.KeepPreviousCopy
        );
    }

    public override void ResetToDefault()
    {
        if (_dataSegments != null)
        {
            foreach (var dataSegment in _dataSegments)
            {
                dataSegment.ResetToDefault();
            }
        }
    }
} }
