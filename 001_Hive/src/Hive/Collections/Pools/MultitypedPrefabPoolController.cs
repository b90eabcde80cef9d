using System.Collections.Generic;
using UnityEngine;

namespace Hive.Collections.Pools
{
	/// <summary>
	/// Base class for pools of several item types: one prefab pool per key, its items kept under
	/// this object.
	/// </summary>
	public abstract class MultitypedPrefabPoolController<TItem, TKey> : MonoBehaviour
		where TItem : MonoBehaviour
	{
		private readonly Dictionary<TKey, PrefabPool<TItem>> _pools = new Dictionary<TKey, PrefabPool<TItem>>();

		protected abstract Dictionary<TKey, TItem> getPoolsPrefabs();
		protected abstract int getPullInitialCapacity(TKey key);
		protected abstract int getPullAdditionalCapacity(TKey key);

		public TItem TakeItem(TKey key)
		{
			return getPool(key).TakeItem();
		}

		public void ReleaseItem(TKey key, TItem item)
		{
			getPool(key).ReleaseItem(item);
		}

		private PrefabPool<TItem> getPool(TKey key)
		{
			PrefabPool<TItem> pool;
			if (!_pools.TryGetValue(key, out pool)) {
				pool = new PrefabPool<TItem>(getPoolsPrefabs()[key], gameObject, true, true, getPullAdditionalCapacity(key));
				pool.IncreaseCapacity(getPullInitialCapacity(key));
				_pools.Add(key, pool);
			}
			return pool;
		}
	}
}
