/*
 * The main menu scene's root screen. When it starts it lifts the white mask and consumes a daily
 * image whose time has come. It opens gameplay for an image (behind the white mask when started
 * from the menu itself) and switches itself to another screen.
 */
using System;
using Hive;
using PixelArt.Gameplay;
using UnityEngine.SceneManagement;
using SceneManager = Hive.SceneManager;

namespace PixelArt.MainMenu
{
    public class MainMenuScreen : SceneScreen
    {
        private static MainMenuScreen _instance;

        public static MainMenuScreen Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            _instance = this;
        }

        protected override void Start()
        {
            base.Start();
            WhiteMask.Instance.Hide(0.5f);
            if (DailyBonus.Exists && DailyBonus.TimeLeft == TimeSpan.Zero)
                ConsumeDailyBonusDialog.Show();
        }

        private void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }

        public void GoToGameplay(Coloring item, string page)
        {
            WhiteMask.Instance.Show(0f, () => GoToGameplay(item, page, gameObject.scene));
        }

        /// <summary>
        /// Replaces the given scene with the gameplay screen for the item; the page is where the
        /// menu returns to afterwards.
        /// </summary>
        public static void GoToGameplay(Coloring item, string page, Scene scene)
        {
            var data = new GameplayScreen.InitData { Id = item.Id, MenuPage = page };
            SceneManager.Instance.SwitchScene(new ImmediateSceneTransition(scene, null, null, true),
                new AnimationInTransition(Scenes.GameplayUI, data, "AnimationIn", null, null, true),
                SceneManager.TransitionType.Unspecified);
        }

        public void SwitchTo(string sceneName)
        {
            SceneManager.Instance.SwitchScene(new ImmediateSceneTransition(gameObject.scene, null, null, true),
                new AnimationInTransition(sceneName, null, "AnimationIn", null, null, true),
                SceneManager.TransitionType.Unspecified);
        }
    }
}
