/*
 * Singleton foundation component that starts in three stages and turns Unity application callbacks
 * into lifecycle and session ("seance") events. RunStage1 starts the platform part and sets
 * NativeStarted. RunStage2 requests the advertising id and sets Started. RunStage3 marks the
 * component ready and fires launch. Unity pause, quit and destroy callbacks are ignored until
 * stage 3 has run. The _paused flag gates pause and resume so repeated Unity callbacks do not fire
 * events twice. A resume more than five minutes after the last session pause starts a new session
 * instead of resuming the old one. Update drives the shared Scheduler once per frame.
 */
using System;

using Hive.AopParadigm;
using Hive.Impl.AopParadigm.JoinPoints.Foundation;

using UnityEngine;

namespace Hive
{
    /// <summary>
    /// Hive foundation component
    /// </summary>
    public abstract class HiveFoundation : FoundationBase
    {
        #region Static access

        /// <summary>
        /// Check, if foundation started
        /// </summary>
        public static void AssertStarted()
        {
            // Started only becomes true in RunStage2, so this throws for any call made before that
            // stage.
            if (!Instance.Started)
                throw new InvalidOperationException("Operation failed due Foundation is not started yet");
        }

        /// <summary>
        /// Check, if native part of the foundation started
        /// </summary>
        public static void AssertNativeStarted()
        {
            // NativeStarted becomes true only after StartImpl returns without throwing in
            // RunStage1.
            if (!Instance.NativeStarted)
                throw new InvalidOperationException("Operation failed due Foundation native plugin is not started yet");
        }

        /// <summary>
        /// Create host instance for the application
        /// </summary>
        /// <returns>IHiveHostBuilder instance</returns>
        public static IHiveHostBuilder CreateHost()
        {
            return new HiveHostBuilder();
        }

        #endregion

        /// <summary>
        /// Set once by RunStage2.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// Set by RunStage3; it is the gate for every Unity pause, quit and destroy callback below.
        /// </summary>
        private bool _completelyReady = false;

        #region Component

        /// <summary>
        /// Hive foundation instance
        /// </summary>
        public static HiveFoundation Instance { get { return UnityEngine.Application.platform == RuntimePlatform.Android ? GetFoundationInstance<HiveFoundation_Android>() : GetFoundationInstance<HiveFoundation_Dummy>(); } }

        #endregion
        #region Store

        public override string InternalStoragePath 
        { 
            get 
            { 
                AssertNativeStarted();
                return base.InternalStoragePath;
            }
        }

        public override string ExternalStoragePath 
        { 
            get 
            { 
                AssertNativeStarted();
                return base.ExternalStoragePath;
            }
        }

        #endregion
        #region Settings

        /// <summary>
        /// Display application's settings
        /// </summary>
        public void ShowApplicationSettings()
        {
            // This method is not virtual, so the native-start check runs for every subclass before
            // the platform-specific implementation.
            AssertNativeStarted();
            ShowApplicationSettingsImpl();
        }

        /// <summary>
        /// The default does nothing; the Android variant opens the system settings for the app.
        /// </summary>
        protected virtual void ShowApplicationSettingsImpl() { }

        #endregion
        #region Advertising

        /// <summary>
        /// Advertising ID
        /// </summary>
        public string AdvertisingIdentifier { get; private set; }

        /// <summary>
        /// A request is made only when no id is cached, unless force is set. The result arrives
        /// later through Unity's callback, so AdvertisingIdentifier stays null until then. An empty
        /// id in the reply is ignored, which keeps any earlier value.
        /// </summary>
        private void UpdateAdvertisingIdentifier(bool force = false)
        {
            if (force || string.IsNullOrEmpty(this.AdvertisingIdentifier))
            {
                UnityEngine.Application.RequestAdvertisingIdentifierAsync(delegate(string advertisingId, bool trackingEnabled, string errorMsg)
                {
                    if (!string.IsNullOrEmpty(advertisingId))
                    {
                        this.AdvertisingIdentifier = advertisingId;
                    }
                });
            }
        }

        #endregion

        #region Scheduler

        /// <summary>
        /// Scheduler used for tasks handling
        /// </summary>
        public Scheduler Scheduler
        {
            get { return _scheduler; }
        }

        /// <summary>
        /// One scheduler per foundation; its tasks advance only while Update is running.
        /// </summary>
        private Scheduler _scheduler = new Scheduler();

        #endregion

        #region Lifecycle

        /// <summary>
        /// Check, if foundation started
        /// </summary>
        public bool Started
        {
            get { return _started; }
        }
        /// <summary>
        /// Check, if foundation paused
        /// </summary>
        public bool Paused { get { return _paused; } }
        /// <summary>
        /// Application OnLaunch event
        /// </summary>
        public event Action Launch;

