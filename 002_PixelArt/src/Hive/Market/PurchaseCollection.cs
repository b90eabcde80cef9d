/*
 * Holds one shared registry of purchases looked up by key, plus a list of restore services.
 * Restore asks each service in registration order for its restored identifiers, waiting for each
 * callback before asking the next. It collects the results into a dictionary keyed by each
 * service's tag, then hands that whole dictionary to every purchase so each can decide whether to
 * re-grant itself.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Hive.Market
{
	public class PurchaseCollection
	{
		private static PurchaseCollection _instance;

		private List<Purchase> _purchases = new List<Purchase>();
		
        private List<IRestoreService> _restoreServices = new List<IRestoreService>();
		
		public static PurchaseCollection Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PurchaseCollection();
				}

				return _instance;
			}
		}

		public void Add(Purchase purchase)
		{
			if (purchase == null)
				return;

			_purchases.Add(purchase);
		}

		public void AddRange(params Purchase[] purchases)
		{
			if (purchases == null)
				return;

			for (int i = 0; i < purchases.Length; i++)
			{
				if (purchases[i] == null)
					continue;
				
				_purchases.Add(purchases[i]);
			}
		}

        public void AddRestoreService(IRestoreService svc)
        {
            _restoreServices.Add(svc);
        }

		/// <summary>
		/// A linear search returns the first match, so with duplicate keys the earlier registration
		/// wins. An unknown key logs an error and gives null, which ProductItem treats as having no
		/// purchase.
		/// </summary>
		public Purchase Find(string key)
		{
			for (int i = 0; i < _purchases.Count; i++)
			{
				if (_purchases[i].Key == key)
					return _purchases[i];
			}

			Debug.LogErrorFormat("Key \"{0}\" not found", key);
			return null;
		}

        public void Restore(Action cb)
        {
            var data = new Dictionary<string, List<string>>(_restoreServices.Count);

            GetRestoreDataRecursive(0, data, () => {
                for (var i = 0; i < _purchases.Count; i++)
                    _purchases[i].Restore(data);

                if (cb != null)
                    cb();
            });
        }

        private void GetRestoreDataRecursive(                    
                    int index,
                    Dictionary<string, List<string>> data,
                    Action cb)
        {
            if (cb == null)
                return;
            // With no services registered, cb runs straight away with an empty dictionary.
            if (index >= _restoreServices.Count)
            {
                cb();
                return;
            }
            // A service that never calls back stops the chain, so the purchases and cb are never
            // reached. Tags must differ between services, because Dictionary.Add throws on a
            // repeated key. A service reporting a null list adds nothing but still advances the
            // chain.
            _restoreServices[index].GetData((tag, identifiers)=>{
                if (!string.IsNullOrEmpty(tag) && identifiers != null)
                    data.Add(tag, new List<string>(identifiers));
                index++;
                if (index < _restoreServices.Count)
                    GetRestoreDataRecursive(index, data, cb);
                else
                    cb();
            });         
        }
	}
}
