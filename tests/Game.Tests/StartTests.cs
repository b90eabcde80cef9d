/*
 * Tests that boot the game from its boot scene and drive the player loop frame by frame, checking
 * what launch, the back key, quit, pause and personal data deletion leave behind. Every test calls
 * Boot first. TestWorld gives each test its own data folder and static state reset as in a new
 * process. Quit followed by Restart keeps that folder, so a second Boot reads back what the first
 * run saved.
 */
extern alias GameAssembly;

using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Hive;
using Hive.Market;
using Hive.PellaVik;
using PixelArt;
using UnityEngine;
using Xunit;
using GameCore = GameAssembly::Game;

namespace Game.Tests
{
    /// <summary>
    /// The start as host/ runs it: the boot scene's core object, then the player loop.
    /// </summary>
    public class StartTests : TestWorld
    {
        /// <summary>
        /// Counts Launch events raised after Boot subscribes; Boot zeroes it so each boot is
        /// counted from zero.
        /// </summary>
        private int _launches;

        private void Boot()
        {
            _launches = 0;
            Program.CreateBootScene();
            // The handler is attached after the boot scene is created, so a launch raised
            // synchronously inside CreateBootScene would go uncounted and RunUntil would fail
            // after its 600 frames.
            HiveFoundation.Instance.Launch += () => _launches++;
            RunUntil(() => _launches > 0);
        }

        private static string Storage
        {
            get { return HiveFoundation.Instance.InternalStoragePath; }
        }

        [Fact]
        public void StartRunsEveryPluginThenLaunchesOnceWithTheLibraryLoadedAndTheSplashRequested()
        {
            Boot();
            // Sixty more frames after the first launch, so a repeated launch would show up as a
            // count of 2.
            PlayerLoop.Run(60);

            Assert.Equal(1, _launches);
            Assert.True(FB.IsInitialized);
            Assert.True(Hive.Fabric.Fabric.Started);
            Assert.Equal(1, GameData.Instance.Analytics.AppSessionsCount);
            Assert.Equal(3, AppProfile.Instance.InAppPurchases.Products.Count);
            Assert.NotNull(PurchaseCollection.Instance.Find("AllBoostersForVideo"));
            Assert.Equal(7, ListColoring.Get(ColoringFilter.All).Length);
            Assert.True(File.Exists(Path.Combine(Storage, "Configs")));
            // The splash request is checked only through the error text that OnLog collects, since
            // OnLog keeps every entry that is not a plain log or warning.
            Assert.Contains(Errors, e => e.Contains("'Splash'"));
        }

        [Fact]
        public void TheBootSceneTakesTouchHoldsTheMaskAndScreenRendererAndTheBackKeyReachesTheTopScreen()
        {
            Boot();
            Assert.True(GameCore.Instance.ActiveTouch);
            Assert.NotNull(WhiteMask.Instance);
            Assert.NotNull(ScreenRenderer.Instance);

            TestScreen menu = null;
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Menu", scene =>
            {
                menu = new GameObject("Menu").AddComponent<TestScreen>();
                menu.Canvas = menu.GetComponent<Canvas>();
            });
            Hive.SceneManager.Instance.LoadScene(new ImmediateSceneTransition("Menu", null, null));
            // Waits for the screen's first log entry, which must be null, before Escape is
            // pressed, so that "back" is the second entry.
            RunUntil(() => menu != null && menu.Log.Count == 1);
            Input.SetKey(KeyCode.Escape, true);
            PlayerLoop.Step();
            // Releasing the key right after one step keeps Escape from staying held on later
            // frames.
            Input.SetKey(KeyCode.Escape, false);
            Assert.Equal(new object[] { null, "back" }, menu.Log);

            // Quitting before the exception check lets errors raised during shutdown count too.
            PlayerLoop.Quit();
            Assert.True(!Errors.Any(e => e.Contains("Exception")), string.Join("\n", Errors));
        }

        [Fact]
        public void QuitSavesTheColoringsAndStorageFilesWhichTheNextStartReadsBack()
        {
            Boot();
            ListColoring.GetById("Heart").Progress.Paint(2, 0, 0);
            GameData.Instance.FinishedCount = 5;
            PlayerLoop.Quit();

            // Restart resets the loop and statics but not GAME_DATA_PATH, so the next Boot uses
            // the same folder.
            Restart();
            Boot();
            Assert.True(ListColoring.GetById("Heart").Progress.IsPainted(2, 0, 0));
            Assert.Equal(5, GameData.Instance.FinishedCount);
        }

        [Fact]
        public void PauseSchedulesTheDailyReminderOnlyWhenAllowedAndResumeCancelsIt()
        {
            Boot();
            FirstUse(typeof(DailyBonus));
            PlayerLoop.SetPaused(true);
            // DailyLocalNotification is still at its default here, so pausing must schedule
            // nothing.
            Assert.Equal(0, LocalNotifications.Count);
            PlayerLoop.SetPaused(false);

            GameData.Instance.DailyLocalNotification = true;
            PlayerLoop.SetPaused(true);
            Assert.Equal(1, LocalNotifications.Count);
            PlayerLoop.SetPaused(false);
            Assert.Equal(0, LocalNotifications.Count);
        }

        [Fact]
        public void PersonalDataDeletionSuppressesCrossPromoCancelsRemindersAndDeletesEveryFile()
        {
            Boot();
            // Saving makes sure at least one .bson file exists, so the deletion has something to
            // remove.
            GameData.Instance.Save();
            LocalNotifications.Schedule("test", "text", DateTime.Now.AddDays(1));
            Assert.NotEmpty(Directory.GetFiles(Storage, "*.bson"));

            LLPrivacyManager.RaisePersonalDataDeleting();

            Assert.Empty(Directory.GetFiles(Storage, "*.bson"));
            Assert.Equal(0, LocalNotifications.Count);
            Assert.True(AdvertisingManager.Instance.CrossPromoSuppressed);
        }
    }
}
