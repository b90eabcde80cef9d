/*
 * Shows the model of the current daily bonus while moving the daily bonus on to the next one. Show
 * reads the id, calls DailyBonus.InitNext, and passes the old id as the dialog data. OnLoaded
 * loads that model and binds the close button. Close unbinds the button and shows a white mask,
 * and only in the mask's callback does it close the dialog and switch the main menu.
 */
using Hive;
using PixelArt.Gameplay;
using PixelArt.MainMenu;
using UnityEngine;
using PixelArt.D3;

namespace PixelArt
{
    public class ConsumeDailyBonusDialog : Dialog
    {
        [SerializeField]
        private VoxelModelPreview _modelPreview;
        [SerializeField]
        private ButtonHandler _buttonClose;

        public static void Show()
        {
            // Must be read before InitNext, which replaces the stored daily bonus record and its
            // id.
            var id = DailyBonus.Id;
            DailyBonus.InitNext();
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("ConsumeDailyBonusDialog", id);
            DialogManager.Instance.OpenDialog(intention);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            // data is cast directly, so it must be a string or null.
            _modelPreview.LoadModel((string) data);

            //  bind event
            _buttonClose.OnPressed.AddListener(() =>
            {
                Close("POSITIVE");
            });
        }

        public override void Close(string result)
        {
            // Removing every listener stops further presses from reaching Close while the mask is
            // showing.
            _buttonClose.OnPressed.RemoveAllListeners();
            WhiteMask.Instance.Show(0, () =>
            {
                base.Close(result);
                if (MainMenuScreen.Instance != null)
                    MainMenuScreen.Instance.SwitchTo("MainMenu");
            });
        }
    }
}
