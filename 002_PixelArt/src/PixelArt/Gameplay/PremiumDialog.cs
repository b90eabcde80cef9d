/*
 * Subscription offer dialog. Show does nothing for premium accounts. Otherwise it suppresses
 * cross-promotion, queues the dialog with the subscriber type as data, and on close releases the
 * suppression, logs the chosen offer and forwards the result. OnLoaded decides from the scene name
 * whether this is a startup dialog, and Start uses that flag to attach purchase analytics to the
 * four product items, so OnLoaded must run before Start. Purchases, restore and cancel close the
 * dialog with one of the result strings below, POSITIVE or NEGATIVE.
 */
using Hive;
using Hive.Json;
using Hive.PellaVik;
using Hive.Market;
using Hive.Market.UI;
using SmartLocalization;
using UnityEngine;
using SubscriberType = Analytics.SubscriberType;


namespace PixelArt.Gameplay
{
    public class PremiumDialog : Dialog
    {
        public GameObject FreeRoot;
        public TextLabel Title;
        public Hive.RectGraphics.TkSprite Icon;
        public Transform CloseButton;
        public Transform RestoreMessage;
        /// <summary>
        /// When true, and a banner is showing, Start moves the close button and restore message
        /// down.
        /// </summary>
        public bool FixButtonPositions;


        public ProductItem _freeProductItem;
        public ProductItem _weekProductItem;

        public ProductItem _monthProductItem;
        public ProductItem _yearProductItem;

        [SerializeField]
        private MultiplyLocalized _termsOfUseLocalized;

        /// <summary>
        /// The close callback logs FREE_RESULT as Monthly, SMALL_RESULT as Weekly and BIG_RESULT as
        /// Year. Any other result, such as POSITIVE from a restore or NEGATIVE, is logged as
        /// Closed.
        /// </summary>
        public const string FREE_RESULT = "Free";
        public const string SMALL_RESULT = "Small";
        public const string BIG_RESULT = "Big";

        private SubscriberType _subscriberType;

        /// <summary>
        /// Set in OnLoaded and checked by every analytics hook, so plain premium dialogs send no
        /// startup-dialog events.
        /// </summary>
        private bool _startupSubscription;

