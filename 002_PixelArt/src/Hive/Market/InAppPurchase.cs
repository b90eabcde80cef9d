/*
 * Store-backed purchase. The constructor registers the product data with the in-app products
 * collection, Load requests its store data, and Get runs the store purchase and consumes the
 * product on success. Restore re-grants the product when its identifier is among the restored
 * ones. One in-progress flag is shared by Load and Get, so neither starts while the other is
 * pending.
 */
using System;
using System.Collections.Generic;
using Hive.InAppPurchases;
using PixelArt;

namespace Hive.Market
{
	public class InAppPurchase : Purchase
	{
		private InAppProduct _productData;

		private bool _requestInProgress;
        /// <summary>
        /// Must equal the tag InAppRestoreService reports, since Restore looks up identifiers under
        /// this key.
        /// </summary>
        public const string RESTORE_TAG = "IN_APP";

        public InAppPurchase(string key, Product product, InAppProductsCollection collection, InAppProduct productData) : base(key, product)
		{
            _productData = productData;
            collection.Add(productData);
        }

		public static Purchase Create(string key, Product product, InAppProductsCollection collection, InAppProduct productData)
		{
			return new InAppPurchase(key, product, collection, productData);
		}
		
		public override bool IsLoaded
		{
			get { return _productData != null && _productData.State == InAppProductState.Available; }
		}

		public override string Price
		{
			get { return IsLoaded ? _productData.FormattedPrice : string.Empty; }
		}

		public override void Load(Action cb)
		{
			// Both the loaded and the busy case call back at once. In the busy case, the callback
			// runs before the pending request finishes, and ProductItem then reads the loaded
			// state as it is at that moment.
			if (IsLoaded == true || _requestInProgress == true)
			{
				if (cb != null)
				{
					cb();
				}
				return;
			}

			_requestInProgress = true;
			// Calls back whatever the outcome; callers learn whether loading succeeded only by
			// rereading IsLoaded.
			var header = new InAppEventHandler((sender, args) => {
				_requestInProgress = false;
				UnityEngine.Debug.Log(args.ToString());
				if (cb != null)
				{
					cb();
				}
			});

			InAppPurchases.InAppPurchases.RequestProductsData(new []{ _productData}, header);
		}

		public override void Get(Action<bool> cb)
		{
			if (IsLoaded == false || _requestInProgress)
			{
                if (cb != null)
                    cb(false);
                return;
            }

            if (_productData.State != InAppProductState.Available)
            {
                if (cb != null)
                    cb(false);
                Load(null);
                return;
            }

			_requestInProgress = true;

			// Cross-promo is suppressed for the duration of the purchase and released in the store
			// callback.
			var cps = new Hive.PellaVik.ManualCrossPromoSuppressionStrategy(true);
			Hive.PellaVik.AdvertisingManager.Instance.SuppressCrossPromo(cps);

			InAppPurchases.InAppPurchases.PurchaseProduct(_productData, SubscriptionMan.GetPayload(), (sender, args)=> {
				cps.SuppressManually = false;
				_requestInProgress = false;

				// Analytics are sent only for the LLSdk product type, but any successful purchase
				// consumes the product before the caller hears the result.
				if (args.Succeeded == true)
				{
                    var prod = _productData as Hive.PellaVik.LLInAppProduct ;
                    if (prod != null)
                        Hive.PellaVik.AnalyticsHelper.OnPurchase(prod, args);
                    Product.Consume();
				}

				if (cb != null)
				{
					cb(args.Succeeded);
				}
			});
		}

        public override void Restore(Dictionary<string, List<string>> data)
        {
            List<string> ids;
            if (data.TryGetValue(RESTORE_TAG, out ids))
            {
                // Skipped when the product is already owned, so a repeated restore does not grant
                // twice for products that report ownership.
                if (ids.Contains(_productData.Identifier) && Product.IsConsumed == false)
                    Product.Consume(true);
            }
        }
    }
}
