/*
 * Tests the main menu, its gallery, dialogs, settings, the tutorial and the coloring result
 * screen. The constructor assembles an inactive Core object holding the game component, camera,
 * managers, white mask and screen renderer, then activates it. It also registers builders for the
 * message, waiting and gameplay scenes. Scene<T> registers a builder that creates a scene's root
 * with its fields when the scene loads and records it in _roots. Opened<T> steps the loop until
 * that root is shown. Menu registers the gallery's prefabs before loading the main menu. Launch
 * registers three subscriptions, starts the host and, by default, cancels the first-launch offer.
 */
extern alias GameAssembly;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Billing;
using Hive;
using Hive.InAppPurchases;
using Hive.IO.StorageFiles;
using Hive.Market;
using Hive.Market.UI;
using Hive.PellaVik;
using Hive.RectGraphics;
using PixelArt;
using PixelArt.ColoringResult;
using PixelArt.D3;
using PixelArt.Gameplay;
using PixelArt.MainMenu;
using PixelArt.Products;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;
using GameCore = GameAssembly::Game;

namespace Game.Tests
{
    /// <summary>Ends a root's show and hide clips at once, as their clip events do.</summary>
    public class ClipPlayer : MonoBehaviour
    {
        /// <summary>
        /// Each frame maps the animator's current state to the root's hidden flag. In AnimationOut
        /// the root counts as hidden; in any other named state it counts as shown; with no state
        /// nothing changes. Show and hide therefore end without waiting for clips, which Opened
        /// relies on when it checks IsHided.
        /// </summary>
        private void Update()
        {
            var state = GetComponent<Animator>().CurrentState;
            if (state != null)
                GetComponent<RootObject>().IsHided = state == "AnimationOut";
        }
    }

    /// <summary>The ImagePreview3D prefab's picture.</summary>
    public class StillPreview : ImagePreview
    {
        /// <summary>
        /// Ends loading at once instead of fetching a picture, so the preview is ready within the
        /// same call.
        /// </summary>
        protected override void StartLoad()
        {
            EndLoad();
        }
    }

    public class MenuTests : TestWorld
    {
        /// <summary>
        /// Collects every message logged through Application. Tests assert on analytics lines and
        /// on the price lines that Product handlers add.
        /// </summary>
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// The latest root built for each scene name. Reloading a scene overwrites its entry, and
        /// Opened reads it.
        /// </summary>
        private readonly Dictionary<string, RootObject> _roots = new Dictionary<string, RootObject>();

        public MenuTests()
        {
            FirstUse(typeof(InAppProductLib));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.logMessageReceived += (text, trace, type) => _log.Add(text);
            var core = new GameObject("Core");
            // Core stays inactive while components are added and private fields are set. Its
            // components therefore do not wake until the mask and the screen renderer have their
            // fields; activation comes last.
            core.SetActive(false);
            core.AddComponent<EventSystem>();
            var game = core.AddComponent<GameCore>();
            // One camera serves as both the world camera and the dialog camera.
            game.WorldCamera = game.DialogCamera = core.AddComponent<Camera>();
            core.AddComponent<Hive.SceneManager>();
            core.AddComponent<DialogManager>().Shade = core.AddComponent<DialogShade>();
            var mask = core.AddComponent<WhiteMask>();
            Set(mask, "_colorAnimator", core.AddComponent<ColorAnimator>());
            Set(mask, "_renderer", core.AddComponent<MeshRenderer>());
            var screen = core.AddComponent<ScreenRenderer>();
            Set(screen, "_camera", game.WorldCamera);
            Set(screen, "_image", core.AddComponent<RawImage>());
            core.SetActive(true);
            ListColoring.Init();
            // MessageScreen opens in the Message2 scene. Its builder gives it text, icon and
            // button, so tests can read the message and press the button.
            Scene<MessageScreen>("Message2", m => { m.Text = Make<TextLabel>(m); m.Icon = Make<TkSprite>(m); m.Button = Make<Button>(m); });
            Scene<PixelArt.WaitScreen>("Waiting");
            Scene<TestScreen>(Scenes.GameplayUI);
        }

