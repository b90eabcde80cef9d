/*
 * Base type for segments stored in the host data file, plus a generic per-type singleton. On first
 * access the singleton fetches its segment from HiveHostData, creating it if needed, and caches it
 * in a static field.
 */
using Hive.IO.StorageFiles;

using Newtonsoft.Json;

namespace Hive { internal abstract class HiveHostDataSegment
{
	/// <summary>
	/// Fills the segment with its default values.
	/// </summary>
	public abstract void ResetToDefault();
}

internal abstract class HiveHostDataSegmentSingleton<T> : HiveHostDataSegment where T : HiveHostDataSegmentSingleton<T>, new()
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			var instance = _instance;
			if (instance == null)
			{
				// The cached object is the entry held in the file's list, so changes made through
				// Instance are the stored data.
				instance = HiveHostData.Instance.GetOrCreateDataSegment<T>();
				_instance = instance;
			}

			return instance;
		}
	}

    protected HiveHostDataSegmentSingleton()
    {
    }
} }
