/*
 * Multi-key prefab pool whose prefabs come from a serialized list, each prefab keyed by its own
 * CollectionKey. The base class asks for the key-to-prefab map and per-key capacities; this class
 * answers from the list and two shared capacity fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Collections.Pools
{
	/// <summary>
	/// Base class for all possible multityped list pools. 
	/// List of possible pool items should be set in Editor. 
	/// Item of pool should implement interface ICollectionKeyProvider, which provide its key.
	/// </summary>
	public class MultitypedListInitPrefabPoolController<TItem, TKey> : MultitypedPrefabPoolController<TItem, TKey>
		where TItem : MonoBehaviour, ICollectionKeyProvider<TKey>
	{
		/// <summary>
		/// Editor-assigned prefabs, read only once when the key map is first built.
		/// </summary>
		[SerializeField]
		protected List<TItem> _prefabs;

		/// <summary>
		/// Built lazily by getPoolsPrefabs and then cached for the life of the controller.
		/// </summary>
		private Dictionary<TKey, TItem> _prefabsDic;

		/// <summary>
		/// The same initial and additional capacities apply to every key.
		/// </summary>
		[SerializeField]
		protected int _defaultInitialCapacity = 1;

		[SerializeField]
		protected int _defaultAdditionalCapacity = 1;

		/// <summary>
		/// Looks the pool up through the item's own key, so an item returns to the pool matching
		/// its CollectionKey.
		/// </summary>
		public void ReleaseItem(TItem item)
		{
			ReleaseItem(item.CollectionKey, item);
		}

		/// <summary>
		/// Later edits to _prefabs are not seen, because the map is built on the first call and
		/// reused afterwards.
		/// </summary>
		protected override Dictionary<TKey, TItem> getPoolsPrefabs()
		{
			return _prefabsDic ?? (_prefabsDic = createPrefabsDic(_prefabs));
		}

		protected override int getPullInitialCapacity(TKey key)
		{
			return _defaultInitialCapacity;
		}

		protected override int getPullAdditionalCapacity(TKey key)
		{
			return _defaultAdditionalCapacity;
		}

		/// <summary>
		/// Logs and skips null entries and repeated keys, so the first prefab for a key wins.
		/// Example: [A(key x), null, B(key x)] gives {x: A} and two error logs.
		/// </summary>
		private Dictionary<TKey, TItem> createPrefabsDic(List<TItem> prefabsList)
		{
			var dic = new Dictionary<TKey, TItem>();
			foreach (var item in prefabsList) {
				if (item == null) {
					Debug.LogError(string.Format("Warning! SimpleMultitypedListInitPoolController<{0}>.createPrefabsDic() - NULL prefab", typeof(TItem)));
					continue;
				}
				if (dic.ContainsKey(item.CollectionKey)) {
					Debug.LogError(string.Format("Warning! SimpleMultitypedListInitPoolController<{0}>.createPrefabsDic() - dublicate prafab with key '{1}", typeof(TItem), item.CollectionKey));
					continue;
				}
				dic.Add(item.CollectionKey, item);
			}
			return dic;
		}
	}
}
