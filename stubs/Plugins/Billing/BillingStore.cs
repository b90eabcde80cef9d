// Stand-in for the platform store's connection: the store the front talks to. It is the unpaid
// store; only test code replaces it, and a reset of the player loop puts the unpaid one back.
using UnityEngine;

namespace Billing
{
    public static class BillingStore
    {
        static BillingStore()
        {
            PlayerLoop.Resetting += () => Current = new UnpaidStore();
        }

        public static IStore Current { get; set; } = new UnpaidStore();
    }
}
