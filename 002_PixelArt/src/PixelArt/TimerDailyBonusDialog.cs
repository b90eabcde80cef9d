/*
 * Countdown dialog for the daily bonus model. It previews the model and shows either an OK button
 * or a notification subscription. When a rewarded video is ready, it lets the player watch one to
 * speed up or claim the bonus. Refresh polls DailyBonus every frame: it swaps save-time for
 * got-it-now once TimeLeftLessBoost turns true, and closes the dialog when the timer reaches zero.
 * A watched video unlocks the boost and returns to the main menu behind a white mask.
 */
using System;
using Hive;
using Hive.IO.StorageFiles;
using PixelArt.D3;
using UnityEngine;

namespace PixelArt
{
    public class TimerDailyBonusDialog : Dialog
    {
        [SerializeField] private VoxelModelPreview _modelPreview;
        [SerializeField] public ButtonHandler _okButton;
        [SerializeField] public ButtonHandler _subscribeButton;
        [SerializeField] public ButtonHandler _saveTimeButton;
        [SerializeField] public ButtonHandler _gotItNowButton;

        public static void Show()
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(
                "TimerDailyBonusDialog",
                null,
                null,
                "CANCELED", null, null);
            DialogManager.Instance.QueueDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            // Players already subscribed to the daily notification get OK; others get Subscribe.
            var hasSubscribe = StorageFileSingleton<GameData>.Instance.DailyLocalNotification;
            _okButton.gameObject.SetActive(hasSubscribe);
            _okButton.OnPressed.AddListener(Close);

            _subscribeButton.gameObject.SetActive(!hasSubscribe);
            _subscribeButton.OnPressed.AddListener(Subscribe);

            // Save-time and got-it-now are split by TimeLeftLessBoost and share OnClickSaveTime.
            // Both need an unboosted bonus and a ready video.
            _saveTimeButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable && !DailyBonus.TimeLeftLessBoost);
            _saveTimeButton.OnPressed.AddListener(OnClickSaveTime);

            _gotItNowButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable && DailyBonus.TimeLeftLessBoost);
            _gotItNowButton.OnPressed.AddListener(OnClickSaveTime);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);
            _modelPreview.LoadModel(DailyBonus.Id);

            StartCoroutine(Refresh());
        }

        private System.Collections.IEnumerator Refresh()
        {
            while (!DailyBonus.TimeLeftLessBoost)
                yield return null;

            // Past the threshold only got-it-now can remain, rechecked against the current boost
            // and video state.
            _saveTimeButton.gameObject.SetActive(false);
            _gotItNowButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable);

            while (DailyBonus.TimeLeft != TimeSpan.Zero)
                yield return null;

            // Closes without a result once the timer has run out.
            Close();
        }

        private void Subscribe()
        {
            LocalNotifications.RequestPermissions();

            StorageFileSingleton<GameData>.Instance.DailyLocalNotification = true;
            Close();
        }

        private void OnClickSaveTime()
        {
            // A false return means no video was shown, so the player gets an error message
            // instead.
            if (Ads.TryShowRewardVideo("ForceTimeDaily", OnShownRewardVideo))
                return;

            MessageScreen.Show(SmartLocalization.LanguageManager.Instance.GetTextValue("Message.VideoNotAvailable"), MessageType.Error);
        }

        public void OnShownRewardVideo(bool watched)
        {
            if (!watched)
                return;

            DailyBonus.BoostUnlock();

            // Hides both buttons right after the unlock so neither can be pressed again while the
            // mask plays.
            _saveTimeButton.gameObject.SetActive(false);
            _gotItNowButton.gameObject.SetActive(false);

            WhiteMask.Instance.Show(0, () =>
            {
                Close();
                // The menu switch is skipped when no main menu screen exists.
                if (MainMenu.MainMenuScreen.Instance != null)
                    MainMenu.MainMenuScreen.Instance.SwitchTo("MainMenu");
            });
        }
    }
}