        public static void Show(string scene, SubscriberType type, DialogHandler result = null)
        {
            if ( GameData.Instance.PremiumAccount )
                return;

            // A new suppression is created for each Show. It is released first in the close
            // callback, so it ends whatever the result.
            var cps = new ManualCrossPromoSuppressionStrategy(true);
            SingletonMonoBehaviour<AdvertisingManager>.Instance.SuppressCrossPromo(cps);

            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(scene, type, (s, res) =>
                {
                    cps.Release();
                    // The analytics are logged before the caller's handler runs.
                    switch (res)
                    {
                        case FREE_RESULT:
                            Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Monthly);
                            break;

                        case SMALL_RESULT:
                            Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Weekly);
                            break;
                        case BIG_RESULT:
                            Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Year);
                            break;
                        default:
                            Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Closed);
                            break;
                    }
                    if (result != null)
                        result(s, res);
                });
            DialogManager.Instance.QueueDialog(intention);
        }

        private static string ChangeTermsOfUseText( string text )
        {
            // Fills the {0} placeholder with a fixed store name. A text with a higher placeholder
            // such as {1} would make string.Format throw FormatException.
            return string.Format( text, "Google" );
        }

        protected override void Start()
        {
            base.Start();

            // Once the free premium has been consumed, its whole section stays hidden.
            if (GameData.Instance.FreePremiumConsumed)
            {
                FreeRoot.SetActive(false);
            }

            var profile = AppProfile.Instance;
            Title.Text = profile.ProductName;

            Icon.SetSprite("pb_title_icon");
            Icon.SetNativeSize();

            // 250 where iPhone.IsIPhoneX is true, otherwise 160, and 0 unless FixButtonPositions
            // is on and a banner is showing. Both transforms move down by that many local units.
            float offsetY = FixButtonPositions && SingletonMonoBehaviour<AdvertisingManager>.Instance.IsBannerShowing
                ? iPhone.IsIPhoneX
                    ? 250
                    : 160
                : 0;
            if (offsetY != 0)
            {
                CloseButton.localPosition += Vector3.down * offsetY;
                RestoreMessage.localPosition += Vector3.down * offsetY;
            }

            // Exactly one of the free and weekly items is active: the free one when a trial is
            // available, otherwise the weekly one.
            _freeProductItem.gameObject.SetActive(SubscriptionMan.TrialSubscriptionAvailable);
            _weekProductItem.gameObject.SetActive(!SubscriptionMan.TrialSubscriptionAvailable);

            // Handlers are attached only for startup dialogs, so purchase events from other scenes
            // are never observed.
            if (_startupSubscription)
            {
                _freeProductItem.OnStartGet += OnBeforePurchasing;
                _freeProductItem.OnSucceeded += OnPurchaseSucceeded;

                _weekProductItem.OnStartGet += OnBeforePurchasing;
                _weekProductItem.OnSucceeded += OnPurchaseSucceeded;

                _monthProductItem.OnStartGet += OnBeforePurchasing;
                _monthProductItem.OnSucceeded += OnPurchaseSucceeded;

                _yearProductItem.OnStartGet += OnBeforePurchasing;
                _yearProductItem.OnSucceeded += OnPurchaseSucceeded;
            }

            // The formatter is assigned before UpdateText runs, so the refreshed text passes
            // through ChangeTermsOfUseText.
            _termsOfUseLocalized.PrepareText = ChangeTermsOfUseText;
            _termsOfUseLocalized.UpdateText();
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            // Only the FirstPremiumDialog and ForcePremiumDialog scenes count as startup dialogs.
            _startupSubscription = Intention.Name == "FirstPremiumDialog" || Intention.Name == "ForcePremiumDialog";
            // Unboxing cast: data must be a boxed SubscriberType. null would throw
            // NullReferenceException and any other type InvalidCastException. Show always passes
            // the type.
            _subscriberType = (SubscriberType) data;

            if (_startupSubscription)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnShow();
            }

        }

        private void OnBeforePurchasing()
        {
            if (_startupSubscription)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnPurchasing();
            }
        }

        private void OnPurchaseSucceeded()
        {
            if (_startupSubscription)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnPurchased();
            }
        }


        public void OnFreeConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, FREE_RESULT);
        }

        public void OnSmallConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, SMALL_RESULT);
        }
        public void OnBigConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, BIG_RESULT);
        }

        private void ConsumeResult(bool succeeded, string result)
        {
            // On success the purchase is logged for the stored subscriber type and the dialog
            // closes with the product's result. On failure a store error is shown and the dialog
            // stays open.
            if (succeeded)
            {
                Analytics.PurchaseHasCome(_subscriberType);
                Close(result);
            }
            else
                MessageScreen.Show(Messages.CannotConectToStrore, MessageType.Error);
        }

        public void Restore()
        {
            if (_startupSubscription)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnRestoringPurchases();
            }

            // Closes with POSITIVE only when the restore completed. If there was nothing to
            // restore or the restore failed, the dialog stays open after the message.
            Restore(res =>
            {
                if (res)
                {
                    if (_startupSubscription)
                    {
                        AnalyticsHelper.StartupSubscriptionDialog.OnRestoringComplete();
                    }
                    Close("POSITIVE");
                }
            });
        }
        /// <summary>
        /// Static, so it works without an open dialog. It shows one message each for Completed and
        /// NothingToRestore, an error for any other status, and reports true only for Completed.
        /// </summary>
        public static void Restore( System.Action<bool> cb )
        {
            SubscriptionMan.Instance.Restore( res =>
            {
                if ( res == PurchasesRestoreStatus.Completed )
                {
                    MessageScreen.Show( LanguageManager.Instance.GetTextValue( "Store.PurchasesRestored" ), MessageType.Info );
                }
                else if ( res == PurchasesRestoreStatus.NothingToRestore )
                {
                    MessageScreen.Show( LanguageManager.Instance.GetTextValue( "Store.NothingToRestore" ), MessageType.Info );
                }
                else
                {
                    MessageScreen.Show( LanguageManager.Instance.GetTextValue( "Store.PurchasesNotRestored" ), MessageType.Error );
                }
                if ( cb != null )
                    cb( res == PurchasesRestoreStatus.Completed );
            } );
        }

        public override void OnBackButtonPressed()
        {
            Cancel();
        }

        public void Cancel()
        {
            // The skip event is sent only for startup dialogs. The NEGATIVE result is logged as
            // Closed by Show's callback.
            if (_startupSubscription)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnSkip();
            }
            Close("NEGATIVE");
        }

        public void OpenAutoRenewableSubscriptionPage()
        {
            Application.OpenURL("https://www.publisher.example/auto-renewable-subscription-pixel-builder-android/");
        }

        public void OpenPrivacyPolicy()
        {
            Application.OpenURL("https://www.publisher.example/privacy-policy/");
        }

        public void OpenTermsOfUse()
        {
            Application.OpenURL("https://www.publisher.example/terms-of-use/");
        }
    }

}
