/*
 * The rewarded-video unlock of an image: each watched video counts, and the last one needed opens
 * the image.
 */
namespace PixelArt.MainMenu
{
    public partial class ImagePreviewUI
    {
        private void OnShownRewardVideo(bool watched)
        {
            if (!watched)
                return;

            _item.ShownAds();

            if (_freeAdMark != null)
            {
                _freeAdMark.Label.Text = string.Format(formatFreeAd, _item.CountShownAds, _item.CountBlockingAds);
                _freeAdMark.gameObject.SetActive(_item.CountRemainingAds > 0);
            }

            if (_item.CountRemainingAds == 0)
                ToGameplay();
        }
    }
}
