/*
 * ImagePreviewUI is the menu tile for one coloring: Init creates its preview, wires the buttons,
 * progress clearing and premium changes, and adds a daily bonus view or a free-ad mark when the
 * item needs one. A tap plays a short scale tween with touch input blocked, then PressComplete
 * picks one path from the lock state: subscription dialog, reward video, daily bonus dialog,
 * premium unlock, or going straight to gameplay. OnDestroy removes the handlers Init added.
 */
using PixelArt;
using SmartLocalization;
using System;
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.MainMenu
{
    public partial class ImagePreviewUI : MonoBehaviour
    {
        /// <summary>
        /// Fills as shown ads over blocking ads, so 1 of 3 reads "1/3".
        /// </summary>
        private const string formatFreeAd = "{0}/{1}";

        public Button StartGameplayButton;

        public Button DeleteButton;

        public Hive.RectGraphics.RectGraphic Background;

        public Transform previewObject;

        public GameObject DailyViewPrefab;

        protected Coloring _item;

        /// <summary>
        /// Created in Init; ClearColoring, OnProgressDelete and the premium checks in PressComplete
        /// all assume Init has run.
        /// </summary>
        protected ImagePreview _preview;

        private DailyItemUI _dailyView;
        private FreeAdMark _freeAdMark;

        public virtual void Init(Coloring item)
        {
            _item = item;
            _preview = ImagePreview.Create(item, previewObject);
            StartGameplayButton.OnPressed += OnPressed;

            if (DeleteButton != null)
                DeleteButton.OnPressed += OnDeleteButtonPressed;

            // A completed coloring takes its own background color; others keep the prefab's.
            if (_item.Data.State.IsCompleted())
                Background.Color = _item.Data.Background;

            _item.OnClearProgress += OnProgressDelete;

            if (_item.IsLockedDailyBonus)
                AddDailyBonusView();

            // The free-ad mark appears only while at least one ad remains to unlock the item.
            if (_item.CountRemainingAds > 0)
                AddFreeAdMark();

            Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.OnPremiumAccountChanged += PremiumAccountRebuild;
        }

        public bool ClearColoring()
        {
            return _preview.ClearColoring();
        }

        protected virtual void OnDeleteButtonPressed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Premium accounts see no ad mark; the mark is shown again if premium is lost.
        /// </summary>
        private void PremiumAccountRebuild(bool premium)
        {
            if (_freeAdMark != null)
                _freeAdMark.gameObject.SetActive(!premium);
        }

        private void AddFreeAdMark()
        {
            // Loaded from Resources on each call, then stretched over the whole tile.
            FreeAdMark prefab = Resources.Load<FreeAdMark>("Prefabs/MainMenu/FreeAdMark");
            _freeAdMark = Instantiate(prefab, transform);
            _freeAdMark.transform.FillParent();

            _freeAdMark.Label.Text = string.Format(formatFreeAd, _item.CountShownAds, _item.CountBlockingAds);
        }

        private void AddDailyBonusView()
        {
            GameObject obj = Instantiate(DailyViewPrefab, transform);
            obj.name = DailyViewPrefab.name;
            // Moves the daily view 500 units along negative z relative to its spawn position.
            obj.transform.localPosition += Vector3.back * 500;
            _dailyView = obj.GetComponent<DailyItemUI>();
            _dailyView.Init(_item);
        }

        /// <summary>
        /// The GameData handler is removed unconditionally; the item and button handlers are
        /// removed only when present, so a tile destroyed before Init finishes does not throw.
        /// </summary>
        private void OnDestroy()
        {
            Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.OnPremiumAccountChanged -= PremiumAccountRebuild;

            if (_item != null)
                _item.OnClearProgress -= OnProgressDelete;

            if (StartGameplayButton != null)
                StartGameplayButton.OnPressed -= OnPressed;

            if (DeleteButton != null)
                DeleteButton.OnPressed -= OnDeleteButtonPressed;
        }

        private void OnProgressDelete()
        {
            // Clearing progress resets the background to white and rebuilds the preview as
            // uncolored.
            Background.Color = Color.white;
            _preview.RebuildClearColoringView();
        }

        private void OnPressed(object sender, EventArgs e)
        {
            // Touch stays off until PressComplete, so a second tap cannot start a second tween or
            // dialog.
            global::Game.Instance.ActiveTouch = false;
            // Scales down to 0.93 over 0.12 s, back to 1 over 0.1 s, then runs PressComplete.
            transform.RunTween(new Tween.Sequence(
                new Tween.EaseExponentialOut(new Tween.ScaleTo(0.93f, 0.12f, Tween.Axes.All)),
                new Tween.EaseExponentialIn(new Tween.ScaleTo(1, 0.1f, Tween.Axes.All)),
                new Tween.InvokeAction(PressComplete)));
        }

        private void PressComplete()
        {
            global::Game.Instance.ActiveTouch = true;

            // The checks run in a fixed order, so an item locked several ways goes through the
            // first matching branch only.
            if (_item.IsLockedSubs)
            {
                SocialDialog.Show(_item.SubsUrls, (sender, result) =>
                {
                    // A positive answer unlocks the item permanently before entering gameplay.
                    if (result == "POSITIVE")
                    {
                        _item.Data.Unlocked = true;
                        ToGameplay();
                    }
                });
            }
            else if (_item.CountRemainingAds > 0)
            {
                // For an item with Id "cat01" the ID is "Itemcat01ByVideo".
                string purchaseID = string.Format("Item{0}ByVideo", _item.Id);
                bool shown = Ads.TryShowRewardVideo(purchaseID, OnShownRewardVideo);
                // When no video could be shown, an error message explains why instead.
                if (!shown)
                {
                    MessageScreen.Show(SmartLocalization.LanguageManager.Instance.GetTextValue("Message.VideoNotAvailable"), MessageType.Error);
                }
            }
            else if (_item.IsLockedDailyBonus)
            {
                // The item that is the current daily bonus shows the countdown dialog; other
                // daily-locked items show the info dialog.
                if (_item.Id == DailyBonus.Id)
                    TimerDailyBonusDialog.Show();
                else
                    InfoDailyBonusDialog.Show();
            }
            else if (_preview.IsLockByPremium)
            {
                // Without a rewarded video to offer, only the premium dialog is shown; otherwise
                // the unlock dialog lets the user choose.
                if (!Ads.IsRewardedVideoAvailable)
                {
                    UIHelper.ShowPremiumDialog(Analytics.SubscriberType.Standart);
                }
                else
                {
                    UnlockItemDialog.Show(_item.Id, _preview.PremiumMark, (sender, result) =>
                    {
                        if (result == "POSITIVE")
                            ToGameplay();
                    });
                }
            }
            else
            {
                ToGameplay();
            }
        }

        private void ToGameplay()
        {
            // The name of the enclosing VerticalPageRoot is passed on as the page the user came
            // from; the tile must sit under one.
            string prevPage = transform.GetComponentInParent<VerticalPageRoot>().gameObject.name;
            gameObject.scene.GetRootComponent<MainMenuScreen>().GoToGameplay(_item, prevPage);
        }
    }
}
