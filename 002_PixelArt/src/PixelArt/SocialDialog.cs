/*
 * Dialog that sends the player to a social media page. The social button opens the given URLs and
 * closes with POSITIVE two seconds later, while the close button returns NEGATIVE. With no network
 * it shows an error and closes with NEGATIVE instead. The URLs arrive as the dialog data passed to
 * Show and are stored in OnLoaded.
 */
using System.Collections;
using Hive;
using Hive.PellaVik;
using SmartLocalization;
using UnityEngine;

namespace PixelArt
{
    public class SocialDialog : Dialog
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _socialButton;

        private string[] _urls;

        public static void Show(string[] urls, DialogHandler result = null)
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(
                "SocialDialog",
                urls,
                result,
                "CANCELED", null, null);
            DialogManager.Instance.QueueDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            _closeButton.OnPressed += (sender, args) => Close("NEGATIVE");
            _socialButton.OnPressed += (sender, args) => { OpenURLAndClose(); };
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);
            _urls = (string[]) data;
        }

        private void OpenURLAndClose()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MessageScreen.Show(LanguageManager.Instance.GetTextValue("Common.NoInternetConnection"),
                    MessageType.Error,
                    () => { Close("NEGATIVE"); });
                return;
            }

            AutoResetCrossPromoSuppressionStrategy strategy =
                new AutoResetCrossPromoSuppressionStrategy {SuppressUntilAppResume = true};
            // Holds back cross-promo until the app resumes from the opened page.
            AdvertisingManager.Instance.SuppressCrossPromo(strategy);

            LLSocialMediaSubscriber.OpenUrlForPlacement(_urls);

            StartCoroutine(FakeConfirm());
        }

        /// <summary>
        /// Confirms after a fixed two seconds behind a wait screen; it does not check what the
        /// player did on the page.
        /// </summary>
        private IEnumerator FakeConfirm()
        {
            WaitScreen.Show();
            yield return new WaitForSeconds(2);
            WaitScreen.Hide();
            Close("POSITIVE");
        }
    }
}
