/*
 * Drives scene transitions frame by frame and keeps a history of screen roots for back-key
 * handling. Each public method adds a transition to the active list; Update advances every
 * transition, renames newly loaded scenes to unique names, and on completion fires callbacks and
 * drops the transition. Roots enter history when their loaded scene is renamed and leave it when
 * their scene is unloaded, and the Escape key walks that history from the top.
 */
namespace Hive
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

#pragma warning disable 0649

    [AddComponentMenu("Hive/Managers/Scene Manager")]
    [DisallowMultipleComponent]
    public class SceneManager : MonoBehaviour
    {
        public enum TransitionType
        {
            SameTime,
            Sequentially,
            LoadNewFirst,
            // Names the game's screens use: the new screen is loaded before the old one goes, or no
            // order is asked for, which is the default, SameTime.
            MixInOutQueue = LoadNewFirst,
            Unspecified = SameTime
        }

        /// <summary>
        /// Transitions still running; the public methods append entries and Update removes them
        /// once they are Finished.
        /// </summary>
        private List<SceneTransition> _activeTransitions = new List<SceneTransition>();
        /// <summary>
        /// Roots in load order; the last entry is the top screen that receives back presses.
        /// </summary>
        private List<RootObject> _history = new List<RootObject>();

        private static SceneManager _instance;

        public bool InvokeBackActionThrough;

        public static SceneManager Instance
        {
            get
            {
                if (_instance == null)
                {
					_instance = Game.InitSingleton<SceneManager> ();
                }

                return _instance;
            }
        }


        private void Awake ()
        {
            // Every unloaded scene triggers Resources.UnloadUnusedAssets.
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnSceneUnloaded(Scene scene)
        {
            Resources.UnloadUnusedAssets();
        }

        private void Update ()
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into slot i. Count is reread on each pass, so transitions added by completion
            // callbacks are updated in this same frame.
            for (int i = 0; i < _activeTransitions.Count;)
            {
                var transition = _activeTransitions[i];

                //if transition is just finished
                if (transition.State == SceneTransition.TransitionState.Finished)
                {
                    //disable root's animator
                    if (transition.Root != null && transition.Root.Animator != null && transition.Root.DisableAnimator)
                    {
                        transition.Root.Animator.enabled = false;
                    }

                    // Completion runs before removal, and these callbacks may start further loads
                    // or unloads.
                    transition.OnCompleted(transition.Scene);

                    //disposing
                    _activeTransitions.RemoveAt(i);
                }
                else
                {
                    //else, continue
                    transition.Update();

                    //if transition is loading scene, then we have to rename yet another loaded scene
                    if (transition.LoadingOperation != null && !transition.SceneRenamed)
                    {
                        // Renaming happens once, as soon as the additively loaded scene reports
                        // isLoaded.
                        if (transition.Scene.isLoaded)
                        {
                            RenameScene(transition);
                        }
                    }

                    ++i;
                }
            }

            // Back presses are ignored unless Game.Instance.ActiveTouch is true. Transitions with
            // DisableTouch clear it when they start, and their Completed handler sets it again.
            if (Input.GetKeyDown(KeyCode.Escape) && Game.Instance.ActiveTouch)
            {
                if (_history.Count > 0)
                {
                    TryInvokeHistoryBackAction(1);
                }
            }
        }

        /// <summary>
        /// i counts from the top of history, with 1 being the last entry. If the called screen used
        /// ExitFromTheNextScene and a lower entry exists, the flag is cleared and the next screen
        /// down is called. With history [A, B, C], C passing the press on reaches B, and a pass
        /// from A stops because nothing lies below. The flag is always cleared on exit.
        /// </summary>
        private void TryInvokeHistoryBackAction(int i)
        {
            _history[this._history.Count - i].OnBackButtonPressed();

            if (InvokeBackActionThrough && _history.Count > i)
            {
                InvokeBackActionThrough = false;
                TryInvokeHistoryBackAction(++i);
            }
            else
            {
                InvokeBackActionThrough = false;
            }
        }

        /// <summary>
        /// This method is a bugfix.
        /// Since loaded scene has same name in a builded project.
        /// So, we have to rename by it's own.
        /// </summary>
        private void RenameScene(SceneTransition transition)
        {
            // Picks the first free suffixed name, e.g. Shop_01, then Shop_02 if that exists,
            // creates an empty scene with it and merges the loaded scene into it. The merge moves
            // the objects and destroys the source scene. The transition is then rebound, marked
            // renamed so this runs once, and its Loaded handlers fire. The root joins history if
            // it has been found by now.
            int i = 0;
            string name;
            Scene scene;
            do
            {
                ++i;
                name = transition.SceneName + "_" + i.ToString("00");
                scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(name);
            }
            while (scene.IsValid());

            transition.SceneName = name;

            var newScene = UnityEngine.SceneManagement.SceneManager.CreateScene(name);
            UnityEngine.SceneManagement.SceneManager.MergeScenes(transition.Scene, newScene);

            transition.BindScene(newScene);
            transition.SceneRenamed = true;
            transition.OnLoaded(transition.Scene);
            
            if(transition.Root != null)
            {
                _history.Add(transition.Root);
            }
        }

        public void LoadScene(SceneTransition inTransition)
        {
            if (string.IsNullOrEmpty(inTransition.SceneName))
            {
                Debug.LogError("Scene Manager: Trying to open a scene with empty name!");
                return;
            }

            _activeTransitions.Add(inTransition);
            inTransition.State = SceneTransition.TransitionState.Loading;
            inTransition.LoadingOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(inTransition.SceneName, LoadSceneMode.Additive);
        }

        public void UnloadScene(SceneTransition outTransition)
        {
            if (!outTransition.Scene.isLoaded)
            {
                Debug.LogErrorFormat("Scene Manager: Trying to unload not loaded scene ({0})!", outTransition.SceneName);
                return;
            }

            _activeTransitions.Add(outTransition);
            // Resetting Started makes the transition's one-time start step (touch off, sound,
            // Animator on) run again.
            outTransition.Started = false;
            outTransition.State = SceneTransition.TransitionState.Loading;

            // Unloading after this transition is complete
            outTransition.Completed += (Scene s) =>
                                       {
                                           if(outTransition.Root != null)
                                           {
                                               _history.Remove(outTransition.Root);
                                           }

                                           UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(outTransition.Scene);
                                       };
        }
        
        public void ShowScene(RootObject root, SceneTransition inTransition)
        {
            _activeTransitions.Add(inTransition);
            inTransition.Started = false;
            inTransition.State = SceneTransition.TransitionState.Loading;
            // Binding marks the transition as loaded, so OnLoaded is skipped and, since no rename
            // happens, the root is not added to history.
            inTransition.BindRootComponent(root);

            root.gameObject.SetActive(true);
        }

        public void HideScene(RootObject root, SceneTransition outTransition)
        {
            _activeTransitions.Add(outTransition);
            outTransition.Started = false;
            outTransition.State = SceneTransition.TransitionState.Loading;
            outTransition.Completed += (Scene scene) => { root.gameObject.SetActive(false); };

            outTransition.BindRootComponent(root);
        }

        public void SwitchScene(SceneTransition outTransition, SceneTransition inTransition, TransitionType type = TransitionType.SameTime)
        {
            // LoadNewFirst unloads the old scene after the new scene's transition completes.
            // SameTime starts both in this call. Sequentially starts loading the new scene from
            // the old transition's completion, in the same frame that its unload begins.
            if (type == TransitionType.LoadNewFirst)
            {
                inTransition.Completed += (Scene s) =>
                {
                    UnloadScene(outTransition);
                };

                LoadScene(inTransition);
            }
            else
            {
                UnloadScene(outTransition);

                if (type == TransitionType.SameTime)
                {
                    LoadScene(inTransition);
                }
                else
                {
                    outTransition.Completed += (Scene s) =>
                    {
                        LoadScene(inTransition);
                    };
                }
            }
        }


        public void UnloadAll<T>() where T : SceneScreen
        {
            // Every scene holding a T is removed from history and unloaded; a prefab asset of T
            // belongs to no valid scene and is skipped.
            T[] screens = Resources.FindObjectsOfTypeAll<T>();
            for (var i = 0; i < screens.Length; ++i)
            {
                _history.Remove(screens[i]);

                if (screens[i].gameObject.scene.IsValid())
                {
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(screens[i].gameObject.scene);
                }
            }
        }
    }

    public class SceneScreen : RootObject
    {
        protected override void Start()
        {
            base.Start();

            // Ties each screen's canvas to the game's world camera at zero plane distance.
            this.Canvas.worldCamera = Game.Instance.WorldCamera;
            this.Canvas.planeDistance = 0;
        }
    }
}
