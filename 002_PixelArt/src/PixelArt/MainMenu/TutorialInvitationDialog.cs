/*
 * Dialog inviting the player to the tutorial, reporting analytics true on accepting and false on
 * closing.
 */
using Hive;
using PixelArt.Gameplay;
using UnityEngine;

namespace PixelArt.MainMenu
{
    public class TutorialInvitationDialog : Dialog
    {
        public static void Show()
        {
            // Resets Banner.IsShowed before the dialog opens.
            Banner.IsShowed = false;

            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("TutorialInvitation");
            DialogManager.Instance.OpenDialog(intention);
        }

        public void ToTutorial()
        {
            // Only with a gameplay screen present: any 3D field scene is unloaded with its assets
            // before moving to the tutorial from the gameplay scene.
            if (GameplayScreen.Instance) // is editor mode
            {
                if (GameField3D.IsCreated)
                    SceneManager.Instance.UnloadScene(
                        new ImmediateSceneTransition(GameField3D.Instance.gameObject.scene,
                            destroyAssets: true));

                Tutorial.ToTutorialFrom(Close, GameplayScreen.Instance.gameObject.scene);
            }

            Analytics.Tutorial(true);
        }

        public override void Close(string result)
        {
            base.Close(result);
            Analytics.Tutorial(false);
        }
    }
}
