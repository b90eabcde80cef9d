/*
 * Offers a booster in a dialog. Show passes the booster as the dialog data, and OnLoaded builds
 * localisation keys from its NameKey. Start pops the cancel button in after a delay.
 * OnVideoComplete plays two booster animations toward the gameplay screen's Bomb and Magic, and
 * the first one's completion closes the dialog as POSITIVE. Cancel and the back button shrink the
 * cancel button and close as NEGATIVE.
 */
using Hive;
using LayoutControl;
using Tween;
using PixelArt.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.Gameplay
{
    public class BoosterDialog : Dialog
    {
        public GetBoosterAnimator[] BoosterView;
        public Localized CaptionView;
        public Localized DescriptionView;
        public Transform CancelButton;

        private Booster _booster;

        public static void Show(string message, Booster booster, DialogHandler result = null)
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("BoosterDialog", booster, result);
            DialogManager.Instance.OpenDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            // X and Y start at 0 with Z kept at 1. The tween then waits 2 seconds and grows the
            // button to full scale over 0.7 seconds with an exponential ease-out.
            CancelButton.localScale = new Vector3(0, 0, 1);
            CancelButton.RunTween(new Sequence(new Delay(2), new EaseExponentialOut(new ScaleTo(1, 0.7f, Axes.XYZ))));
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);
            _booster = data as Booster;
            // Without a booster the labels keep their existing keys.
            if (_booster == null)
            {
                return;
            }
            if (CaptionView != null)
            {
                // For example, a NameKey of Bomb gives Boosters.Bomb here and
                // Boosters.BombDescription below.
                CaptionView.LocalizationKey = string.Format("Boosters.{0}", _booster.NameKey);
            }
            if (DescriptionView != null)
            {
                DescriptionView.LocalizationKey = string.Format("Boosters.{0}Description", _booster.NameKey);
            }
        }

        public void OnVideoComplete()
        {
            // Only the first animation's callback closes the dialog, so the closing time follows
            // that animation. The cancel button is deactivated at once so it cannot be used while
            // the animation plays.
            BoosterView[0].Play(GameplayScreen.Instance.Bomb, () => Exit(true));
            BoosterView[1].Play(GameplayScreen.Instance.Magic, null);
            CancelButton.gameObject.SetActive(false);
        }

        public void OnPremiumClick()
        {
            UIHelper.ShowPremiumDialog(Analytics.SubscriberType.Standart);
            // Calls the parameterless Close instead of Exit, so neither result string is passed
            // and the cancel button is not shrunk.
            Close();
        }

        public override void OnBackButtonPressed()
        {
            Cancel();
        }

        #region Cancel

        public void Cancel()
        {
            Exit();
        }

        #endregion

        private void Exit(bool result = false)
        {
            HideCancelButton();
            // The result is POSITIVE only after the booster animation. Every other exit gives
            // NEGATIVE.
            Close(result ? "POSITIVE" : "NEGATIVE");
        }

        private void HideCancelButton()
        {
            // Stops the intro tween first, so a cancel during the 2-second delay is not overridden
            // by the grow animation.
            CancelButton.StopAllTweens();
            CancelButton.RunTween(new EaseExponentialOut(new ScaleTo(0, 0.6f, Axes.XYZ)));
        }
    }
}
