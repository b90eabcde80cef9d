/*
 * Tracks whether the banner is shown, passes changes on to the ad manager and tells subscribers
 * about them. A premium account can hide the banner but never show it.
 */
using Hive.IO.StorageFiles;

namespace PixelArt
{
    public static class Banner
    {
        public delegate void OnChangeHandler(bool value);
        public static OnChangeHandler OnChangeShowed = null;

        private static bool _isShowed;
        public static bool IsShowed
        {
            get { return _isShowed; }
            set
            {
                // Setting the same value again does nothing, so the manager and OnChangeShowed
                // hear only real changes.
                if (_isShowed != value)
                {
                    // A show request from a premium account is dropped without raising
                    // OnChangeShowed, and the value stays false.
                    if (value && StorageFileSingleton<GameData>.Instance.PremiumAccount) return;
					
                    _isShowed = value;
                    if (_isShowed)
						Hive.PellaVik.AdvertisingManager.Instance.ShowBanner();
                    else
						Hive.PellaVik.AdvertisingManager.Instance.HideBanner();
                    if (OnChangeShowed != null) OnChangeShowed(value);
                }
            }
        }

        /// <summary>
        /// Subscribes to premium changes and applies the current state at once. The app calls this
        /// once at launch.
        /// </summary>
        public static void Init()
        {
            var gameData = StorageFileSingleton<GameData>.Instance;

            gameData.OnPremiumAccountChanged += RebuildPremiumAccount;
            RebuildPremiumAccount(gameData.PremiumAccount);
        }

        private static void RebuildPremiumAccount(bool enabled)
        {
            // Only hides. Losing premium does not bring the banner back until IsShowed is set to
            // true again.
            if (enabled) IsShowed = false;
        }
    }
}
