/*
 * Runs the result screen shown after a picture is coloured. Show stores the item id, marks the
 * item completed and brings in the colour tools. SwitchToShareTools and SwitchToColorTools swap
 * the top and bottom panels with the share panels using tweens. Sharing takes a screenshot through
 * Screenshoter and hands it to the native or Instagram share path. Exit may show a rating prompt,
 * then Close fades to white and switches to the main menu scene. Background colour changes from
 * ResultToolsControl are saved into the item data while an id is set.
 */
using System;
using Hive;
using Hive.PellaVik;
using Tween;
using PixelArt.Gameplay;
using PixelArt.JoinPoints;
using UnityEngine;
using Hive.AopParadigm;
using Hive.IO.StorageFiles;
using Newtonsoft.Json;

namespace PixelArt.ColoringResult
{
    public class ColoringResultScreen : Singleton<ColoringResultScreen>
    {
        public Screenshoter Screenshoter;
        public ColoringResultFrame ResultFrame;
        public ColoringResultFrame BackgroundFrame;
        public ColoringResultFrame Lines;
        public ColoringResultFrame FrameLines;
        public RectTransform Frame;
        public Transform Top;
        public Transform Bottom;
        public Transform ShareTop;
        public Transform ShareBottom;
        public tk2dSprite hand;
        public Transform Hashtag;
        public TextLabel PressTextLabel;
        public TextLabel HashtagTextLabel;
        public TextLabel ToUseTextLabel;
        public TextLabel MessageTextLabel;
        public GameObject backButton;
        public SmoothScroll[] Scrolls;

        /// <summary>
        /// Created on the first share and kept until OnDestroy releases it, so cross-promo stays
        /// suppressed for the rest of this screen's life.
        /// </summary>
        private ManualCrossPromoSuppressionStrategy _cps;
        /// <summary>
        /// Only one screenshot texture is kept: a new shot destroys the previous one, and OnDestroy
        /// destroys the last one.
        /// </summary>
        private Texture2D _shotTesture;
        private ISharingAsset _sharingImage;
        private const string AlbumName = "Pixel Builder";
        
        /// <summary>
        /// Whether the item was already completed before Show forced it to Completed. It is used to
        /// show the completion interstitial only the first time.
        /// </summary>
        private bool _itemCompleted;
        private bool _hashtagIscopied;
        private string _id;
        
        public void OnShareClick()
        {
            ShotAndShare(ShareNative);
        }

        public void OnTelegramClick()
        {
            ShotAndShare(ShareToInstagram);
        }

        /// <summary>
        /// The action runs inside the screenshot callback, once _sharingImage holds the new image.
        /// SharedCount goes up after the action has been invoked.
        /// </summary>
        private void ShotAndShare(Action cb)
        {
            if (_cps == null)
            {
                _cps = new ManualCrossPromoSuppressionStrategy(true);
                AdvertisingManager.Instance.SuppressCrossPromo(_cps);
            }

            Screenshoter.Take(texture =>
            {
                if (_shotTesture != null)
                {
                    _shotTesture.SafeDestroy();
                }

                _shotTesture = texture;
                _sharingImage = Sharing.CreateSharingImage(_shotTesture, AlbumName);
                _sharingImage.Text = AppProfile.Instance.GetApplicationPageUrl(AppUrlType.Http);
                cb.Invoke();
                StorageFileSingleton<GameData>.Instance.SharedCount++;
            });
        }

        private void ShareNative()
        {
            if (_sharingImage == null)
            {
                return;
            }
            // The last argument reports whether any filters were used, and it is false when no
            // GameField3D exists.
            Analytics.AttemtToShare(_id, Analytics.SharingDestination.Native, _hashtagIscopied, Singleton<GameField3D>.IsCreated ? Singleton<GameField3D>.Instance.UsedFilters.any : false);
            _sharingImage.Share();
        }

