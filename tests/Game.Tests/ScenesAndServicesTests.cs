/*
 * Tests scene loading, back-key routing, dialogs, local notifications, image sharing, the Facebook
 * helper, a Fabric plugin and saved user data, each through the public calls the game uses. The
 * scene and dialog tests call CreateCore first, because Hive.SceneManager.Instance and
 * DialogManager.Instance used later are added to the core there. Register hooks a build callback
 * into the engine's scene registry, and that callback stores the new root in the static Roots map,
 * so a test can reach a scene's root by its registered name once RunUntil sees the load finish.
 * The service tests instead start a host with HiveFoundation.CreateHost().BuildAndRun().
 */
extern alias GameAssembly;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Hive;
using Hive.Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;
using GameCore = GameAssembly::Game;

namespace Game.Tests
{
    /// <summary>
    /// Appends each OnLoaded payload and each back press to Log in order, so a test can assert the
    /// exact sequence; with PassBackOn set, a back press is also handed on through
    /// ExitFromTheNextScene.
    /// </summary>
    public class TestScreen : SceneScreen
    {
        /// <summary>
        /// Mixes the load payload, which is null when Load passes no data, with the string "back".
        /// </summary>
        public readonly List<object> Log = new List<object>();
        public bool PassBackOn;

        public override void OnLoaded(object data)
        {
            Log.Add(data);
        }

        public override void OnBackButtonPressed()
        {
            Log.Add("back");
            if (PassBackOn)
                ExitFromTheNextScene();
        }
    }

    /// <summary>
    /// Adds nothing to Dialog; it gives Register a concrete dialog root type to attach.
    /// </summary>
    public class TestDialog : Dialog
    {
    }

    /// <summary>
    /// Two cached properties, each with a key path and a default value, stored under "profile.dat";
    /// the persistence test reads these defaults before any save.
    /// </summary>
    public class TestProfile : UserData
    {
        /// <summary>
        /// A profile that has never been saved reports Level 1, as the persistence test asserts
        /// right after Load.
        /// </summary>
        private CachedInt32Property _level = new CachedInt32Property("stats/level", 1);
        private CachedStringProperty _name = new CachedStringProperty("name", "guest");

        public TestProfile() : base("profile.dat")
        {
        }

        public int Level { get { return _level.GetValue(this); } set { _level.SetValue(this, value); } }
        public string Name { get { return _name.GetValue(this); } set { _name.SetValue(this, value); } }
    }

    public class ScenesAndServicesTests : TestWorld
    {
        /// <summary>
        /// Hand-built IResult passed straight to FBEventArgs, so a test can check how an error
        /// shape maps to a result code without any request; RawResult starts as "{}" and can be
        /// nulled to leave only the Error text.
        /// </summary>
        private class GraphError : IResult
        {
            public string Error { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public string RawResult { get; set; } = "{}";
            public bool Cancelled { get { return false; } }
        }

        /// <summary>
        /// Keyed by the registered name, not the loaded scene's name: a scene registered as "Menu"
        /// loads as "Menu_01" but is found here under "Menu". A later registration under the same
        /// name overwrites the entry.
        /// </summary>
        private static readonly Dictionary<string, RootObject> Roots = new Dictionary<string, RootObject>();

        // What the boot scene's core object holds for these parts: cameras, input, the managers.
        private static void CreateCore()
        {
            // Drops roots left by an earlier test, so lookups see only this test's scenes.
            Roots.Clear();
            var core = new GameObject("Core");
            // Keeps the object inactive while components are added, so their activation-time code
            // runs only once cameras, managers and the shade are all in place.
            core.SetActive(false);
            core.AddComponent<EventSystem>();
            var game = core.AddComponent<GameCore>();
            // One camera serves as both the world camera and the dialog camera.
            game.WorldCamera = game.DialogCamera = core.AddComponent<Camera>();
            core.AddComponent<Hive.SceneManager>();
            // The shade is assigned before the object is activated.
            core.AddComponent<DialogManager>().Shade = core.AddComponent<DialogShade>();
            core.SetActive(true);
        }

        private static void Register<T>(string name) where T : RootObject
        {
            // The callback runs when the scene is built and creates one object named after the
            // registration, carrying T. root.Canvas takes whatever Canvas that object has.
            EngineScenes.RegisterScene(name, scene =>
            {
                var go = new GameObject(name);
                var root = go.AddComponent<T>();
                root.Canvas = go.GetComponent<Canvas>();
                Roots[name] = root;
            });
        }

