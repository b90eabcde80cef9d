/*
 * Pool of MonoBehaviour prefab instances created under a container GameObject. When _changeActive
 * is set, free items are kept inactive and are switched on as they are taken. Each instance is
 * named after the prefab with a running counter.
 */
using UnityEngine;

namespace Hive.Collections.Pools
{
	/// <summary>
	/// Hive Framework Standard Object Pools Implementation. Prefab pool.
	/// </summary>
	public class PrefabPool<T>: Pool<T> where T : MonoBehaviour
	{
		private readonly T _itemPrefab;
		private readonly GameObject _container;
		private bool _changeLayer;
		private bool _changeActive;
		private int _instancesCount;

		public PrefabPool(
			T itemPrefab, 
			GameObject container, 
			bool changeActive, 
			bool changeLayer, 
			int additionalCapacity)
				:base(additionalCapacity)
		{
			_itemPrefab = itemPrefab;
			_container = container;
			_changeActive = changeActive;
			_changeLayer = changeLayer;
		}

		/// <summary>
		/// Activates the object before the base raises OnAfterTake, so handlers see it active.
		/// </summary>
		protected override void onAfterTake(T item)
		{
			if (_changeActive && item != null)
				item.gameObject.SetActive(true);
			base.onAfterTake(item);
		}

		/// <summary>
		/// Handlers run while the object is still active, and it is deactivated afterwards.
		/// </summary>
		protected override void onBeforeRelease(T item)
		{
			base.onBeforeRelease(item);
			if (_changeActive)
				item.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Returns null when instantiation fails; the base pool still pushes that result.
		/// </summary>
		protected override T createItem()
		{
			var item = Helpers.PrefabHelper.Instantiate<T>(_itemPrefab, _container, _changeLayer);
			
			if (item == null) {
				Debug.LogError(string.Format("PrefabPool.createItem<{0}>() - could not create item", typeof(T)));
				return null;
			}
			if (_changeActive)
				item.gameObject.SetActive (false);
			// Example: for a prefab named "Cell", the instances are named "Cell_0", "Cell_1" and
			// so on; the counter never resets.
			item.name = string.Format("{0}_{1}", _itemPrefab.name, _instancesCount++);
			return item;
		}
		
		/// <summary>
		/// Destroys the whole GameObject, not just the component.
		/// </summary>
		protected override void destroyItem(T item)
		{
			GameObject.Destroy(item.gameObject);
		}
	}
}
