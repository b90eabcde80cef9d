/*
 * Restore service for store purchases. It asks the store to restore purchases and, while
 * cross-promo is suppressed, reports the restored product identifiers under the in-app tag, or
 * null on failure.
 */
using System;
using Hive.InAppPurchases;
using UnityEngine;
using UnityExtensions;

namespace Hive.Market
{
    public class InAppRestoreService : IRestoreService
    {
        public string Tag { get { return InAppPurchase.RESTORE_TAG; } }

        public void GetData(Action<string, string[]> cb)
        {
            // With no callback there is nobody to report to, so the store is never asked.
            if (cb == null)
                return;

            var cps = new Hive.PellaVik.ManualCrossPromoSuppressionStrategy(true);
            Hive.PellaVik.AdvertisingManager.Instance.SuppressCrossPromo(cps);

            InAppPurchases.InAppPurchases.RestorePurchases((sender, args) => {
                cps.SuppressManually = false;
                if (args.Succeeded == true)
                {
                    Debug.Log("RestorePurchases res Succeeded");
                    var prods = new string[args.Products.Length];
                    for (var i = 0; i < args.Products.Length; i++)
                    {
                        prods[i] = args.Products[i].Identifier;
                        Debug.LogFormat("Restored: {0}", prods[i]);
                    }
                    cb(this.Tag, prods);
                }
                else
                {
                    // Null identifiers make PurchaseCollection skip this tag while still moving on
                    // to the next service.
                    cb(this.Tag, null);
                }
            });
        }
    }
}