        private static void PressBack()
        {
            // Escape is held for exactly one step and then released, so it registers as a single
            // press.
            Input.SetKey(KeyCode.Escape, true);
            PlayerLoop.Step();
            Input.SetKey(KeyCode.Escape, false);
        }

        private TestScreen Load(string name, object data = null)
        {
            // Registering TestScreen here is what makes the cast on return valid.
            Register<TestScreen>(name);
            bool completed = false;
            Hive.SceneManager.Instance.LoadScene(new ImmediateSceneTransition(name, data, s => completed = true));
            // Returns only after the completion callback has run.
            RunUntil(() => completed);
            return (TestScreen)Roots[name];
        }

        [Fact]
        public void SceneLoadsWithAnImmediateTransitionAndTheBackKeyReachesTheTopRoot()
        {
            CreateCore();
            Register<TestScreen>("Menu");
            var log = new List<string>();
            var transition = new ImmediateSceneTransition("Menu", "payload", s => log.Add("completed " + s.name));
            transition.Loaded += s => log.Add("loaded " + s.name);
            Hive.SceneManager.Instance.LoadScene(transition);
            // Waits for both callbacks; Loaded fires first, and both see the loaded name
            // "Menu_01".
            RunUntil(() => log.Count == 2);

            Assert.Equal(new[] { "loaded Menu_01", "completed Menu_01" }, log);
            var menu = (TestScreen)Roots["Menu"];
            // Touch input is active again once the transition completes.
            Assert.True(GameCore.Instance.ActiveTouch);
            PressBack();
            // The payload from the transition arrives through OnLoaded before the back press is
            // logged.
            Assert.Equal(new object[] { "payload", "back" }, menu.Log);
        }

        [Fact]
        public void SceneWhoseRootsCarryNoRootObjectStillFinishesItsTransition()
        {
            CreateCore();
            // This callback creates a bare object with no RootObject, so nothing is added to
            // Roots.
            EngineScenes.RegisterScene("Plain", scene => new GameObject("Plain"));
            var log = new List<string>();
            Hive.SceneManager.Instance.LoadScene(new ImmediateSceneTransition("Plain", null, s => log.Add("completed " + s.name)));
            RunUntil(() => log.Count == 1, 30);

            Assert.Equal(new[] { "completed Plain_01" }, log);
            Assert.True(GameCore.Instance.ActiveTouch);
        }

        [Fact]
        public void BackPressGoesOnToTheScreenBelowWhenTheTopOneAsksForIt()
        {
            CreateCore();
            var below = Load("Below");
            var top = Load("Top");
            top.PassBackOn = true;
            PressBack();
            // Each Log starts with null because Load passes no data. The top screen logs the press
            // first and then hands it on.
            Assert.Equal(new object[] { null, "back" }, top.Log);
            Assert.Equal(new object[] { null, "back" }, below.Log);
        }

        [Fact]
        public void SwitchWithoutATypeUnloadsTheOldScreenAndLoadsTheNew()
        {
            CreateCore();
            var splash = Load("Splash");
            Register<TestScreen>("MainMenu");
            // The first transition is built from the already loaded Splash scene and unloads it;
            // the second loads MainMenu by name.
            Hive.SceneManager.Instance.SwitchScene(new ImmediateSceneTransition(splash.gameObject.scene), new ImmediateSceneTransition("MainMenu"));
            // !splash uses Unity's object truth test, which turns false once Splash's root is
            // destroyed.
            RunUntil(() => !splash && Roots.ContainsKey("MainMenu") && EngineScenes.GetSceneByName("MainMenu_01").isLoaded);
            PressBack();
            Assert.Equal(new object[] { null, "back" }, ((TestScreen)Roots["MainMenu"]).Log);
        }

