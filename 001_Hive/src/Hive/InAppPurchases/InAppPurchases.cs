/*
 * Billing front. Run keeps the products catalogue from the settings (read-only from then on) and,
 * when asked, requests the products' data at once. Requests, purchases and restores go to the
 * store (Billing.BillingStore.Current) and their results to the caller's handler; a purchase
 * result goes to the billing join point as well. What the store reports about the auto-renewable
 * subscriptions (active or not, purchase date) is applied to the products: SubscriptionsChanged
 * then tells the new state, and SubscriptionRenewed tells a known subscription that the store
 * reports bought again at a later date.
 */
using System;
using System.Collections.Generic;
using Billing;
using Hive.AopParadigm;
using Hive.InAppPurchases.Aop.JoinPoints;

namespace Hive.InAppPurchases
{
    public static class InAppPurchases
    {
        private static InAppProductsCollection _products = new InAppProductsCollection();

        public static event Action<InAppProduct[]> SubscriptionsChanged;

        public static event InAppEventHandler SubscriptionRenewed;

        /// <summary>
        /// Auto-renewable subscriptions of the catalogue, in catalogue order.
        /// </summary>
        public static InAppProduct[] Subscriptions
        {
            get
            {
                var result = new List<InAppProduct>();
                foreach (var product in _products)
                {
                    if (product.ProductType == InAppProductType.AutoRenewableSubscription)
                    {
                        result.Add(product);
                    }
                }
                return result.ToArray();
            }
        }

        public static void Run(InAppPurchasesExtension settings)
        {
            _products = settings.Products;
            _products.ReadOnly = true;

            if (settings.RequestProductsDataOnStartup && _products.Count > 0)
            {
                RequestProductsData(_products.ToArray(), null);
            }
        }

        /// <summary>
        /// Asks the store for the products' prices and state; the products the store describes
        /// become Available. The handler gets the result with the requested products.
        /// </summary>
        public static void RequestProductsData(InAppProduct[] products, InAppEventHandler handler)
        {
            var identifiers = Array.ConvertAll(products, p => p.Identifier);
            BillingStore.Current.RequestProducts(identifiers, (code, data) =>
            {
                if (code == InAppResultCodes.Ok && data != null)
                {
                    var renewed = new List<InAppProduct>();
                    var subscriptionsUpdated = false;
                    foreach (var item in data)
                    {
                        var product = Array.Find(products, p => p.Identifier == item.Identifier);
                        if (product == null)
                        {
                            continue;
                        }
                        product.State = InAppProductState.Updated;
                        product.FormattedPrice = item.FormattedPrice;
                        if (product.ProductType == InAppProductType.AutoRenewableSubscription)
                        {
                            subscriptionsUpdated = true;
                            var knownDate = product.SubscriptionPurchasingDate;
                            ApplyOwnership(product, item);
                            if (product.SubscriptionActive && knownDate.HasValue && product.SubscriptionPurchasingDate > knownDate)
                            {
                                renewed.Add(product);
                            }
                        }
                    }
                    if (subscriptionsUpdated)
                    {
                        RaiseSubscriptionsChanged();
                    }
                    if (renewed.Count > 0 && SubscriptionRenewed != null)
                    {
                        SubscriptionRenewed(null, new InAppEventArgs(InAppResultCodes.Ok, renewed.ToArray()));
                    }
                }
                if (handler != null)
                {
                    handler(null, new InAppEventArgs(code, products));
                }
            });
        }

        /// <summary>
        /// Buys the product. Only a paid purchase changes the product; the result goes to the
        /// handler and to the billing join point.
        /// </summary>
        public static void PurchaseProduct(InAppProduct product, string payload, InAppEventHandler handler)
        {
            BillingStore.Current.Purchase(product.Identifier, payload, (code, data) =>
            {
                if (code == InAppResultCodes.Ok && data != null && product.ProductType == InAppProductType.AutoRenewableSubscription)
                {
                    ApplyOwnership(product, data);
                    RaiseSubscriptionsChanged();
                }
                var args = new InAppEventArgs(code, new[] { product });
                if (handler != null)
                {
                    handler(null, args);
                }
                AOP.AdviceBilling.OnBillingProductPurchase(args);
            });
        }

        /// <summary>
        /// Asks the store for the purchases owned. On success the catalogue's subscriptions are
        /// active exactly when restored, and the handler gets the restored catalogue products.
        /// </summary>
        public static void RestorePurchases(InAppEventHandler handler)
        {
            BillingStore.Current.Restore((code, data) =>
            {
                var restored = new List<InAppProduct>();
                if (code == InAppResultCodes.Ok && data != null)
                {
                    foreach (var item in data)
                    {
                        var product = _products.Find(item.Identifier);
                        if (product != null && item.Owned)
                        {
                            restored.Add(product);
                        }
                    }
                    var subscriptions = Subscriptions;
                    foreach (var subscription in subscriptions)
                    {
                        var item = Array.Find(data, d => d.Identifier == subscription.Identifier);
                        ApplyOwnership(subscription, item ?? new StoreProduct { Identifier = subscription.Identifier });
                    }
                    if (subscriptions.Length > 0)
                    {
                        RaiseSubscriptionsChanged();
                    }
                }
                if (handler != null)
                {
                    handler(null, new InAppEventArgs(code, restored.ToArray()));
                }
            });
        }

        private static void ApplyOwnership(InAppProduct product, StoreProduct item)
        {
            if (product.ProductType != InAppProductType.AutoRenewableSubscription)
            {
                return;
            }
            product.SubscriptionActive = item.Owned;
            if (item.PurchaseDate.HasValue)
            {
                product.SubscriptionPurchasingDate = item.PurchaseDate;
            }
        }

        private static void RaiseSubscriptionsChanged()
        {
            if (SubscriptionsChanged != null)
            {
                SubscriptionsChanged(Subscriptions);
            }
        }
    }
}
