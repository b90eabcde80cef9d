/*
 * Opens the premium offer from anywhere in the game.
 */
using PixelArt.Gameplay;

namespace PixelArt
{
    public static class UIHelper
    {
        public static void ShowPremiumDialog(Analytics.SubscriberType type)
        {
            PremiumDialog.Show(Scenes.PremiumDialog, type);
        }
    }
}