        [Fact]
        public void DialogClosesWithItsResultAndTheQueuedDialogOpensAfterIt()
        {
            CreateCore();
            Register<TestDialog>("Rate");
            Register<TestDialog>("Info");
            var results = new List<string>();
            var rate = new DialogIntention<ImmediateSceneTransition, ImmediateSceneTransition>("Rate", result: (d, r) => results.Add(d.Intention.Name + " " + r));
            var info = new DialogIntention<ImmediateSceneTransition, ImmediateSceneTransition>("Info");
            DialogManager.Instance.OpenDialog(rate);
            // Info is queued only after Rate is open, and five frames later it still has no
            // dialog.
            RunUntil(() => rate.Dialog != null);
            DialogManager.Instance.QueueDialog(info);
            PlayerLoop.Run(5);
            Assert.Null(info.Dialog);

            // The result callback receives the dialog and the close result, which the test asserts
            // as "Rate POSITIVE".
            rate.Dialog.Close(Dialog.RES_POSITIVE);
            RunUntil(() => info.Dialog != null);
            Assert.Equal(new[] { "Rate POSITIVE" }, results);
            // Unity's object truth test: the closed dialog has been destroyed.
            Assert.False(rate.Dialog);
            // Only the dialog opened from the queue remains.
            Assert.Equal(1, DialogManager.Instance.TotalDialogs);
        }

        [Fact]
        public void DialogOpenedOverAnotherHidesItUntilTheBackKeyCancelsTheNewOne()
        {
            CreateCore();
            Register<TestDialog>("Settings");
            Register<TestDialog>("Confirm");
            var results = new List<string>();
            var settings = new DialogIntention<ImmediateSceneTransition, ImmediateSceneTransition>("Settings");
            var confirm = new DialogIntention<ImmediateSceneTransition, ImmediateSceneTransition>("Confirm", result: (d, r) => results.Add(r));
            DialogManager.Instance.OpenDialog(settings);
            RunUntil(() => settings.Dialog != null);
            DialogManager.Instance.OpenDialog(confirm);
            RunUntil(() => confirm.Dialog != null);
            // Opening Confirm deactivates the Settings dialog beneath it.
            Assert.False(settings.Dialog.gameObject.activeSelf);

            PlayerLoop.Run(2);
            PressBack();
            // Back cancels Confirm with RES_CANCELED and reactivates Settings.
            RunUntil(() => results.Count == 1 && settings.Dialog.gameObject.activeSelf);
            Assert.Equal(new[] { Dialog.RES_CANCELED }, results);
        }

        [Fact]
        public void NotificationScheduledThenCancelledChangesTheCount()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            LocalNotifications.Schedule("daily", "Your picture is ready", DateTime.Now.AddHours(3));
            // Scheduling under a name adds one notification, and cancelling that name removes it.
            Assert.Equal(1, LocalNotifications.Count);
            LocalNotifications.Cancel("daily");
            Assert.Equal(0, LocalNotifications.Count);
        }

        [Fact]
        public void NotificationForAPastDateIsNotScheduled()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            // A date one minute in the past leaves the count at zero.
            LocalNotifications.Schedule(new LocalNotification("late", "t", "x"), DateTime.Now.AddMinutes(-1));
            Assert.Equal(0, LocalNotifications.Count);
        }

        [Fact]
        public void SharedImageIsWrittenAsPngAndItsResultReported()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            var texture = new Texture2D(4, 2);
            SharingResult? result = null;
            Sharing.CreateSharingImage(texture).Share(r => result = r);

