/*
 * Base state machine for one scene change, advanced once per frame by the scene manager. It finds
 * its scene by name after loading, takes the scene's root component, runs a one-time start step,
 * and raises Loaded and Completed; subclasses move State from Loading through Animation to
 * Finished. Touch is switched off at start when DisableTouch is set and back on when Completed
 * fires.
 */
namespace Hive
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

#pragma warning disable 0649

    public abstract class SceneTransition
    {
        public enum TransitionState
        {
            Loading,
            Animation,
            Finished
        }

        protected Scene _scene;
        protected RootObject _root;

        public TransitionState State;
        public AsyncOperation LoadingOperation;
        public string SceneName;
        public object Data;
        public bool Started;
        public bool SceneRenamed;
        public AudioClip Sfx;
        private bool _skipedFirstFrame;

        public Scene Scene
        {
            get { return _scene; }
        }

        public RootObject Root
        {
            get { return _root; }
        }
        
        /// <summary>
        /// For a scene that is already loaded, the scene and root are bound now, and marking the
        /// transition loaded keeps OnLoaded from firing later.
        /// </summary>
        public SceneTransition (Scene scene, SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true) : this(scene.name, null, onCompleted, sfx, disableTouch)
        {
            this._scene = scene;
            this._root = (scene).GetRootComponent<RootObject>();
            this._loaded = true;
            this._sceneFound = true;
        }

        public SceneTransition (string name, object data = null, SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true)
            : this()
        {
            this.SceneName = name;
            this.Completed += onCompleted;
            this.Data = data;
            DisableTouch = disableTouch;

            if (!string.IsNullOrEmpty(sfx))
            {
                this.Sfx = SoundManager.Instance.GetClip(sfx);
            }
        }

        public bool DisableTouch = true;

        public SceneTransition ()
        {
            // Every other constructor reaches this one, so restoring touch always runs before any
            // Completed handler added later.
            this.Completed += (Scene scene) => Game.Instance.ActiveTouch = true;
        }

        
        public event SceneLoadedHandler Loaded;
        /// <summary>
        /// Skipped for bound or pre-loaded transitions. Otherwise Loaded fires first, then the root
        /// receives Data and raises its own OnDataLoaded.
        /// </summary>
        internal void OnLoaded (Scene scene)
        {
            if (this._loaded)
            {
                return;
            }

            if (this.Loaded != null)
            {
                this.Loaded(scene);
            }

            if (this._root != null)
            {
                this._root.OnLoaded(this.Data);
                this._root.TryRiseOnDataLoaded();
            }
        }


        internal void BindRootComponent(RootObject root)
        {
            this._loaded = true;
            this._root = root;
            this._scene = root.gameObject.scene;
            this._sceneFound = true;
        }

        internal void BindScene(Scene scene)
        {
            this._scene = scene;
            this._sceneFound = true;
        }

        public event SceneLoadedHandler Completed;
        internal void OnCompleted (Scene scene)
        {
            if (this.Completed != null)
            {
                this.Completed(scene);
            }
        }

        private bool _sceneFound;
        private bool _loaded;

        public virtual void Update ()
        {
            // The first Update does nothing here; subclasses still run their own logic after
            // calling into it.
            if (!_skipedFirstFrame)
            {
                _skipedFirstFrame = true;
                return;
            }

            // Runs once per Started reset: it disables touch, plays the sound and enables the
            // root's Animator.
            if (!Started)
            {
                Started = true;

                if (DisableTouch)
                {
                    Game.Instance.ActiveTouch = false;
                }

                if (this.Sfx != null)
                {
                    SoundManager.Instance.PlaySfx(this.Sfx, false);
                }

                if (this._root != null && this._root.Animator != null)
                {
                    this._root.Animator.enabled = true;
                }
            }

            // The scene is looked up by name only after the load is done, or right away when
            // nothing is loading.
            if (!_sceneFound)
            {
                if(LoadingOperation == null || LoadingOperation.isDone)
				{
					_scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
					_sceneFound = true;
				}
            }

            // The root is taken from the scene once the scene is loaded, and its Animator is
            // enabled.
            if (this._root == null)
            {
                if (_sceneFound && this._scene.isLoaded)
                {
                    this._root = this._scene.GetRootComponent<RootObject>();
                    if (this._root != null && this._root.Animator != null)
                    {
                        this._root.Animator.enabled = true;
                    }
                }
            }
        }
    }
}
