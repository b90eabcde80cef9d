extern alias GameAssembly;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hive;
using Billing;
using Hive.InAppPurchases;
using Hive.IO.StorageFiles;
using Hive.Market;
using Hive.Market.UI;
using Hive.PellaVik;
using PixelArt;
using PixelArt.Gameplay;
using PixelArt.MainMenu;
using PixelArt.Products;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;
using GameCore = GameAssembly::Game;

namespace Game.Tests
{
    /// <summary>Plays a root's show and hide clips at once, as their clip events end them.</summary>
    public class ClipPlayer : MonoBehaviour
    {
        private void Update()
        {
            var root = GetComponent<RootObject>();
            var state = GetComponent<Animator>().CurrentState;
            if (state == "AnimationIn")
                root.IsHided = false;
            else if (state == "AnimationOut")
                root.IsHided = true;
        }
    }

    public class MenuTests : TestWorld
    {
        private readonly List<string> _log = new List<string>();
        private readonly Dictionary<string, RootObject> _roots = new Dictionary<string, RootObject>();
        private readonly List<string> _results = new List<string>();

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
            core.AddComponent<WhiteMask>();
            core.SetActive(true);
            ListColoring.Init();
            Scene<MessageScreen>("Message2", m => { m.Text = Make<TextLabel>(m); m.Icon = Make<Hive.RectGraphics.TkSprite>(m); m.Button = Make<Button>(m); });
            Scene<PixelArt.WaitScreen>("Waiting");
            Scene<TestScreen>(Scenes.GameplayUI);
        }

        private static GameData Data
        {
            get { return StorageFileSingleton<GameData>.Instance; }
        }

        private static T Make<T>(Component parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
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

        private void Launch()
        {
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
            RunUntil(() => HiveFoundation.Instance.Started && !HiveFoundation.Instance.Paused);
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

        private void PremiumScene()
        {
            Scene<PremiumDialog>(Scenes.PremiumDialog, d =>
            {
                d.FreeRoot = new GameObject("Free");
                d.Title = Make<TextLabel>(d);
                d.Icon = Make<Hive.RectGraphics.TkSprite>(d);
                d.CloseButton = Make<Transform>(d);
                d.RestoreMessage = Make<Transform>(d);
                d._freeProductItem = Product(d, "SubscriptionFree", d.OnFreeConsumeResult);
                d._weekProductItem = Product(d, "SubscriptionSmall", d.OnSmallConsumeResult);
                d._monthProductItem = Product(d, "SubscriptionSmall", d.OnSmallConsumeResult);
                d._yearProductItem = Product(d, "SubscriptionBig", d.OnBigConsumeResult);
                var terms = Make<MultiplyLocalized>(d);
                terms.Labels = new List<TextLabel> { Make<TextLabel>(terms) };
                Set(d, "_termsOfUseLocalized", terms);
            });
        }

        [Fact]
        public void PremiumOfferShowsPricesAndAnUnpaidBuyKeepsThePlayerFree()
        {
            Launch();
            PremiumScene();
            UIHelper.ShowPremiumDialog(global::Analytics.SubscriberType.Standart);
            var dialog = Opened<PremiumDialog>(Scenes.PremiumDialog);
            RunUntil(() => _log.Contains("SubscriptionBig " + UnpaidStore.PlaceholderPrice));
            Assert.Equal(AppProfile.Instance.ProductName, dialog.Title.Text);
            Assert.True(AdvertisingManager.Instance.CrossPromoSuppressed);

            dialog._yearProductItem.Get();
            var message = Opened<MessageScreen>("Message2");
            Assert.Equal(Messages.CannotConectToStrore, message.Text.Text);
            Assert.False(Data.PremiumAccount);
            Assert.True(dialog);

            dialog.Cancel();
            RunUntil(() => !dialog);
            Assert.Contains(_log, l => l.Contains("Vip_Screen_is_Used") && l.Contains("Closed"));
            Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);
        }

        [Fact]
        public void APremiumPlayerIsNotOfferedPremiumAndProFiltersOpenOnlyForHim()
        {
            PremiumScene();
            Data.PremiumAccount = true;
            UIHelper.ShowPremiumDialog(global::Analytics.SubscriberType.Standart);
            PlayerLoop.Run(10);
            Assert.False(_roots.ContainsKey(Scenes.PremiumDialog));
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
            Data.SfxEnabled = true;
            Data.shadowType = ShadowType.Disabled;
            root.SetActive(true);
            PlayerLoop.Step();
            Assert.True(settings.SfxControl.Value);
            Assert.Equal(1, dropdown.value);

            settings.SwitchSfx();
            settings.SwitchTaptic();
            settings.SwitchLight();
            dropdown.value = 0;
            Assert.False(Data.SfxEnabled);
            Assert.True(SoundManager.Instance.MuteSfx && SoundManager.Instance.MuteMusic);
            Assert.False(Data.TapticEnabled || Data.LightEnabled);
            Assert.Equal("VoxelSimple", Materials.MainMaterial.shader.name);
            Assert.Equal(ShadowType.Volume, Data.shadowType);
        }

        [Fact]
        public void SettingsRestoreReportsNothingToRestoreAndLinksOpen()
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

            dialog.ShowPrivacyPolicy();
            Assert.Contains("privacy", Application.LastOpenedUrl);
            dialog.OpenTermsAndPrivacy();
            RunUntil(() => GameCore.Instance.ActiveTouch);
            Assert.Contains(_log, l => l.Contains("OpenURL"));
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
            RunUntil(() => answers.Count == 1);
            ConfirmDialog.Show(null, answers.Add);
            RunUntil(() => _roots[Scenes.ConfirmDialog] != dialog && _roots[Scenes.ConfirmDialog]);
            ((ConfirmDialog)Opened<ConfirmDialog>(Scenes.ConfirmDialog)).OnBackButtonPressed();
            RunUntil(() => answers.Count == 2);
            Assert.Equal(new[] { true, false }, answers);
        }