            // Share reports Ok before it returns, with no frames stepped.
            Assert.Equal(SharingResult.Ok, result);
            // Exactly one PNG is written somewhere under DataPath; it decodes back to the source
            // width of 4.
            var file = Assert.Single(Directory.GetFiles(DataPath, "*.png", SearchOption.AllDirectories));
            var loaded = new Texture2D(1, 1);
            Assert.True(loaded.LoadImage(File.ReadAllBytes(file)));
            Assert.Equal(4, loaded.width);
        }

        [Fact]
        public void SharedImageReportsTheResultTheShareDialogGives()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            SharingResult? result = null;
            // A null texture is reported as EmptyRequest.
            Sharing.CreateSharingImage(null).Share(r => result = r);
            Assert.Equal(SharingResult.EmptyRequest, result);
        }

        [Fact]
        public void BatchSavesEachAssetToTheGalleryOnceAndAnEmptyBatchIsAnEmptyRequest()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            // The null entry in the batch is skipped; both images go to the "Art" gallery folder.
            var batch = new SharingAssetsBatch(Sharing.CreateSharingImage(new Texture2D(2, 2), "Art"), null, Sharing.CreateSharingImage(new Texture2D(3, 3), "Art"));
            var results = new List<SharingResult>();
            batch.SaveToGallery(results.Add);
            batch.SaveToGallery(results.Add);
            new SharingAssetsBatch().SaveToGallery(results.Add);

            // Each SaveToGallery call reports once, not once per asset, and an empty batch reports
            // EmptyRequest.
            Assert.Equal(new[] { SharingResult.Ok, SharingResult.Ok, SharingResult.EmptyRequest }, results);
            // Two saves of the same batch leave only two files, one per image.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(DataPath, "Shared", "Art")).Length);
        }

        [Fact]
        public void FacebookInitCompletesAndALoginReportsNotSignedIn()
        {
            FBEventArgs inited = null, login = null;
            // Subscribed before BuildAndRun, because the event has already fired by the time
            // BuildAndRun returns.
            FBHelper.Inited += e => inited = e;
            HiveFoundation.CreateHost().AddFacebook().BuildAndRun();
            Assert.True(inited.Succeeded);

            FBHelper.Login(e => login = e);
            RunUntil(() => login != null);
            // With no user signed in, Login reports Cancelled and FBHelper.User stays null.
            Assert.Equal(FBResultCode.Cancelled, login.ResultCode);
            Assert.False(FB.IsLoggedIn);
            Assert.Null(FBHelper.User);
        }

        [Fact]
        public void FacebookRequestsAnswerAgainAfterTheFirstOnesAnswered()
        {
            HiveFoundation.CreateHost().AddFacebook().BuildAndRun();
            var results = new List<FBResultCode>();
            for (int i = 0; i < 2; i++)
            {
                FBHelper.Login(e => results.Add(e.ResultCode));
                FBHelper.LoadUserData(true, e => results.Add(e.ResultCode));
                FBHelper.LoadLeadersData(e => results.Add(e.ResultCode));
                PlayerLoop.Run(2);
            }
            // The first round reports Cancelled for Login and AuthenticationError for both loads.
            Assert.Equal(new[] { FBResultCode.Cancelled, FBResultCode.AuthenticationError, FBResultCode.AuthenticationError }, results.Take(3));
            // Sequence equality also means exactly three more results arrive, matching the first
            // round.
            Assert.Equal(results.Take(3), results.Skip(3));
        }

        [Fact]
        public void GraphCallWithoutASignedInUserReportsAnAuthenticationError()
        {
            HiveFoundation.CreateHost().AddFacebook().BuildAndRun();
            FBEventArgs result = null;
            FBHelper.CallApi("me/friends", callback: e => result = e);
            // The callback runs before CallApi returns, with no frames stepped.
            Assert.Equal(FBResultCode.AuthenticationError, result.ResultCode);
        }

        [Fact]
        public void ExpiredTokenErrorIsReportedAsSuch()
        {
            // A Graph error of type OAuthException with code 190 is reported as an expired token.
            var error = new Dictionary<string, object> { { "type", "OAuthException" }, { "code", 190 } };
            var args = new FBEventArgs(new GraphError { ResultDictionary = new Dictionary<string, object> { { "error", error } } });
            Assert.Equal(FBResultCode.AccessTokenExpiredError, args.ResultCode);
        }

        [Fact]
        public void FailedRequestWithOnlyAnErrorTextIsReportedAsAnError()
        {
            // With RawResult null, the Error text alone yields UnknownError, and Message carries
            // that text.
            var args = new FBEventArgs(new GraphError { RawResult = null, Error = "Network is unreachable" });
            Assert.Equal(FBResultCode.UnknownError, args.ResultCode);
            Assert.Equal("Network is unreachable", args.Message);
        }

        [Fact]
        public void FabricPluginRunsAndHandsOn()
        {
            var log = new List<string>();
            HiveFoundation.CreateHost().AddFabric().AddPlugin(new RecordingPlugin("next", log)).BuildAndRun();
            // Fabric starts, the plugin added after it logs "run next", and the foundation reports
            // Started.
            Assert.True(Fabric.Started);
            Assert.Contains("run next", log);
            Assert.True(HiveFoundation.Instance.Started);
        }

        [Fact]
        public void UserDataValuesSurviveASaveAndALoad()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            var profile = new TestProfile();
            profile.Load();
            Assert.Equal(1, profile.Level);
            profile.Level = 5;
            profile.Name = "Ann";
            // Save writes both cached values under "profile.dat".
            profile.Save();

            // After Restart, the host is built again before a fresh profile loads the saved
            // values.
            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            var loaded = new TestProfile();
            loaded.Load();
            Assert.Equal(5, loaded.Level);
            Assert.Equal("Ann", loaded.Name);
        }
    }
}
