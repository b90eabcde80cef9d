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
        private void Update()
        {
            var state = GetComponent<Animator>().CurrentState;
            if (state != null)
                GetComponent<RootObject>().IsHided = state == "AnimationOut";
        }
    }

    /// <summary>The ImagePreview3D prefab's picture: up at once.</summary>
    public class StillPreview : ImagePreview
    {
        protected override void StartLoad()
        {
            EndLoad();
        }
    }

    /// <summary>A main-menu tab root.</summary>
    public class GalleryRoot : VerticalPageRoot
    {
    }

    public class MenuTests : TestWorld
    {
        private readonly List<string> _log = new List<string>();
        private readonly Dictionary<string, RootObject> _roots = new Dictionary<string, RootObject>();

        public MenuTests()
        {
            FirstUse(typeof(InAppProductLib));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.logMessageReceived += (text, trace, type) => _log.Add(text);
            var core = new GameObject("Core");
            core.SetActive(false);
            core.AddComponent<EventSystem>();
            var game = core.AddComponent<GameCore>();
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
            Scene<MessageScreen>("Message2", m => { m.Text = Make<TextLabel>(m); m.Icon = Make<TkSprite>(m); m.Button = Make<Button>(m); });
            Scene<PixelArt.WaitScreen>("Waiting");
            Scene<TestScreen>(Scenes.GameplayUI);
        }

        private static GameData Data
        {
            get { return StorageFileSingleton<GameData>.Instance; }
        }

        private static T Make<T>(Component parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name, typeof(T) == typeof(RectTransform) ? new[] { typeof(RectTransform) } : new Type[0]);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>A scene as the build holds it: its root with the fields the scene sets.</summary>
        private void Scene<T>(string name, Action<T> build = null) where T : RootObject
        {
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
            RunUntil(() => _roots.ContainsKey(name) && _roots[name] && _roots[name].gameObject.activeInHierarchy && !_roots[name].IsHided);
            PlayerLoop.Step();
            return (T)_roots[name];
        }

        private GameplayScreen.InitData GameplayOpened()
        {
            return (GameplayScreen.InitData)Opened<TestScreen>(Scenes.GameplayUI).Log.Single();
        }

        /// <summary>The launch as AppDelegate does it; a first launch offers premium, skipped here unless kept.</summary>
        private PremiumDialog Launch(bool keepOffer = false)
        {
            Scene<PremiumDialog>("FirstPremiumDialog", d =>
            {
                d.FreeRoot = new GameObject("Free");
                d.Title = Make<TextLabel>(d);
                d.Icon = Make<TkSprite>(d);
                d.CloseButton = Make<Transform>(d);
                d.RestoreMessage = Make<Transform>(d);
                d._freeProductItem = Product(d, "SubscriptionFree", d.OnFreeConsumeResult);
                d._weekProductItem = Product(d, "SubscriptionSmall", d.OnSmallConsumeResult);
                d._monthProductItem = Product(d, "SubscriptionSmall", d.OnSmallConsumeResult);
                d._yearProductItem = Product(d, "SubscriptionBig", d.OnBigConsumeResult);
                Set(d, "_termsOfUseLocalized", Make<MultiplyLocalized>(d));
            });
            SubscriptionMan.Instance.Init();
            var products = new InAppProductsCollection();
            PurchaseCollection.Instance.AddRange(
                InAppPurchase.Create("SubscriptionFree", new SubscriptionProduct(), products, InAppProductLib.SubscriptionFree),
                InAppPurchase.Create("SubscriptionSmall", new SubscriptionProduct(), products, InAppProductLib.SubscriptionSmall),
                InAppPurchase.Create("SubscriptionBig", new SubscriptionProduct(), products, InAppProductLib.SubscriptionBig));
            HiveFoundation.CreateHost()
                .AddAopAspects(PixelArtAop.GetAspects().ToArray())
                .AddAopJoinPoints(PixelArtAop.GetJoinPointDefinitions().ToArray())
                .AddInAppPurchase(products)
                .AddPellaVik(settings => settings.AnalyticsData = Data.Analytics)
                .BuildAndRun();
            var offer = Opened<PremiumDialog>("FirstPremiumDialog");
            if (!keepOffer)
                offer.Cancel();
            return offer;
        }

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
            preview.gameObject.SetActive(false);
            preview.PremiumMark = Make<Transform>(preview, "Pro").gameObject;
            Resources.RegisterPrefab(Prefabs.ImagePreview3D, preview.gameObject);
            var panel = Make<ImagePreviewUI>(null, "ImagePanel");
            panel.StartGameplayButton = Make<Button>(panel);
            panel.Background = Make<TkSprite>(panel);
            panel.previewObject = panel.transform;
            Resources.RegisterPrefab(Prefabs.ImagePanel, panel.gameObject);
            var page = Make<VerticalPage>(null, "VerticalPage");
            page.ContentRoot = Make<RectTransform>(page, "Content");
            Resources.RegisterPrefab(Prefabs.VerticalPage, page.gameObject);
            var mark = Make<FreeAdMark>(null, "FreeAdMark");
            mark.Label = Make<TextLabel>(mark);
            Resources.RegisterPrefab(Prefabs.FreeAdMark, mark.gameObject);
            Scene<MainMenuScreen>(Scenes.MainMenu, m => Make<SeeAllRoot>(Make<GalleryRoot>(m, "Gallery")));
            Hive.SceneManager.Instance.LoadScene(new ImmediateSceneTransition(Scenes.MainMenu));
            return Opened<MainMenuScreen>(Scenes.MainMenu);
        }

        private ImagePreviewUI Panel(MainMenuScreen menu, string id)
        {
            return menu.GetComponentsInChildren<ImagePreviewUI>().Single(p => p.name == id);
        }

        [Fact]
        public void TheGalleryListsItsImagesAndASocialLockedOneOpensAfterTheFollow()
        {
            Scene<SocialDialog>(Scenes.SocialDialog, d => { Set(d, "_closeButton", Make<Button>(d)); Set(d, "_socialButton", Make<Button>(d)); });
            var menu = Menu();
            var content = menu.GetComponentInChildren<VerticalPage>().ContentRoot;
            Assert.Equal(new[] { "Heart", "Crown", "Mushroom", "Duck" }, content.Cast<Transform>().Select(t => t.name));

            Panel(menu, "Duck").StartGameplayButton.Press();
            var social = Opened<SocialDialog>(Scenes.SocialDialog);
            Get<Button>(social, "_socialButton").Press();
            var data = GameplayOpened();
            Assert.Equal(new[] { "Duck", "Gallery" }, new[] { data.Id, data.MenuPage });
            Assert.True(ListColoring.GetById("Duck").Data.Unlocked);
            Assert.Equal(ListColoring.GetById("Duck").SubsUrls[0], Application.LastOpenedUrl);
            RunUntil(() => !menu);
        }

        [Fact]
        public void AVideoLockedImageCountsEachVideoAndOpensAfterTheLast()
        {
            Launch();
            var panel = Panel(Menu(), "Mushroom");
            panel.StartGameplayButton.Press();
            RunUntil(() => ListColoring.GetById("Mushroom").CountShownAds == 1);
            Assert.Equal("1/2", panel.GetComponentInChildren<FreeAdMark>().Label.Text);
            PlayerLoop.Run(30);
            Assert.False(_roots.ContainsKey(Scenes.GameplayUI));

            panel.StartGameplayButton.Press();
            Assert.Equal("Mushroom", GameplayOpened().Id);
        }

        [Fact]
        public void APremiumImageOpensAfterTheVideoOfTheUnlockDialog()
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
            var panel = Panel(Menu(), "Crown");
            var mark = panel.GetComponentInChildren<StillPreview>(true).PremiumMark;
            Assert.True(mark.activeSelf);
            panel.StartGameplayButton.Press();
            var dialog = Opened<UnlockItemDialog>(Scenes.UnlockItemDialog);
            Get<ButtonHandler>(dialog, "_buttonShowVideo").OnPressed.Invoke();
            Assert.Equal("Crown", GameplayOpened().Id);
            Assert.True(ListColoring.GetById("Crown").Data.Unlocked);
            Assert.False(mark.activeSelf);
        }

        [Fact]
        public void TheFirstLaunchOfferShowsPricesAndAnUnpaidBuyKeepsThePlayerFree()
        {
            var offer = Launch(true);
            RunUntil(() => _log.Contains("SubscriptionBig " + UnpaidStore.PlaceholderPrice));
            Assert.Equal(AppProfile.Instance.ProductName, offer.Title.Text);
            Assert.True(AdvertisingManager.Instance.CrossPromoSuppressed);
            Assert.Contains("[AnalyticsHelper] startup_subscription_dialog_show", _log);

            offer._yearProductItem.Get();
            var message = Opened<MessageScreen>("Message2");
            Assert.Equal(Messages.CannotConectToStrore, message.Text.Text);
            Assert.False(Data.PremiumAccount);

            offer.Cancel();
            RunUntil(() => !offer);
            Assert.Contains(_log, l => l.Contains("Vip_Screen_is_Used") && l.Contains("Closed"));
            Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);
            Data.PremiumAccount = true;
            UIHelper.ShowPremiumDialog(global::Analytics.SubscriberType.Standart);
            Assert.Equal(0, DialogManager.Instance.TotalDialogs);
        }

        [Fact]
        public void SettingsSaveAndApplySoundLightAndShadow()
        {
            var root = new GameObject("Settings");
            root.SetActive(false);
            var settings = root.AddComponent<MMSettings>();
            settings.SfxControl = Make<ToggleControl>(settings);
            settings.TapticControl = Make<ToggleControl>(settings);
            settings.LightControl = Make<ToggleControl>(settings);
            var dropdown = Make<Dropdown>(settings);
            dropdown.options.AddRange(new[] { new Dropdown.OptionData("Volume"), new Dropdown.OptionData("Off") });
            Set(Make<ShadowSwitch>(settings), "_dropdown", dropdown);
            Data.shadowType = ShadowType.Disabled;
            root.SetActive(true);
            PlayerLoop.Step();
            Assert.True(settings.SfxControl.Value);
            Assert.Equal(1, dropdown.value);

            settings.SwitchSfx();
            settings.SwitchTaptic();
            settings.SwitchLight();
            dropdown.value = 0;
            Assert.False(Data.SfxEnabled || Data.TapticEnabled || Data.LightEnabled);
            Assert.True(SoundManager.Instance.MuteSfx && SoundManager.Instance.MuteMusic);
            Assert.Equal("VoxelSimple", Materials.MainMaterial.shader.name);
            Assert.Equal(ShadowType.Volume, Data.shadowType);
        }

        [Fact]
        public void SettingsRestoreFindsNothingAndThePrivacyLinksOpen()
        {
            Launch();
            Scene<SettingsDialog>(Scenes.Settings, d =>
            {
                Set(d, "_title", Make<TextLabel>(d));
                Set(d, "_version", Make<TextLabel>(d));
                Set(d, "_termsAndPrivacyButton", new GameObject("Terms"));
                d.ProButtonRoot = new GameObject("Pro");
                d.CloseButton = Make<Transform>(d);
                d.TapticButton = new GameObject("Taptic");
            });
            SettingsDialog.Show();
            var dialog = Opened<SettingsDialog>(Scenes.Settings);
            dialog.Restore();
            var message = Opened<MessageScreen>("Message2");
            Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Store.NothingToRestore"), message.Text.Text);
            Assert.False(Data.PremiumAccount);
            message.Button.Press();
            RunUntil(() => !message);

            dialog.ShowPrivacyPolicy();
            Assert.Contains("privacy", Application.LastOpenedUrl);
            dialog.OpenTermsAndPrivacy();
            Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Common.SomethingWentWrong"), Opened<MessageScreen>("Message2").Text.Text);
        }

        [Fact]
        public void ConfirmDialogAnswersTrueOnConfirmAndFalseOnBack()
        {
            Scene<ConfirmDialog>(Scenes.ConfirmDialog, d => d.MessageView = Make<TextLabel>(d));
            var answers = new List<bool>();
            ConfirmDialog.Show("Delete?", answers.Add);
            var dialog = Opened<ConfirmDialog>(Scenes.ConfirmDialog);
            Assert.Equal("Delete?", dialog.MessageView.Text);
            dialog.Confirm();
            RunUntil(() => !dialog);
            ConfirmDialog.Show(null, answers.Add);
            Opened<ConfirmDialog>(Scenes.ConfirmDialog).OnBackButtonPressed();
            RunUntil(() => answers.Count == 2);
            Assert.Equal(new[] { true, false }, answers);
        }

        [Fact]
        public void TutorialFromTheMenuStartsOverAndWalksItsGestureSteps()
        {
            var menu = Menu();
            var flower = ListColoring.GetById("Flower_Tutorial");
            flower.Progress.Paint(Vector3Int.zero);
            Data.TutorialIsShown = true;
            Tutorial.ToTutorial(null);
            var data = GameplayOpened();
            Assert.Equal(new[] { "Flower_Tutorial", "Gallery" }, new[] { data.Id, data.MenuPage });
            Assert.False(Data.TutorialIsShown || flower.Progress.Exist);

            var prefab = Make<Tutorial>(null, "TutorialCanvas");
            prefab.gameObject.SetActive(false);
            Set(prefab, "_canvas", prefab.gameObject.AddComponent<Canvas>());
            var action = Make<TutorialAction>(prefab);
            Set(action, "_finger", Make<tk2dSprite>(action));
            Set(action, "_finger2", Make<tk2dSprite>(action));
            Set(prefab, "_action", action);
            foreach (var button in new[] { "_closeButton", "_skipButton" })
                Set(prefab, button, Make<Button>(prefab, button));
            foreach (var fader in new[] { "_closeButtonFader", "_skipButtonFader" })
                Set(prefab, fader, Make<GraphicsFader>(prefab, fader));
            Set(prefab, "_title", Make<TextLabel>(prefab));
            Set(prefab, "_message", Make<TextLabel>(prefab));
            Set(prefab, "_background", Make<TkSprite>(prefab));
            Resources.RegisterPrefab(Prefabs.Tutorial, prefab.gameObject);
            var tutorial = Tutorial.Create(null);
            tutorial.gameObject.SetActive(true);
            Assert.True(Data.TutorialIsShown);
            var close = Get<Button>(tutorial, "_closeButton");
            var title = Get<TextLabel>(tutorial, "_title");
            PlayerLoop.RunSeconds(1.5f);
            Assert.False(close.Collider.enabled);
            Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Tutorial.Rotate"), title.Text);

            Input.SetMouseButton(0, true, Vector3.zero);
            PlayerLoop.RunSeconds(4f);
            Input.SetMouseButton(0, false, Vector3.zero);
            Assert.True(close.Collider.enabled);
            Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Tutorial.RotateMessage"), title.Text);
            close.Press();
            PlayerLoop.RunSeconds(2f);
            Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Tutorial.Zoom"), title.Text);

            bool closed = false;
            tutorial.OnClose += () => closed = true;
            Get<Button>(tutorial, "_skipButton").Press();
            Assert.True(closed);
            PlayerLoop.RunSeconds(1.2f);
            Assert.False(tutorial);
        }

        [Fact]
        public void ResultScreenKeepsTheBackgroundOpensProToolsForPremiumAndExitsToTheMenu()
        {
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
            colors.Colors = new List<Color> { Color.white, Color.blue };
            colors.ContentRoot = Make<Transform>(colors);
            Make<Transform>(colors.ContentRoot, "0");
            Make<Transform>(colors.ContentRoot, "1");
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
            colors.ContentRoot.GetChild(1).GetComponentInChildren<BackColorItem>().Button.Press();
            Assert.Equal(Color.blue, ListColoring.GetById("Heart").Data.Background);
            Assert.Equal(Color.blue, GameCore.Instance.WorldCamera.backgroundColor);
            Assert.Equal(ColoringState.Completed, ListColoring.GetById("Heart").Data.State);

            tools.ShowLightInt(true);
            Assert.Same(colors, tools.SelectedPage);
            Data.PremiumAccount = true;
            tools.ShowLightInt(true);
            Assert.Same(tools.Pages[1], tools.SelectedPage);

            Data.FinishedCount = 1;
            screen.Exit();
            Opened<TestScreen>(Scenes.MainMenu);
            Assert.Equal(2, Data.FinishedCount);
        }
    }
}
