/*
 * Base for objects that hold a host data segment, fetching it lazily on first Data access and
 * caching it per wrapper instance; subclasses define their own reset.
 */
namespace Hive { internal abstract class HiveHostDataSegmentWrapper<T> where T : HiveHostDataSegment, new()
{
	private T _dataSegment;

	public T Data
	{
		get
		{
			var dataSegment = _dataSegment;
			if (dataSegment == null)
			{
				_dataSegment = dataSegment = HiveHostData.Instance.GetOrCreateDataSegment<T>();
			}

			return dataSegment;
		}
	}

    protected HiveHostDataSegmentWrapper()
    {
    }

    public abstract void ResetToDefault();
} }