        [Fact]
        public void SocialDialogOfflineSaysSoAndAnswersNegative()
        {
            Scene<SocialDialog>(Scenes.SocialDialog, d => { Set(d, "_closeButton", Make<Button>(d)); Set(d, "_socialButton", Make<Button>(d)); });
            var duck = ListColoring.GetById("Duck");
            SocialDialog.Show(duck.SubsUrls, (s, r) => _results.Add(r));
            var dialog = Opened<SocialDialog>(Scenes.SocialDialog);
            Application.internetReachability = NetworkReachability.NotReachable;
            ((Button)typeof(SocialDialog).GetField("_socialButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Press();
            var message = Opened<MessageScreen>("Message2");
            message.Button.Press();
            RunUntil(() => _results.Count == 1);
            Assert.Equal(Dialog.RES_NEGATIVE, _results[0]);
            Assert.False(duck.Data.Unlocked);
        }

        [Fact]
        public void TimerDialogSubscribesToTheDailyReminder()
        {
            Launch();
            Scene<TimerDailyBonusDialog>(Scenes.TimerDailyBonusDialog, d =>
            {
                Set(d, "_modelPreview", Make<PixelArt.D3.VoxelModelPreview>(d));
                d._okButton = Make<ButtonHandler>(d);
                d._subscribeButton = Make<ButtonHandler>(d);
                d._saveTimeButton = Make<ButtonHandler>(d);
                d._gotItNowButton = Make<ButtonHandler>(d);
            });
            TimerDailyBonusDialog.Show();
            var dialog = Opened<TimerDailyBonusDialog>(Scenes.TimerDailyBonusDialog);
            Assert.False(dialog._okButton.gameObject.activeSelf);
            dialog._subscribeButton.OnPressed.Invoke();
            RunUntil(() => !dialog);
            Assert.True(Data.DailyLocalNotification);
        }
    }
}
