/*
 * Rating dialog: Show opens it through DialogManager under the name "RateUs", and Rate opens the
 * URL from AppProfile's GetApplicationReviewPageUrl and closes it. Rated sets GameIsRated in
 * GameData, which GameIsNotRated reads.
 */
using Hive;
using Hive.IO.StorageFiles;
using UnityEngine;

namespace PixelArt
{
    public class RateUs : Dialog
    {
        public static bool GameIsNotRated => !StorageFileSingleton<GameData>.Instance.GameIsRated;

        public void Rate()
        {
            Application.OpenURL(AppProfile.Instance.GetApplicationReviewPageUrl());
            Close();
        }

        public static void Show(Hive.DialogHandler result)
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("RateUs", null, result);
            DialogManager.Instance.OpenDialog(intention);
        }

        public void Rated()
        {
            StorageFileSingleton<GameData>.Instance.GameIsRated = true;
        }
    }
}