        private void ShareToInstagram()
        {
            if (_sharingImage == null)
            {
                return;
            }
            Analytics.AttemtToShare(_id, Analytics.SharingDestination.Instagram, _hashtagIscopied, Singleton<GameField3D>.IsCreated ? Singleton<GameField3D>.Instance.UsedFilters.any : false);
            _sharingImage.ShareToInstagram(true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_cps != null)
            {
               _cps.Release();
            }

            if (_shotTesture != null)
            {
                _shotTesture.SafeDestroy();
            }

            // The handler is subscribed on the type, not on an instance, so it must be removed
            // here or the destroyed screen keeps receiving colour changes.
            ResultToolsControl.OnBackgroundColorChanged -= OnBackgroundColorChanged;
        }

        protected override void Awake()
        {
            base.Awake();
            // The screen starts hidden and becomes active only through Show.
            gameObject.SetActive(false);

            PressTextLabel.Text = SmartLocalization.LanguageManager.Instance.GetTextValue("Setup.HashTag.Press");
            HashtagTextLabel.Text = "#pixelbuilder";
            ToUseTextLabel.Text = SmartLocalization.LanguageManager.Instance.GetTextValue("Setup.HashTag.ToUse");
            MessageTextLabel.Text = SmartLocalization.LanguageManager.Instance.GetTextValue("Setup.HashTag.EndOfMessage");

            ResultToolsControl.OnBackgroundColorChanged += OnBackgroundColorChanged;
        }

        private void OnBackgroundColorChanged(Color color)
        {
            // With no id there is no list item to write the colour into, so the change is not
            // stored.
            if (!string.IsNullOrEmpty(_id))
            {
                var item = ListColoring.GetById(_id);
                item.Data.Background = color;
            }
        }

        /// <summary>
        /// The completed state is read before it is overwritten, which is how _itemCompleted keeps
        /// the earlier state.
        /// </summary>
        public void Show(string id, float delay = 0)
        {
            backButton.SetActive(false);

            _id = id;
            if (!string.IsNullOrEmpty(_id))
            {
                var item = ListColoring.GetById(_id);
                _itemCompleted = item.Data.State.IsCompleted();
                item.Data.State = ColoringState.Completed;
            }
            // Both frames are hidden at once before activation, so the background can fade in over
            // 0.5 s after the delay and the result frame appears later from SwitchToShareTools.
            ResultFrame.Hide(0);
            BackgroundFrame.Hide(0);
            gameObject.SetActive(true);

            transform.RunTween(new Sequence(new Delay(delay), new InvokeAction(() => { BackgroundFrame.Show(0.5f); })));

            Lines.Hide(0);
            FrameLines.Hide(0);
            // The share panels are placed 1920 units above and below so that SwitchToColorTools
            // can tween them from there.
            ShareTop.localPosition = Vector3.up * 1920f;
            ShareBottom.localPosition = Vector3.down * 1920f;
            SwitchToColorTools(delay);
            // Both painting modes are locked while the result screen is open.
            ScrollRoot.Instance.LockMultiplePainting = true;
            ScrollRoot.Instance.LockSinglePainting = true;
        }

        public void SwitchToShareTools()
        {
            if (!_itemCompleted)
            {
                OnShowInterstitialCompleteImageJPA.ShowInterstitialCompleteImage(AOP.Advice);
            }
            backButton.SetActive(true);

            // Top and Bottom are tweened only if they still exist. Each goes to world x 2160 over
            // 0.5 s.
            if (Top)
            {
                Top.RunTween(new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World)));
            }

