/*
 * Keeps one static list of overlay wait screens, at most one entry per screen type. Show loads a
 * scene through an in transition and records an Intention, and Hide only marks that entry as
 * closing. The Update of any live WaitScreen later unloads each closing entry once its scene is
 * loaded. The in transition's Completed event binds the loaded scene to the out transition, which
 * is later used for the unload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hive
{
    [SceneName(null)]
    public class WaitScreen : SceneScreen
    {
        public class Intention
        {
            public Type Type;

            public SceneTransition InTransition;
            public SceneTransition OutTransition;
            public bool Closing;

            public Intention()
            {

            }
        }

        public class Intention<TWaiter, TIn, TOut> : Intention
            where TWaiter : WaitScreen
            where TIn : SceneTransition, new()
            where TOut : SceneTransition, new()
        {
            public Intention() : base()
            {
                this.Type = typeof(TWaiter);
                this.InTransition = new TIn();
                this.OutTransition = new TOut();

                // WaitScreen itself carries SceneName(null) and the attribute is inherited, so a
                // subclass without its own attribute gets the null name and throws below.
                object[] attributes = this.Type.GetCustomAttributes(typeof(SceneNameAttribute), true);
                SceneNameAttribute sceneName = attributes[0] as SceneNameAttribute;
                if (sceneName == null || string.IsNullOrEmpty(sceneName.SceneName))
                {
                    throw new NotImplementedException("WaitScreen: Use SceneName attribute on child class!");
                }
                this.InTransition.SceneName = sceneName.SceneName;
                this.InTransition.Completed += this.OnWaiterLoaded;
            }

            private void OnWaiterLoaded(Scene scene)
            {
                this.OutTransition.BindScene(scene);
            }
        }

        /// <summary>
        /// Shared by every WaitScreen, so one live instance is enough to process all pending hides.
        /// </summary>
        private static List<Intention> _activeWaiters = new List<Intention>();

        public WaitScreen()
        {

        }

        protected override void Start()
        {
            base.Start();

            this.Canvas.planeDistance = -30;
        }

        void Update()
        {
            int i = 0;
            // The index advances only when nothing was removed, since Remove shifts the next entry
            // into slot i.
            while (i < _activeWaiters.Count)
            {
                Intention intent = _activeWaiters[i];
                // A closing entry whose scene is not loaded yet stays listed and is checked again
                // next frame.
                if (intent != null && intent.Closing && intent.OutTransition.Scene.isLoaded)
                {
                    SceneManager.Instance.UnloadScene(intent.OutTransition);
                    _activeWaiters.Remove(intent);
                }
                else
                {
                    i++;
                }
            }
        }

        public static void Show<TWaiter, TIn, TOut>()
            where TWaiter : WaitScreen
            where TIn : SceneTransition, new()
            where TOut : SceneTransition, new()
        {
            if (_activeWaiters.Count > 0)
            {
                for (int i = 0; i < _activeWaiters.Count; i++)
                {
                    // A second Show for the same type is ignored, even if that entry is already
                    // closing.
                    if (_activeWaiters[i].Type == typeof(TWaiter))
                        return;
                }
            }

            Intention intent = new Intention<TWaiter, TIn, TOut>();
            SceneManager.Instance.LoadScene(intent.InTransition);
            _activeWaiters.Add(intent);
        }

        public static void Hide<T>() where T : WaitScreen
        {
            for (int i = 0; i < _activeWaiters.Count; i++)
            {
                if (_activeWaiters[i].Type == typeof(T))
                {
                    _activeWaiters[i].Closing = true;
                    return;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class SceneNameAttribute : Attribute
    {
        public readonly string SceneName;

        public SceneNameAttribute(string sceneName)
        {
            this.SceneName = sceneName;
        }
    }

}
