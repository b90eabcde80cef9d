/*
 * Settings dialog that fills its title and version from the app profile, shows or hides buttons by
 * premium status, taptic availability and privacy availability, and opens links or other dialogs
 * from its button handlers. Opening terms and privacy first checks reachability, blocks touch
 * input while the address is fetched, and opens it with cross-promo suppressed until the app
 * resumes.
 */
using Hive;
using Hive.PellaVik;
using PixelArt.Gameplay;
using UnityEngine;
using UnityEngine.Networking;

namespace PixelArt.MainMenu
{
    public class SettingsDialog : Dialog
    {
        [SerializeField] private TextLabel _title;
        [SerializeField] private TextLabel _version;
        public GameObject ProButtonRoot;
        public Transform CloseButton;
        public GameObject TapticButton;
        [SerializeField] private GameObject _termsAndPrivacyButton;

        protected override void Start()
        {
            base.Start();

            _title.Text = AppProfile.Instance.ProductName;
            if (GameData.Instance.PremiumAccount)
            {
                ProButtonRoot.SetActive(false);
            }

            _version.Text = string.Format("v {0}", AppProfile.Instance.ProductVersion);

            // Moves the close button down while a banner shows: 250 units when iPhone.IsIPhoneX is
            // true, otherwise 160.
            float offsetCloseButton = AdvertisingManager.Instance.IsBannerShowing ? (iPhone.IsIPhoneX ? 250 : 160) : 0;
            if (offsetCloseButton != 0)
            {
                CloseButton.localPosition += Vector3.down * offsetCloseButton;
            }

            TapticButton.SetActive(iPhone.IsTapticAvailable);

            _termsAndPrivacyButton.SetActive(LLPrivacyManager.Instance.IsPrivacyButtonAvailable);
        }

        /// <summary>
        /// Opens the dialog registered as "Settings" with animated in and out transitions.
        /// </summary>
        public static void Show()
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Settings");
            DialogManager.Instance.OpenDialog(intention);
        }

        public void Restore()
        {
            // The empty callback means the restore result is not handled here.
            PremiumDialog.Restore(delegate { });
        }

        public void ClickPro()
        {
            // Closes itself before opening the premium dialog.
            Close();
            PremiumDialog.Show("PremiumDialog", Analytics.SubscriberType.Standart);
        }

        public void ShowPrivacyPolicy()
        {
            Application.OpenURL("https://www.studio.example/privacy-policy/");
        }

        public void ToTutorial()
        {
            Tutorial.ToTutorial(Close);
        }

        public void OpenTermsAndPrivacy()
        {
            AnalyticsHelper.OnClickTermsAndPrivacy();

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MessageScreen.Show(SmartLocalization.LanguageManager.Instance.GetTextValue(
                        "Common.NoInternetConnection"),
                    MessageType.Error);
                return;
            }

            // Touch input is turned back on inside the callback whether or not the fetch
            // succeeded.
            Game.Instance.ActiveTouch = false;

            LLPrivacyManager.Instance.GetTermsAndPolicyURI(delegate(bool success, string url) {
                Game.Instance.ActiveTouch = true;
                if (success)
                {
                    var autoResetStrategy = new AutoResetCrossPromoSuppressionStrategy
                    {
                        SuppressUntilAppResume = true
                    };
                    AdvertisingManager.Instance.SuppressCrossPromo(autoResetStrategy);
                    Application.OpenURL(url);
                }
                else
                {
                    MessageScreen.Show(SmartLocalization.LanguageManager.Instance.GetTextValue(
                        "Common.SomethingWentWrong"), MessageType.Error);
                }
            });
        }
    }
}