            if (Bottom)
            {
                Bottom.RunTween(new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World)));
            }

            // The share panels are reset 1920 up and down, then eased to world origin over 0.5 s.
            ShareTop.localPosition = Vector3.up * 1920f;
            ShareBottom.localPosition = Vector3.down * 1920f;
            ShareTop.RunTween(new EaseSinIn(new PositionTo(Vector3.zero, 0.5f, Space.World)));
            ShareBottom.RunTween(new EaseSinIn(new PositionTo(Vector3.zero, 0.5f, Space.World)));
            ResetScrolls();
            if (Singleton<GameField3D>.IsCreated)
            {
                FrameLines.Show(0.5f);
                Lines.Hide(0.5f);
                // Model control is locked only after the 0.5 s panel swap has ended.
                transform.RunTween(new Sequence(new Delay(0.5f), new InvokeAction(() => { Singleton<GameField3D>.Instance.lockModelControl = true; })));

                var filters = Singleton<GameField3D>.Instance.UsedFilters;
                Analytics.FiltersFree(filters);
                Analytics.FiltersPro(filters);
            }
            ResultFrame.Show(0.5f);
        }

        public void SwitchToColorTools(float delay = 0)
        {
            backButton.SetActive(false);
            // Every tween here waits for the same delay, so with Show's delay the panel swap
            // starts together with the background fade.
            ShareTop.RunTween(new Sequence(new Delay(delay), new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World))));
            ShareBottom.RunTween(new Sequence(new Delay(delay), new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World))));
            Top.localPosition = Vector3.up * 1920f;
            Bottom.localPosition = Vector3.down * 1920f;
            Top.RunTween(new Sequence(new Delay(delay), new EaseSinIn(new PositionTo(Vector3.zero, 0.5f, Space.World))));
            Bottom.RunTween(new Sequence(new Delay(delay), new EaseSinIn(new PositionTo(Vector3.zero, 0.5f, Space.World))));
            ResetScrolls();
            // The frame and line changes, and unlocking model control, also wait for the delay and
            // happen only when a GameField3D exists.
            transform.RunTween(new Sequence(new Delay(delay),
                new InvokeAction(() =>
                {
                    if (Singleton<GameField3D>.IsCreated)
                    {
                        Lines.Show(0.5f);
                        FrameLines.Hide(0.5f);

                        ResultFrame.Hide(0.5f);
                        Singleton<GameField3D>.Instance.lockModelControl = false;
                    }
                })));
        }

        private void ResetScrolls()
        {
            foreach (SmoothScroll scroll in Scrolls)
            {
                scroll.ResetContentPosition();
            }
        }

        public void Exit()
        {
            // The count is checked before it is incremented, so the prompt appears when
            // FinishedCount is 0, 5, 10 and so on, provided the game is not rated. Without the
            // native dialog, Close runs only in the RateUs callback, so the scene switch waits for
            // the player's answer.
            if (RateUs.GameIsNotRated && (StorageFileSingleton<GameData>.Instance.FinishedCount % 5) == 0)
            {
                if (Hive.NativeDialogs.RateDialog.Supported)
                {
                    Hive.NativeDialogs.RateDialog.Show();
                    Close();
                }
                else
                {
                    RateUs.Show((sender, result) => { Close(); });
                }
            }
            else
            {
                Close();
            }

            StorageFileSingleton<GameData>.Instance.FinishedCount++;
        }

        private void Close()
        {
            if (Singleton<GameField3D>.IsCreated && FrameLines)
            {
                FrameLines.Hide(0.5f);
            }
            ShareTop.RunTween(new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World)));
            ShareBottom.RunTween(new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World)));
            ResetScrolls();
            backButton.transform.RunTween(new EaseSinOut(new PositionTo(Vector3.right * 2160f, 0.5f, Space.World)));
            // The scene switch runs in the callback of the white mask, after the mask is shown,
            // and shaders are updated first.
            WhiteMask.Instance.Show(0, () =>
            {
                Materials.UpdateShaders(false);
                SceneManager.Instance.SwitchScene(
                    new AnimationOutTransition(gameObject.scene, "AnimationOut"),
                    new AnimationInTransition("MainMenu", null, "AnimationIn"),
                    SceneManager.TransitionType.MixInOutQueue);
            });
        }

        /// <summary>
        /// Copying the tag sets _hashtagIscopied, which later share analytics report.
        /// </summary>
        public void CopyTagToClipboard()
        {
            string text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Setup.HashTagCopied"), "#pixelbuilder");
            _hashtagIscopied = true;
            GUIUtility.systemCopyBuffer = text;
            MessageBox.Create(text, Hashtag);
        }
    }
}