        private void OnLaunch()
        {
            var handler = Launch;
            if (handler != null) handler();

            // The AOP join point runs after the C# subscribers, and the same order is used by the
            // other lifecycle handlers.
            OnAppLaunchJPA.OnAppLaunch(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application OnEarlyResume event
        /// </summary>
        public event Action EarlyResume;

        private void OnEarlyResume()
        {
            var handler = EarlyResume;
            if (handler != null) handler();
        }

        /// <summary>
        /// Application OnResume event
        /// </summary>
        public event Action Resume;

        private void OnResume()
        {
            var handler = Resume;
            if (handler != null) handler();

            OnAppResumeJPA.OnAppResume(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application OnPause event
        /// </summary>
        public event Action Pause;

        private void OnPause()
        {
            var handler = Pause;
            if (handler != null) handler();

            OnAppPauseJPA.OnAppPause(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application OnLatePause event
        /// </summary>
        public event Action LatePause;

        private void OnLatePause()
        {
            var handler = LatePause;
            if (handler != null) handler();
        }

        /// <summary>
        /// Application OnQuit event
        /// </summary>
        public event Action Quit;

        protected virtual void OnQuit()
        {
            var handler = Quit;
            if (handler != null) handler();

            OnAppQuitJPA.OnAppQuit(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application seance start event
        /// </summary>
        public event Action SeanceStart;

        protected virtual void OnSeanceStart()
        {
            if (SeanceStart != null) SeanceStart();

            OnSeanceStartJPA.OnSeanceStart(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application seance pause event
        /// </summary>
        public event Action SeancePause;

        protected virtual void OnSeancePause()
        {
            if (SeancePause != null) SeancePause();

            OnSeancePauseJPA.OnSeancePause(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application seance resume event
        /// </summary>
        public event Action SeanceResume;

        protected virtual void OnSeanceResume()
        {
            if (SeanceResume != null) SeanceResume();

            OnSeanceResumeJPA.OnSeanceResume(AOP.AdviceFoundation);
        }

        /// <summary>
        /// Application OnComplete event
        /// </summary>
        public event Action SeanceComplete;

        protected virtual void OnSeanceComplete()
        {
            if (SeanceComplete != null) SeanceComplete();

            OnSeanceCompleteJPA.OnSeanceComplete(AOP.AdviceFoundation);
        }

        /// <summary>
        /// This starts true so that the first resume, triggered by launch, passes the guard in
        /// ProcessOnResume.
        /// </summary>
        private bool _paused = true;
        private bool _runNative = false;

        /// <summary>
        /// Indicates that the native part of the foundation initialized. 
        /// </summary>
        public bool NativeStarted
        {
            get { return _runNative; }
        }

        /// <summary>
        /// This stays null until the first non-quit pause. While it is null, the minutes delta
        /// computed on resume is 0.
        /// </summary>
        private DateTime? _lastSeancePauseTime = null;

        /// <summary>
        /// Once a run succeeds, later calls return immediately. If StartImpl throws, the exception
        /// is logged, _runNative stays false, and a later call tries again.
        /// </summary>
        internal void RunStage1()
        {
            if (_runNative)
                return;

            try
            {
                StartImpl();
                _runNative = true;
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
            }
        }

        /// <summary>
        /// This stage does not check NativeStarted; it only guards against running twice.
        /// </summary>
        internal void RunStage2()
        {
            if (_started)
                return;

            UpdateAdvertisingIdentifier();
            _started = true;
        }

        /// <summary>
        /// This stage returns quietly when stage 2 has not run yet. Otherwise it enables the Unity
        /// callbacks and fires launch together with the first session start.
        /// </summary>
        internal void RunStage3()
        {
            if (!_started)
                return;

            _completelyReady = true;
            ProcessOnLaunch();
        }
        
        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Before stage 3, a destroyed component reports nothing.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (!_completelyReady)
                return;

            ProcessOnQuit();
        }

        protected virtual void OnApplicationPause(bool paused)
        {
            if (!_completelyReady)
                return;

            // Unity reports true when the app goes to the background and false when it returns.
            if(paused)
                ProcessOnPause();
            else
                ProcessOnResume();
        }

        protected virtual void OnApplicationQuit()
        {
            if (!_completelyReady)
                return;

            ProcessOnQuit();
        }

        protected virtual void Update()
        {
            _scheduler.ProcessScheduledTasks();
        }

        protected abstract void StartImpl();
        
        /// <summary>
        /// Launch fires first, then a resume with launch=true, which forces SeanceStart whatever
        /// the delta is.
        /// </summary>
        private void ProcessOnLaunch()
        {
            OnLaunch();
            ProcessOnResume(true);
        }

        /// <summary>
        /// The order is EarlyResume, Resume, then the session event. Calls made while the app is
        /// not paused return early, so duplicate focus callbacks are harmless.
        /// </summary>
        private void ProcessOnResume(bool launch = false)
        {
            if (!_paused)
                return;

            _paused = false;

            OnEarlyResume();
            OnResume();

            // Example: a session paused 3 minutes ago gives delta 3, which is 5 or less, so
            // SeanceResume fires. At 7 minutes, 7 > 5, so SeanceStart fires. With no earlier pause
            // the delta is 0, so a non-launch resume only resumes.
            var delta = _lastSeancePauseTime != null ? (DateTime.UtcNow - _lastSeancePauseTime.Value).TotalMinutes : 0;
            if (launch || delta > 5.0)
                OnSeanceStart();
            else
                OnSeanceResume();
        }

        /// <summary>
        /// The session event fires before Pause and LatePause, which is the reverse of the resume
        /// order. A call while already paused returns early.
        /// </summary>
        private void ProcessOnPause(bool quit = false)
        {
            if (_paused)
                return;

            _paused = true;

            // On quit the session is completed rather than paused, and no pause time is recorded.
            if (quit)
                OnSeanceComplete();
            else
            {
                OnSeancePause();
                // The time is taken after the SeancePause handlers have run, so the five-minute
                // window starts when they finish.
                _lastSeancePauseTime = DateTime.UtcNow;
            }

            OnPause();
            OnLatePause();
        }

        /// <summary>
        /// Completing the pause first means SeanceComplete fires before Quit. If the app is already
        /// paused, only OnQuit runs here.
        /// </summary>
        private void ProcessOnQuit()
        {
            ProcessOnPause(true);
            OnQuit();
        }

        #endregion
    }
}
