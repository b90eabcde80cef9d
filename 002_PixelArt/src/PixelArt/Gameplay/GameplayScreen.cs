/*
 * Hosts the gameplay UI around a 3D coloring. On load it records the picture and menu page, loads
 * the Gameplay3D scene, and initializes that scene's coloring root once the transition completes.
 * The completion paths unload this screen's scene and show the result screen; the exit path
 * switches to the main menu and unloads the gameplay scene. _transitionActive blocks all of these
 * while the gameplay scene is still loading. The tutorial flow locks painting and hides palette
 * parts, then unlocks them as tutorial events fire. Boosters are granted one second after Start.
 */
using Hive;
using Hive.AopParadigm;
using Hive.IO.StorageFiles;
using Hive.PellaVik;
using Newtonsoft.Json;
using System.Collections;
using Tween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SceneManager = Hive.SceneManager;

namespace PixelArt.Gameplay
{
    public class GameplayScreen : SceneScreen
    {
        public Button BackButton;
        public ClearColoringView ClearColoringView;

        public BombBooster Bomb;
        public MagicBooster Magic;

        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened screen.
        /// </summary>
        public static GameplayScreen Instance { get { return _instance; } }
        private static GameplayScreen _instance = null;

        public GameObject ToolBar;
        
        public PaletteBar PaletteBar;

        private Scene? _gameplayScene = null;

        private InitData _data;

        /// <summary>
        /// This flag is static so it outlives the screen. After the invitation is first shown, the
        /// next Start only clears the flag and skips the gameplay-start branch that one time.
        /// </summary>
        private static bool _awaitingTutorial = false;
        
        private bool _transitionActive = false;

        private ManualCrossPromoSuppressionStrategy _cps = null;

        protected override void Start()
        {
            base.Start();

            Canvas.worldCamera = Game.Instance.DialogCamera;

            // The three branches exclude each other. Banner display and the gameplay-start join
            // point are reached only when the invitation was shown earlier, no skip is pending,
            // and the tutorial has been seen.
            if (!StorageFileSingleton<GameData>.Instance.TutorialInvitationIsShown)
            {
                MainMenu.TutorialInvitationDialog.Show();
                StorageFileSingleton<GameData>.Instance.TutorialInvitationIsShown = true;
                _awaitingTutorial = true;
            }
            else if (_awaitingTutorial)
            {
                _awaitingTutorial = false;
            }
            else if (StorageFileSingleton<GameData>.Instance.TutorialIsShown)
            {
                Banner.IsShowed = true;
                JoinPoints.OnStartGameplayJPA.StartGameplay(AOP.Advice);
            }

            // The one-second delay runs as a tween on this transform.
            transform.RunTween(new Sequence(new Delay(1f), new InvokeAction(() =>
            {
                AddBoosters();
            })));
        }

        private void Awake()
        {
            _instance = this;
        }
        
        public void BoosterIsUsed(Analytics.BoosterType type)
        {
            Analytics.BoosterIsUsed(type, _data.Id);
        }

        /// <summary>
        /// Expects InitData whose Id exists in ListColoring. The remembered item and page are saved
        /// so the menu can return to them.
        /// </summary>
        public override void OnLoaded(object data)
        {
            _data = data as InitData;
            var coloring = ListColoring.GetById(_data.Id);
            ClearColoringView.Item = coloring;

            StorageFileSingleton<GameData>.Instance.MMTargetItem = coloring.Id;
            StorageFileSingleton<GameData>.Instance.MMTargetPage = _data.MenuPage;

            // Loading sets _transitionActive, so the complete and exit paths do nothing until the
            // scene callback runs.
            LoadGameplay3DScreen(coloring);
            Analytics.FailPictureResult(_data.Id);

            // The session counter goes up on every gameplay load.
            StorageFileSingleton<GameData>.Instance.SessionNumber++;
        }

        public override void OnBackButtonPressed()
        {
            Exit();
        }

        /// <summary>
        /// This completion path shows the painted layers, poses the model into the result frame and
        /// goes straight to the results, without confetti.
        /// </summary>
        public void PressCompleteImage()
        {
            if (_transitionActive)
            {
                return;
            }

            Materials.UpdateShaders(true);

            Singleton<GameField3D>.Instance.voxelModel.publishing = true;
            Singleton<GameField3D>.Instance.voxelModel.ShowPaintedLayers();
            Singleton<GameField3D>.Instance.ResetModelPose(ColoringResult.ColoringResultScreen.Instance.Frame, true, false);

            ToResultScreen(false);
        }

        /// <summary>
        /// This completion path hides Back, poses the model, records analytics, and moves to the
        /// results only after the confetti callback fires.
        /// </summary>
        public void CompleteImage()
        {
            if (_transitionActive)
            {
                return;
            }

            BackButton.gameObject.SetActive(false);
            Materials.UpdateShaders(true);
            Singleton<GameField3D>.Instance.voxelModel.publishing = true;
            Singleton<GameField3D>.Instance.ResetModelPose(ColoringResult.ColoringResultScreen.Instance.Frame, true, true);

            AnalyticsHelper.OnMatchCompleted();

            Confetti.Instance.Explode(0f, () => ToResultScreen(true));

            Analytics.ComlitedPictureResult(_data.Id);
         }
        
        /// <summary>
        /// The victory flag is not read here. This screen's own scene is unloaded before the result
        /// screen is shown for the same picture.
        /// </summary>
        private void ToResultScreen(bool victory)
        {
            Banner.IsShowed = false;
            SceneManager.Instance.UnloadScene(new ImmediateSceneTransition(gameObject.scene));
            
            ColoringResult.ColoringResultScreen.Instance.Show(_data.Id);
        }

