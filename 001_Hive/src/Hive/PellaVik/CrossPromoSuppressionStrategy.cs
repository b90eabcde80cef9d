namespace Hive.PellaVik
{
    /// <summary>
    /// Rule that keeps the cross-promo (and the subscriptions offer after it) from showing.
    /// AdvertisingManager asks Suppressed before showing and tells the strategy about the app's
    /// pause and resume, so a strategy may change its state around them.
    /// </summary>
    public abstract class CrossPromoSuppressionStrategy
    {
        public abstract bool Suppressed { get; }

        /// <summary>
        /// Called when the app goes to the background.
        /// </summary>
        public virtual void OnPause()
        {
        }

        /// <summary>
        /// Called when the app comes back, before AdvertisingManager decides on the cross-promo.
        /// </summary>
        public virtual void OnBeforeResume()
        {
        }

        /// <summary>
        /// Called when the app comes back, after AdvertisingManager has decided on the cross-promo.
        /// </summary>
        public virtual void OnAfterResume()
        {
        }
    }
}
