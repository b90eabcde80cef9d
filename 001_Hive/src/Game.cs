/*
 * Central singleton that holds the cameras, the loading splash and shared sound defaults. It turns
 * Unity lifecycle callbacks into Launch, Resume, Pause and Quit, forwarding each to an optional
 * AppDelegateBase on the same object and then to event subscribers. The first Game to wake becomes
 * the instance and survives scene loads; later copies destroy themselves. InitSingleton finds a
 * component anywhere, or else attaches it to the core object, loading the core prefab first if
 * needed. A static pause flag makes each pause or resume transition fire only once, and Update
 * drives the tween manager every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TouchScript;
using TouchScript.InputSources;
using Tween;

    [AddComponentMenu("Hive/Game")]
    [DisallowMultipleComponent]
    public class Game : MonoBehaviour
    {
        [Header("Cameras")]
        public Camera WorldCamera;

        public Camera DialogCamera;

        [Header("Loading Splash")]
        public LoadingSplash LoadingSplash;

        /// <summary>
        /// World-space rectangle seen by WorldCamera, taken from viewport corners (0,0) and (1,1)
        /// once in Awake.
        /// </summary>
        private Rect _screenCoords;
        public Rect ScreenCoords
        {
            get
            {
                return _screenCoords;
            }
        }

        public static List<AudioClip> DefaultButtonSfxs;
        public static List<AudioClip> DefaultDialogOpenSfxs;
        public static List<AudioClip> DefaultDialogCloseSfxs;
        
        public static int DialogsDepthShift = -15;

        
        static private Game _instance;
        public static Game Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = InitSingleton<Game>();
                }
                return _instance;
            }
        }

        static private GameObject _core;

        public static T InitSingleton<T>() where T : MonoBehaviour
        {
            // Returns null during quit, so no singleton is found or re-created while the app tears
            // down.
            if (IsShuttingDown)
            {
                return null;
            }

            // используем библиотечный метод Unity для поиска компонента
            // среди всех объектов на сцене
            T instance = FindObjectOfType<T>();

            // если такого объекта нет
            if (!instance)
            {
                if (_core == null)
                {
                    //load Core prefab
                    var corePrefab = Resources.Load<GameObject>("Prefabs/worldCamera");

                    if (corePrefab == null)
                    {
                        throw new UnityException("Core prefab not found!");
                    }

                    // Instantiating the prefab runs its Game.Awake, which assigns _core; the next
                    // lines depend on that.
                    GameObject.Instantiate(corePrefab);
                }
                
                //find Core object
                instance = _core.GetComponent<T>();
                
                // если компонента нет - создаем его
                // на игровой сцене и создаем для него 
                // новый игровой объект
                if (instance == null)
                {
                    instance = _core.AddComponent<T>();
                }
            }

            return instance;
        }


        /// <summary>
        /// Starts as true, so the OnResume call made from the first Awake passes the guard and
        /// fires Resume once.
        /// </summary>
        static bool _isApplicationPaused = true;
        private static bool _isShuttingDown;

        private AppDelegateBase _appDelegate;

        private StandardInput _standardInput;
        private EventSystem _eventSystem;

        public event Action Launch;
        public event Action Resume;
        public event Action Pause;
        public event Action Quit;

        /// <summary>
        /// Input components are looked up before the singleton check, on every copy.
        /// </summary>
        protected virtual void Awake()
        {
            _standardInput = GetComponent<StandardInput>();
            _eventSystem = GetComponent<EventSystem>();

            if (_instance == null)
            {
                _instance = this;
                _core = gameObject;
                _appDelegate = GetComponent<AppDelegateBase>();

                // Only the first instance persists across scenes; _core points at its object for
                // InitSingleton.
                DontDestroyOnLoad(gameObject);

                _screenCoords = new Rect();
                _screenCoords.min = WorldCamera.ViewportToWorldPoint(Vector3.zero);
                _screenCoords.max = WorldCamera.ViewportToWorldPoint(Vector3.one);

                if (LoadingSplash != null)
                {
                    LoadingSplash.Show();
                }

                // Launch always comes before the first Resume.
                OnLaunch();
                OnResume();
            }
            else if (_instance != this)
            {
                // Deactivated first because Destroy only takes effect later in the frame, and the
                // duplicate should not keep running until then.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Only the live instance pauses and clears the statics, so a later Instance access can
        /// build a new one. A destroyed duplicate changes nothing.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                OnPause();

                _instance = null;
                _core = null;
            }
        }

        protected virtual void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                OnPause();
            }
            else
            {
                OnResume();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            // The flag is set before the callbacks, so any Instance access during them returns
            // null. The OnPause from the later OnDestroy is then a no-op because the flag is
            // already set.
            _isShuttingDown = true;
            OnPause();
            OnQuit();
        }

        /// <summary>
        /// Tweens advance only while this object is active.
        /// </summary>
        protected virtual void Update()
        {
            TweenManager.Instance.Update();
        }

        protected virtual void OnLaunch()
        {
            if (_appDelegate != null)
            {
                _appDelegate.OnLaunch();
            }
            
            if (Launch != null)
            {
                Launch();
            }
        }

        /// <summary>
        /// Ignored unless currently paused, so repeated resume signals raise Resume once.
        /// </summary>
        protected virtual void OnResume()
        {
            if (!_isApplicationPaused)
            {
                return;
            }

            _isApplicationPaused = false;

            if (_appDelegate != null)
            {
                _appDelegate.OnResume();
            }

            if (Resume != null)
            {
                Resume();
            }
        }

        /// <summary>
        /// Ignored when already paused; quit and destroy can both call this without firing Pause
        /// twice.
        /// </summary>
        protected virtual void OnPause()
        {
            if (_isApplicationPaused)
            {
                return;
            }

            _isApplicationPaused = true;

            if (_appDelegate != null)
            {
                _appDelegate.OnPause();
            }

            if (Pause != null)
            {
                Pause();
            }
        }

        protected virtual void OnQuit()
        {
            if (_appDelegate != null)
            {
                _appDelegate.OnQuit();
            }

            if (Quit != null)
            {
                Quit();
            }
        }

        public static bool IsShuttingDown
        {
            get
            {
                return _isShuttingDown;
            }
        }

        public static bool IsApplicationPaused
        {
            get
            {
                return _isApplicationPaused;
            }
        }

        /// <summary>
        /// Reading prefers StandardInput, falls back to EventSystem, and is false if neither
        /// exists. Setting enables or disables both together.
        /// </summary>
        public bool ActiveTouch
        {
            get
            {
                if (_standardInput)
                {
                    return _standardInput.isActiveAndEnabled;
                }

                if (_eventSystem)
                {
                    return _eventSystem.isActiveAndEnabled;
                }

                return false;
            }
            set
            {
                if (_standardInput)
                {
                    _standardInput.enabled = value;
                }

                if (_eventSystem)
                {
                    _eventSystem.enabled = value;
                }
            }
        }


    }
