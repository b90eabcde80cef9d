/*
 * Dialog offering to unlock a locked coloring item by watching a rewarded video or by going
 * premium. Show packs the item id and its lock mark into InData, and OnLoaded previews the model
 * in black and wires the buttons. A watched video marks the item unlocked, hides the mark and
 * closes with POSITIVE. A skipped video or the premium route closes with no result.
 */
using Hive;
using Hive.IO.StorageFiles;
using PixelArt.D3;
using SmartLocalization;
using UnityEngine;

namespace PixelArt
{
    public class UnlockItemDialog : Dialog
    {
        [SerializeField] private ButtonHandler _buttonClose;
        [SerializeField] private ButtonHandler _buttonShowVideo;
        [SerializeField] private ButtonHandler _buttonPremium;

        [SerializeField] private VoxelModelPreview _modelPreview;

        /// <summary>
        /// Set from the dialog data in OnLoaded and read again when the video reward arrives.
        /// </summary>
        private InData _data;

        private struct InData
        {
            public string Id;
            public GameObject Mark;
        }

        public static void Show(string id, GameObject mark, DialogHandler result = null)
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(
                "UnlockItemDialog",
                new InData
                {
                    Id = id,
                    Mark = mark
                },
                result,
                "CANCELED", null, null);
            DialogManager.Instance.QueueDialog(intention);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            _data = (InData) data;
            _modelPreview.Material = Resources.Load<Material>("Materials/Black");
            _modelPreview.LoadModel(_data.Id);

            _buttonShowVideo.OnPressed.AddListener(OnClickVideo);
            // The video button appears only if a rewarded video is ready when the dialog loads.
            _buttonShowVideo.gameObject.SetActive(Ads.IsRewardedVideoAvailable);
            _buttonPremium.OnPressed.AddListener(OnClickPremium);
            _buttonClose.OnPressed.AddListener(Close);
        }

        private void OnClickVideo()
        {
            if (Ads.TryShowRewardVideo("UnlockByVideo", OnShownRewardVideo))
                return;

            MessageScreen.Show(LanguageManager.Instance.GetTextValue("Message.VideoNotAvailable"), MessageType.Error);
        }

        public void OnShownRewardVideo(bool watched)
        {
            // An unfinished video closes the dialog without unlocking anything.
            if (!watched)
            {
                Close();
                return;
            }

            Coloring coloring = ListColoring.GetById(_data.Id);
            // Sets the unlock flag on the list entry's data and hides the mark object passed to
            // Show to match.
            coloring.Data.Unlocked = true;
            _data.Mark.SetActive(false);
            ScreenRenderer.Instance.AwakeCamera();
            
            Close("POSITIVE");
        }

        private void OnClickPremium()
        {
            // Opens the premium dialog and closes this one without waiting for its result.
            UIHelper.ShowPremiumDialog(Analytics.SubscriberType.Standart);
            Close();
        }
    }
}
