/*
 * Stack-backed object pool that grows on demand. Subclasses supply createItem and destroyItem.
 * Each lifecycle step goes through a virtual on* hook that raises the matching event, so
 * subclasses can add behavior before or after the handlers run.
 */
using System;
using System.Collections.Generic;

namespace Hive.Collections.Pools
{
	/// <summary>
	/// Hive Framework Standard Object Pools Implementation. object pool.
	/// </summary>
	public abstract class Pool<T> 
	{
		/// <summary>
		/// Holds only the items that are free; taken items are not tracked.
		/// </summary>
		protected Stack<T> _items;
		protected int _additionalCapacity;
		
		public event Action<T> OnCreate;
		public event Action<T> OnAfterTake;
		public event Action<T> OnBeforeRelease;
		public event Action<T> OnAfterRelease;
		public event Action<T> OnBeforeDestroy;
		
		protected abstract T createItem();
		protected abstract void destroyItem(T item);

		protected Pool(int additionalCapacity)
		{
			_items = new Stack<T>();
			_additionalCapacity = additionalCapacity;
		}

		protected virtual void onCreate(T item)
		{
			if (null != OnCreate)
				OnCreate(item);
		}

		protected virtual void onAfterTake(T item)
		{
			if (null != OnAfterTake)
				OnAfterTake(item);
		}

		protected virtual void onBeforeRelease(T item)
		{
			if (null != OnBeforeRelease)
				OnBeforeRelease(item);
		}

		protected virtual void onAfterRelease(T item)
		{
			if (null != OnAfterRelease)
				OnAfterRelease(item);
		}

		protected virtual void onBeforeDestroy(T item)
		{
			if (null != OnBeforeDestroy)
				OnBeforeDestroy(item);
		}
		
		/// <summary>
		/// Each new item is created, announced through onCreate, and only then pushed as free.
		/// </summary>
		public void IncreaseCapacity(int size)
		{
			for (int i = 0; i < size; i++) {
				var item = createItem();
				onCreate(item);
				_items.Push(item);
			}
		}
		
		/// <summary>
		/// When empty, the pool grows by _additionalCapacity first. With a value of zero or less
		/// nothing is added, and Stack.Pop throws on the empty stack.
		/// </summary>
		public T TakeItem()
		{
			if (_items.Count == 0)
				IncreaseCapacity(_additionalCapacity);

			var item = _items.Pop();
			onAfterTake(item);
			return item;
		}

		public void ReleaseItem(T item)
		{
			// A linear Contains check keeps an item that is already free from being pushed twice.
			// Items that never came from this pool are still accepted.
			if (!_items.Contains(item)) {
				onBeforeRelease(item);
				_items.Push(item);
				onAfterRelease(item);
			}
		}

		/// <summary>
		/// Destroys only the free items; items still taken are left alone.
		/// </summary>
		public void Clear()
		{
			while (_items.Count > 0) {
				var item = _items.Pop();
				onBeforeDestroy(item);
				destroyItem(item);
			}
		}
	}
}