        public void Exit()
        {
            if (_transitionActive)
            {
                return;
            }

            // After the white mask has finished, this screen's scene is replaced by the main menu
            // and the gameplay scene is unloaded once its root has hidden.
            ScreenRenderer.Instance.AwakeCamera();
            WhiteMask.Instance.Show(0f, () =>
            {
                SceneManager.Instance.SwitchScene(new ImmediateSceneTransition(gameObject.scene, null, null, true),
                    new AnimationInTransition("MainMenu", null, "AnimationIn", null, null, true),
                    SceneManager.TransitionType.Unspecified);
                UnloadGameplayScreen(false);
            });
        }
        
        /// <summary>
        /// Does nothing when no gameplay scene is loaded. With force set the scene is unloaded at
        /// once; otherwise the unload waits for BaseColoringRoot.Hide to complete. _gameplayScene
        /// is cleared only after the unload is requested.
        /// </summary>
        private void UnloadGameplayScreen(bool force, bool animate = false)
        {
            if (_gameplayScene != null)
            {
                SceneTransition transition;

                if (animate)
                {
                    transition = new AnimationOutTransition(_gameplayScene.Value, "AnimationOut");
                }
                else
                {
                    transition = new ImmediateSceneTransition(_gameplayScene.Value);
                }
                
                if (force)
                {
                    SceneManager.Instance.UnloadScene(transition);
                    _gameplayScene = null;
                }
                else
                {
                    BaseColoringRoot.Instance.Hide(() => 
                    {
                        SceneManager.Instance.UnloadScene(transition);
                        _gameplayScene = null;
                    });
                }
            }
        }
        
        private void LoadGameplay3DScreen(Coloring item)
        {
            _transitionActive = true;
            
            // The callback re-enables transitions, remembers the loaded scene, and initializes the
            // root with the chosen coloring.
            SceneManager.Instance.LoadScene(new AnimationInTransition("Gameplay3D", item, "AnimationIn", scene =>
            {
                _transitionActive = false;
                _gameplayScene = scene;
                
                // The Gameplay3D scene is expected to provide a ColoringRoot3D. Any other root
                // type makes this cast null.
                var coloringRoot = BaseColoringRoot.Instance as ColoringRoot3D;
                coloringRoot.Init(item);
            }));
        }

        private Tutorial _tutorial;
        
        public void ShowTutorial()
        {
            // The cross-promo suppression is created once per screen and released in OnDestroy.
            if (_cps == null)
            {
                _cps = new ManualCrossPromoSuppressionStrategy(true);
                
                AdvertisingManager.Instance.SuppressCrossPromo(_cps);
            }
            
            ScrollRoot.Instance.LockSinglePainting = true;
            ScrollRoot.Instance.LockMultiplePainting = true;

            
            BackButton.gameObject.SetActive(false);

            // Hiding the palette parts waits four frames. PaletteBar does its setup in Start and
            // then runs a two-frame delayed selection check.
            SkipFramesAndExecute(() => {
                PaletteBar.Top.gameObject.SetActive(false);
                PaletteBar.Content.gameObject.SetActive(false);
                PaletteBar.Back.gameObject.SetActive(false);
            });
                    
            // Closing the tutorial exits to the menu. The paint step reveals the palette, and the
            // multi-paint step clears progress and unlocks multiple painting.
            _tutorial = Tutorial.Create(transform);
            _tutorial.OnClose += Exit;
            _tutorial.OnPaintTutorial += ShowPaletteBar;
            _tutorial.OnMultiplePaintTutorial += AllowMultiplePainting;
        }

        /// <summary>
        /// After one second this unlocks single painting and shows the palette content and back
        /// area, but leaves Top hidden. It selects the first color button, so the palette must
        /// contain at least one button.
        /// </summary>
        private void ShowPaletteBar()
        {
            transform.RunTween(new Sequence(new Delay(1), new InvokeAction(() =>
            {
                ScrollRoot.Instance.LockSinglePainting = false;
                PaletteBar.Content.gameObject.SetActive(true);
                PaletteBar.Back.gameObject.SetActive(true);
                PaletteBar.Buttons[0].SetSelected();
            })));
        }

        private void AllowMultiplePainting()
        {
            // Progress is cleared before multiple painting is unlocked.
            BaseColoringRoot.Instance.Map.Item.ClearProgress();
                
            ScrollRoot.Instance.LockMultiplePainting = false;
        }

        private void SkipFramesAndExecute(System.Action action)
        {
            StartCoroutine(SkipFramesAndExecuteCoroutine(action));
        }
        
        private IEnumerator SkipFramesAndExecuteCoroutine(System.Action action)
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            
            action?.Invoke();
        }
        
        /// <summary>
        /// Grants 10 of each booster only when a premium set is available. Each callback call
        /// raises the stored count by one.
        /// </summary>
        public void AddBoosters() //добавить бустеры
        {
            if (StorageFileSingleton<GameData>.Instance.GetPremiumSetIfAvailable())
            {
                Bomb.AddAmountOfBoosters(10, () => ++StorageFileSingleton<GameData>.Instance.BoosterBombCount);
                Magic.AddAmountOfBoosters(10, () => ++StorageFileSingleton<GameData>.Instance.BoosterMagicCount);
            }
        }
        /// <summary>
        /// Releases the cross-promo suppression if it exists and destroys the tutorial object this
        /// screen created.
        /// </summary>
        private void OnDestroy()
        {
            if (_cps != null)
            {
                _cps.Release();
            }

            if (_tutorial)
            {
                Destroy(_tutorial.gameObject);
            }
        }

        /// <summary>
        /// The payload OnLoaded expects: the coloring id and the menu page to return to.
        /// </summary>
        public class InitData
        {
            public string Id;
            public string MenuPage;
        }
    }
}