        private static GameData Data
        {
            get { return StorageFileSingleton<GameData>.Instance; }
        }

        private static string Text(string key)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(key);
        }

        private static T Make<T>(Component parent, string name = null) where T : Component
        {
            // A RectTransform must be requested when the object is created, because it replaces
            // the plain Transform. For Transform or RectTransform, the component already present
            // is returned instead of adding a second one; any other type is added.
            var go = new GameObject(name ?? typeof(T).Name, typeof(T) == typeof(RectTransform) ? new[] { typeof(RectTransform) } : new Type[0]);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        private static void Set(object target, string field, object value)
        {
            // Writes a field by name, public or not. The field must be declared on the runtime
            // type; a missing name makes GetField return null and the call throw.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static T Get<T>(object target, string field)
        {
            // Reads a non-public instance field by name and casts it to T.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>A scene as the build holds it: its root with the fields the scene sets.</summary>
        private void Scene<T>(string name, Action<T> build = null) where T : RootObject
        {
            // Nothing is built now; the callback runs when the scene loads. The root is created
            // inactive so build can fill its fields before components wake. It is then recorded in
            // _roots and activated. Canvas is whatever Canvas the object has once T is added.
            EngineScenes.RegisterScene(name, scene =>
            {
                var go = new GameObject(name);
                go.SetActive(false);
                go.AddComponent<Animator>();
                go.AddComponent<ClipPlayer>();
                var root = go.AddComponent<T>();
                root.Canvas = go.GetComponent<Canvas>();
                if (build != null)
                    build(root);
                _roots[name] = root;
                go.SetActive(true);
            });
        }

        private T Opened<T>(string name) where T : RootObject
        {
            // Waits until the latest root for the name exists, is not destroyed, is active and is
            // not hiding. It then steps once more, so the root's first frame runs before the test
            // uses it.
            RunUntil(() => _roots.ContainsKey(name) && _roots[name] && _roots[name].gameObject.activeInHierarchy && !_roots[name].IsHided);
            PlayerLoop.Step();
            return (T)_roots[name];
        }

        private string GameplayOpened()
        {
            // The gameplay TestScreen must have logged exactly one init data, or Single throws.
            // The result reads, for example, "Duck from Gallery".
            var data = (GameplayScreen.InitData)Opened<TestScreen>(Scenes.GameplayUI).Log.Single();
            return data.Id + " from " + data.MenuPage;
        }

        /// <summary>The launch as AppDelegate does it; a first launch offers premium, skipped unless kept.</summary>
        private PremiumDialog Launch(bool keepOffer = false)
        {
            // The week and month items are one object, both bought as the small subscription.
            // CloseButton and RestoreMessage share one transform. Each product item reports to its
            // own result handler on the dialog.
            Scene<PremiumDialog>("FirstPremiumDialog", d =>
            {
                d.FreeRoot = new GameObject("Free");
                d.Title = Make<TextLabel>(d);
                d.Icon = Make<TkSprite>(d);
                d.CloseButton = d.RestoreMessage = Make<Transform>(d);
                d._freeProductItem = Product(d, "SubscriptionFree", d.OnFreeConsumeResult);
                d._weekProductItem = d._monthProductItem = Product(d, "SubscriptionSmall", d.OnSmallConsumeResult);
                d._yearProductItem = Product(d, "SubscriptionBig", d.OnBigConsumeResult);
                Set(d, "_termsOfUseLocalized", Make<MultiplyLocalized>(d));
            });
            SubscriptionMan.Instance.Init();
            var products = new InAppProductsCollection();
            PurchaseCollection.Instance.AddRange(
                InAppPurchase.Create("SubscriptionFree", new SubscriptionProduct(), products, InAppProductLib.SubscriptionFree),
                InAppPurchase.Create("SubscriptionSmall", new SubscriptionProduct(), products, InAppProductLib.SubscriptionSmall),
                InAppPurchase.Create("SubscriptionBig", new SubscriptionProduct(), products, InAppProductLib.SubscriptionBig));
            // The three purchases and AddInAppPurchase share the same products collection.
            HiveFoundation.CreateHost().AddAopAspects(PixelArtAop.GetAspects().ToArray()).AddAopJoinPoints(PixelArtAop.GetJoinPointDefinitions().ToArray())
                .AddInAppPurchase(products).AddPellaVik(settings => settings.AnalyticsData = Data.Analytics).BuildAndRun();
            // The first-launch offer must open for Launch to return. Without keepOffer it is
            // cancelled, so the test starts with no dialog.
            var offer = Opened<PremiumDialog>("FirstPremiumDialog");
            if (!keepOffer)
                offer.Cancel();
            return offer;
        }

        /// <summary>
        /// Creates a product item named after its key, with a handler group. Price changes are
        /// logged as key and price, which tests wait for in _log. Success reports true to the
        /// dialog's handler and cancel reports false.
        /// </summary>
        private ProductItem Product(Component dialog, string key, Action<bool> result)
        {
            var item = Make<ProductItem>(dialog, key);
            item.Key = key;
            var handlers = item.gameObject.AddComponent<ProductHandlerGroup>();
            handlers.TextPricePart.OnPriceChanged.AddListener(price => _log.Add(key + " " + price));
            handlers.SucceededPart.OnSucceeded.AddListener(() => result(true));
            handlers.SucceededPart.OnCancel.AddListener(() => result(false));
            return item;
        }

        /// <summary>The main menu scene with its gallery tab and the prefabs the tab lists the images with.</summary>
        private MainMenuScreen Menu()
        {
            var preview = Make<StillPreview>(null, "ImagePreview3D");
            // The preview template stays inactive, and its Pro child serves as the premium mark.
            preview.gameObject.SetActive(false);
            preview.PremiumMark = Make<Transform>(preview, "Pro").gameObject;
            Resources.RegisterPrefab(Prefabs.ImagePreview3D, preview.gameObject);
            var panel = Make<ImagePreviewUI>(null, "ImagePanel");
            panel.StartGameplayButton = Make<Button>(panel);
            panel.Background = Make<TkSprite>(panel);
            panel.previewObject = panel.transform;
            Resources.RegisterPrefab(Prefabs.ImagePanel, panel.gameObject);
            var page = Make<VerticalPage>(null, "VerticalPage");
            var scroll = Make<RectTransform>(page, "Scroll");
            scroll.sizeDelta = new Vector2(600, 1000);
            page.Scroll = scroll.gameObject.AddComponent<LayoutControl.MMVerticalPageScroll>();
            page.Scroll.Content = page.ContentRoot = Make<RectTransform>(scroll, "Content");
            page.ContentRoot.sizeDelta = new Vector2(600, 2000);
            var grid = page.ContentRoot.gameObject.AddComponent<GridLayoutGroup>();
            // Two 300-wide cells fill the 600-wide content, so images sit two per row. Rows are
            // 320 apart (a 300 cell plus 20 spacing) after 10 of top padding. Crown, the third
            // image, therefore starts the second row, 330 down.
            grid.cellSize = new Vector2(300, 300);
            grid.spacing = new Vector2(0, 20);
            grid.padding = new RectOffset(0, 0, 10, 0);
            Resources.RegisterPrefab(Prefabs.VerticalPage, page.gameObject);
            var mark = Make<FreeAdMark>(null, "FreeAdMark");
            mark.Label = Make<TextLabel>(mark);
            Resources.RegisterPrefab(Prefabs.FreeAdMark, mark.gameObject);
            // The menu's only tab is a ColoringPageRoot named Gallery. That name is what gameplay
            // init data reports as MenuPage and what MMTargetPage refers to.
            Scene<MainMenuScreen>(Scenes.MainMenu, m => Make<ColoringPageRoot>(m, "Gallery"));
            Hive.SceneManager.Instance.LoadScene(new ImmediateSceneTransition(Scenes.MainMenu));
            return Opened<MainMenuScreen>(Scenes.MainMenu);
        }

        private static ImagePreviewUI Panel(MainMenuScreen menu, string id)
        {
            // Panels are named by image id. Single throws if no panel or more than one has that
            // id.
            return menu.GetComponentsInChildren<ImagePreviewUI>().Single(p => p.name == id);
        }

        [Fact]
        public void TheGalleryListsItsImagesAndASocialLockedOneOpensAfterTheFollow()
        {
            Scene<SocialDialog>(Scenes.SocialDialog, d => { Set(d, "_closeButton", Make<Button>(d)); Set(d, "_socialButton", Make<Button>(d)); });
            var menu = Menu();
            // The gallery is expected to list Duck, Mushroom, Crown and Heart in that order.
            Assert.Equal(new[] { "Duck", "Mushroom", "Crown", "Heart" }, menu.GetComponentInChildren<VerticalPage>().ContentRoot.Cast<Transform>().Select(t => t.name));

            Panel(menu, "Duck").StartGameplayButton.Press();
            // Pressing the follow button is expected to unlock Duck, open its first social link
            // and start gameplay from the Gallery page.
            Get<Button>(Opened<SocialDialog>(Scenes.SocialDialog), "_socialButton").Press();
            Assert.Equal("Duck from Gallery", GameplayOpened());
            Assert.True(ListColoring.GetById("Duck").Data.Unlocked);
            Assert.Equal(ListColoring.GetById("Duck").SubsUrls[0], Application.LastOpenedUrl);
            // The menu is expected to be destroyed once gameplay has opened.
            RunUntil(() => !menu);
        }

        [Fact]
        public void TheMenuLiftsTheWhiteMaskAndScrollsBackToTheImageLastPlayedFromItsPage()
        {
            bool shown = false;
            // The white mask is shown first, so the test can check that opening the menu lifts it
            // and enables touch.
            WhiteMask.Instance.Show(0f, () => shown = true);
            RunUntil(() => shown);
            // The target page and item make the menu scroll back to Crown. The target item is
            // expected to be cleared once used.
            Data.MMTargetPage = "Gallery";
            Data.MMTargetItem = "Crown";
            var menu = Menu();
            RunUntil(() => !Get<Renderer>(WhiteMask.Instance, "_renderer").enabled);
            Assert.True(GameCore.Instance.ActiveTouch);

            var content = menu.GetComponentInChildren<VerticalPage>().ContentRoot;
            Assert.Equal("Crown", content.GetChild(2).name);
            // The expected content offset for Crown's row, compared to one decimal place.
            Assert.Equal(310f, content.localPosition.y, 1);
            Assert.Null(Data.MMTargetItem);
        }

        [Fact]
        public void APageShownAgainBeforeItsLayoutIsReadyStillShowsOnce()
        {
            var menu = Menu();
            var page = VerticalPage.Create(menu.transform, Prefabs.ImagePanel, ListColoring.Get(ColoringFilter.Gallery));
            var shown = new List<int>();
            // The second show call comes one step after the first, before the layout is ready.
            // Only its callback is expected, and only once, even after five more frames.
            page.SetShowed(true, () => shown.Add(1));
            PlayerLoop.Step();
            page.SetShowed(true, () => shown.Add(2));
            RunUntil(() => shown.Count > 0);
            PlayerLoop.Run(5);
            Assert.Equal(new[] { 2 }, shown);
        }

        [Fact]
        public void ATabLeftWhileItsPageSlidesInShowsItsPageWhenOpenedAgain()
        {
            var menu = Menu();
            var gallery = menu.GetComponentInChildren<ColoringPageRoot>();
            gallery.gameObject.SetActive(false);
            // The tab is switched off for a second while its page slides in, then back on. After
            // another second its page is expected at z 1000.
            PlayerLoop.RunSeconds(1f);
            gallery.gameObject.SetActive(true);
            PlayerLoop.RunSeconds(1f);
            Assert.Equal(1000f, gallery.transform.localPosition.z);
        }

        [Fact]
        public void ClearingAnImagesProgressKeepsItsPanelInTheGallery()
        {
            var menu = Menu();
            var panel = Panel(menu, "Crown");
            // The background is tinted so that its reset to white after clearing shows the panel
            // was refreshed. Assert.True(panel) checks the panel was not destroyed.
            panel.Background.Color = Color.blue;
            ListColoring.GetById("Crown").ClearProgress();
            PlayerLoop.Step();
            Assert.True(panel);
            Assert.Equal(Color.white, panel.Background.Color);
        }

        [Fact]
        public void AMessageShownWhileAnotherIsOpenFollowsItWithItsOwnCallback()
        {
            var done = new List<string>();
            MessageScreen.Show("first", MessageType.Info, () => done.Add("first"));
            var screen = Opened<MessageScreen>("Message2");
            // The second message queues behind the first. The screen keeps the first text until
            // its button is pressed, and each callback runs when its own message closes.
            MessageScreen.Show("second", MessageType.Error, () => done.Add("second"));
            Assert.Equal("first", screen.Text.Text);

            screen.Button.Press();
            Assert.Equal("second", screen.Text.Text);
            screen.Button.Press();
            Assert.Equal(new[] { "first", "second" }, done);
        }

        [Fact]
        public void AReadyDailyImageIsConsumedWhenTheMenuStartsAndJoinsTheGallery()
        {
            FirstUse(typeof(DailyBonus));
            // An unlock time one minute in the past makes the daily image ready when the menu
            // starts.
            Data.DailyBonus.TimeUnlock = DateTime.Now.AddMinutes(-1);
            Scene<ConsumeDailyBonusDialog>(Scenes.ConsumeDailyBonusDialog, d =>
            {
                var preview = Make<VoxelModelPreview>(d);
                preview.Model = Make<VoxelModel>(preview);
                preview.Model.Content = Make<Transform>(preview.Model, "Content");
                Set(d, "_modelPreview", preview);
                Set(d, "_buttonClose", Make<ButtonHandler>(d));
            });
            Menu();
            var dialog = Opened<ConsumeDailyBonusDialog>(Scenes.ConsumeDailyBonusDialog);
            Assert.Equal("Star", DailyBonus.Id);
            // The next unlock is expected at 14:00 local time on the following day.
            Assert.Equal(DateTime.Now.Date.AddDays(1).AddHours(14), DailyBonus.TimeUnlock);
            // The dialog's voxel preview is expected to show a model the size of Gift's.
            Assert.Equal(ListColoring.GetById("Gift").Model.Size, dialog.GetComponentInChildren<VoxelModel>().ModelSize);

            Get<ButtonHandler>(dialog, "_buttonClose").OnPressed.Invoke();
            RunUntil(() => !dialog);
            var menu = Opened<MainMenuScreen>(Scenes.MainMenu);
            // After the dialog closes, Gift is expected among the gallery panels.
            Assert.Contains("Gift", menu.GetComponentInChildren<VerticalPage>().ContentRoot.Cast<Transform>().Select(t => t.name));
        }

        [Fact]
        public void APreviewModelIsBuiltWhileTheLightIsOnAndItHasAShadow()
        {
            var frame = Make<RectTransform>(null, "Frame");
            frame.sizeDelta = new Vector2(300, 300);
            var preview = Make<VoxelModelPreview>(frame);
            preview.Model = Make<VoxelModel>(preview);
            preview.Model.Content = Make<Transform>(preview.Model, "Content");
            preview.Model.Shadow = preview.Model.gameObject.AddComponent<ShadowVolume>();
            // The light setting starts on. After a load with a shadow volume attached, the mesh is
            // expected to exist at once.
            Assert.True(Data.LightEnabled);

            preview.LoadModel("Gift");
            Assert.NotNull(preview.Model.MeshFilter.sharedMesh);
        }

        [Fact]
        public void AVideoLockedImageCountsItsVideosAndAPremiumOneOpensAfterTheUnlockDialogsVideo()
        {
            Launch();
            Scene<UnlockItemDialog>(Scenes.UnlockItemDialog, d =>
            {
                var preview = Make<VoxelModelPreview>(d);
                preview.Model = Make<VoxelModel>(preview);
                preview.Model.Content = Make<Transform>(preview.Model, "Content");
                Set(d, "_modelPreview", preview);
                foreach (var button in new[] { "_buttonClose", "_buttonShowVideo", "_buttonPremium" })
                    Set(d, button, Make<ButtonHandler>(d, button));
            });
            var menu = Menu();
            var mushroom = Panel(menu, "Mushroom");
            mushroom.StartGameplayButton.Press();
            // Mushroom is unlocked by videos. One press shows one video, the mark then reads 1/2,
            // and gameplay is not expected even after 30 frames.
            RunUntil(() => ListColoring.GetById("Mushroom").CountShownAds == 1);
            Assert.Equal("1/2", mushroom.GetComponentInChildren<FreeAdMark>().Label.Text);
            PlayerLoop.Run(30);
            Assert.False(_roots.ContainsKey(Scenes.GameplayUI));

            var panel = Panel(menu, "Crown");
            // The true argument includes inactive children when finding Crown's preview. Its
            // premium mark is expected to be hidden after the unlock.
            var mark = panel.GetComponentInChildren<StillPreview>(true).PremiumMark;
            panel.StartGameplayButton.Press();
            // Watching the unlock dialog's video is expected to unlock Crown and open it in
            // gameplay.
            Get<ButtonHandler>(Opened<UnlockItemDialog>(Scenes.UnlockItemDialog), "_buttonShowVideo").OnPressed.Invoke();
            Assert.Equal("Crown from Gallery", GameplayOpened());
            Assert.True(ListColoring.GetById("Crown").Data.Unlocked);
            Assert.False(mark.activeSelf);
        }

        [Fact]
        public void TheFirstLaunchOfferShowsPricesAndAnUnpaidBuyKeepsThePlayerFree()
        {
            var offer = Launch(true);
            // Prices arrive later, so the test waits until the big subscription's placeholder
            // price has been logged.
            RunUntil(() => _log.Contains("SubscriptionBig " + UnpaidStore.PlaceholderPrice));
            Assert.Equal(AppProfile.Instance.ProductName, offer.Title.Text);
            Assert.True(AdvertisingManager.Instance.CrossPromoSuppressed);
            Assert.Contains("[AnalyticsHelper] startup_subscription_dialog_show", _log);

            // Buying with the default store is expected to show the cannot-connect message and
            // leave the player free.
            offer._yearProductItem.Get();
            Assert.Equal(Messages.CannotConectToStrore, Opened<MessageScreen>("Message2").Text.Text);
            Assert.False(Data.PremiumAccount);
            offer.Cancel();
            RunUntil(() => !offer);
            Assert.DoesNotContain(Errors, e => e.Contains("Exception"));
            Assert.Contains(_log, l => l.Contains("Vip_Screen_is_Used") && l.Contains("Closed"));
            Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);

            // For a premium player the premium dialog is expected not to open at all.
            Data.PremiumAccount = true;
            UIHelper.ShowPremiumDialog(global::Analytics.SubscriberType.Standart);
            Assert.Equal(0, DialogManager.Instance.TotalDialogs);
        }

        [Fact]
        public void SettingsSaveAndApplyTheirSwitchesAndRestoreFindsNothing()
        {
            Launch();
            Scene<SettingsDialog>(Scenes.Settings, d =>
            {
                foreach (var label in new[] { "_title", "_version" })
                    Set(d, label, Make<TextLabel>(d));
                Set(d, "_termsAndPrivacyButton", new GameObject("Terms"));
                // ProButtonRoot and TapticButton share one object, and the sound, taptic and light
                // toggles share one ToggleControl.
                d.ProButtonRoot = d.TapticButton = new GameObject("Pro");
                d.CloseButton = Make<Transform>(d);
                var settings = Make<MMSettings>(d);
                settings.SfxControl = settings.TapticControl = settings.LightControl = Make<ToggleControl>(settings);
                var dropdown = Make<Dropdown>(settings);
                // Index 1 matches the Disabled shadow type set before the dialog opens. Index 0
                // matches the Volume type that selecting it is expected to save.
                dropdown.options.AddRange(new[] { new Dropdown.OptionData("Volume"), new Dropdown.OptionData("Off") });
                Set(Make<ShadowSwitch>(settings), "_dropdown", dropdown);
            });
            Data.shadowType = ShadowType.Disabled;
            SettingsDialog.Show();
            var dialog = Opened<SettingsDialog>(Scenes.Settings);
            var switches = dialog.GetComponentInChildren<MMSettings>();
            var shadow = switches.GetComponentInChildren<Dropdown>();
            Assert.True(switches.SfxControl.Value);
            Assert.Equal(1, shadow.value);
            switches.SwitchSfx();
            switches.SwitchTaptic();
            switches.SwitchLight();
            shadow.value = 0;
            // Each switch is expected to turn its setting off. Sound off mutes both effects and
            // music, and light off selects the VoxelSimple shader.
            Assert.False(Data.SfxEnabled || Data.TapticEnabled || Data.LightEnabled);
            Assert.True(SoundManager.Instance.MuteSfx && SoundManager.Instance.MuteMusic);
            Assert.Equal("VoxelSimple", Materials.MainMaterial.shader.name);
            Assert.Equal(ShadowType.Volume, Data.shadowType);

            dialog.ShowPrivacyPolicy();
            Assert.Contains("privacy", Application.LastOpenedUrl);
            // With nothing bought, restore is expected to show the nothing-to-restore text and
            // leave the player free.
            dialog.Restore();
            Assert.Equal(Text("Store.NothingToRestore"), Opened<MessageScreen>("Message2").Text.Text);
            Assert.False(Data.PremiumAccount);
        }

        [Fact]
        public void TutorialWalksItsGestureStepsAndIsMarkedShown()
        {
            var prefab = Make<Tutorial>(null, "TutorialCanvas");
            prefab.gameObject.SetActive(false);
            // The tutorial template stays inactive while its private fields are set.
            Set(prefab, "_canvas", prefab.gameObject.AddComponent<Canvas>());
            var action = Make<TutorialAction>(prefab);
            Set(action, "_finger", Make<tk2dSprite>(action));
            Set(action, "_finger2", Make<tk2dSprite>(action));
            Set(prefab, "_action", action);
            foreach (var name in new[] { "_close", "_skip" })
            {
                // Field names are built from the prefix: _close gives _closeButton and
                // _closeButtonFader.
                Set(prefab, name + "Button", Make<Button>(prefab, name));
                Set(prefab, name + "ButtonFader", Make<GraphicsFader>(prefab));
            }
            Set(prefab, "_title", Make<TextLabel>(prefab));
            Set(prefab, "_message", Make<TextLabel>(prefab));
            Set(prefab, "_background", Make<TkSprite>(prefab));
            Resources.RegisterPrefab(Prefabs.Tutorial, prefab.gameObject);
            // Creating the tutorial is expected to mark it shown at once.
            var tutorial = Tutorial.Create(null);
            tutorial.gameObject.SetActive(true);
            Assert.True(Data.TutorialIsShown);
            var close = Get<Button>(tutorial, "_closeButton");
            var title = Get<TextLabel>(tutorial, "_title");
            PlayerLoop.RunSeconds(1.5f);
            Assert.False(close.Collider.enabled);
            Assert.Equal(Text("Tutorial.Rotate"), title.Text);

            // Holding the mouse button for four seconds is expected to finish the rotate step.
            // That enables close and shows the rotate message; pressing close then moves to the
            // zoom step.
            Input.SetMouseButton(0, true, Vector3.zero);
            PlayerLoop.RunSeconds(4f);
            Input.SetMouseButton(0, false, Vector3.zero);
            Assert.True(close.Collider.enabled);
            Assert.Equal(Text("Tutorial.RotateMessage"), title.Text);
            close.Press();
            PlayerLoop.RunSeconds(2f);
            Assert.Equal(Text("Tutorial.Zoom"), title.Text);

            // Skip ends the tutorial, and 1.2 seconds later its object is expected to be
            // destroyed.
            Get<Button>(tutorial, "_skipButton").Press();
            PlayerLoop.RunSeconds(1.2f);
            Assert.False(tutorial);
        }

        [Fact]
        public void ResultScreenKeepsTheBackgroundOpensProToolsForPremiumAndExitsToTheMenu()
        {
            // The main menu here is a bare TestScreen, used only to see the result screen exit to
            // it.
            Scene<TestScreen>(Scenes.MainMenu);
            new GameObject("Scroll", typeof(TransformGesture), typeof(PressGesture), typeof(TapGesture)).AddComponent<ScrollRoot>();
            var field = new GameObject("Field");
            field.SetActive(false);
            field.AddComponent<GameField3D>().enabled = false;
            field.SetActive(true);
            var result = new GameObject("Result");
            result.SetActive(false);
            var screen = result.AddComponent<ColoringResultScreen>();
            screen.PressTextLabel = screen.HashtagTextLabel = screen.ToUseTextLabel = screen.MessageTextLabel = Make<TextLabel>(screen);
            screen.ResultFrame = screen.BackgroundFrame = screen.Lines = screen.FrameLines = Make<ColoringResultFrame>(screen);
            screen.Top = screen.Bottom = screen.ShareTop = screen.ShareBottom = Make<Transform>(screen);
            screen.backButton = new GameObject("Back");
            var tools = Make<ResultToolsControl>(screen);
            tools.ToolBar = Make<Transform>(tools);
            tools.CloseButton = Make<Button>(tools, "Close");
            tools.CompleteButton = Make<Button>(tools, "Complete");
            tools.Titles = Make<ColoringSetupTitle>(tools);
            var colors = Make<BackColorPage>(tools);
            // Two colours and two slots, so the second slot's item is blue.
            colors.Colors = new List<Color> { Color.white, Color.blue };
            colors.ContentRoot = Make<Transform>(colors);
            Make<Transform>(colors.ContentRoot);
            Make<Transform>(colors.ContentRoot);
            var item = Make<BackColorItem>(null, "BackColorItem");
            item.gameObject.AddComponent<TkSprite>();
            item.Button = Make<Button>(item);
            item.Button.gameObject.AddComponent<TkSprite>();
            colors.ItemPrefab = item.gameObject;
            tools.Pages = new List<ToolPage> { colors, Make<ToolPage>(tools, "Light") };
            result.SetActive(true);
            screen.Show("Heart");
            PlayerLoop.Step();

            tools.ShowBackColors(false);
            // Pressing the second slot's item is expected to set Heart's background and the world
            // camera to blue and mark Heart completed.
            colors.ContentRoot.GetChild(1).GetComponentInChildren<BackColorItem>().Button.Press();
            var heart = ListColoring.GetById("Heart").Data;
            Assert.Equal(new object[] { Color.blue, Color.blue, ColoringState.Completed }, new object[] { heart.Background, GameCore.Instance.WorldCamera.backgroundColor, heart.State });
            // The light page is expected to open only for premium players; a free player stays on
            // the colours page.
            tools.ShowLightInt(true);
            Assert.Same(colors, tools.SelectedPage);
            Data.PremiumAccount = true;
            tools.ShowLightInt(true);
            Assert.Same(tools.Pages[1], tools.SelectedPage);

            Data.FinishedCount = 1;
            // Exit is expected to raise the finished count from 1 to 2 and return to the main
            // menu.
            screen.Exit();
            Opened<TestScreen>(Scenes.MainMenu);
            Assert.Equal(2, Data.FinishedCount);
        }
    }
}
