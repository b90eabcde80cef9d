/*
 * Opens the InfoDailyBonusDialog scene with no data. The class adds no behaviour of its own to
 * Dialog.
 */
using Hive;
using PixelArt.Gameplay;

namespace PixelArt
{
    public class InfoDailyBonusDialog : Dialog
    {
        public static void Show()
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("InfoDailyBonusDialog", null);
            DialogManager.Instance.OpenDialog(intention);
        }
    }
}
