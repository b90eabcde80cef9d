// Part of the engine stand-in, no Unity type: runs the engine's own deferred work (scene loads and
// unloads, web requests) on a later frame of the player loop, from the Update of a hidden object
// that belongs to no scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class LaterFrame : MonoBehaviour
    {
        private const int NoSceneHandle = -2;
        private static readonly List<(int frame, Action action)> Pending = new List<(int, Action)>();
        private static LaterFrame _runner;

        static LaterFrame()
        {
            PlayerLoop.Resetting += () =>
            {
                Pending.Clear();
                _runner = null;
            };
        }

        /// <summary>Runs the action in the Update phase of the next frame or later.</summary>
        internal static void Run(Action action)
        {
            Pending.Add((Time.frameCount, action));
            if (!_runner)
            {
                var go = new GameObject("EngineLaterFrame");
                go.hideFlags = HideFlags.HideAndDontSave;
                go.SceneHandle = NoSceneHandle;
                _runner = go.AddComponent<LaterFrame>();
            }
        }

        private void Update()
        {
            foreach (var entry in Pending.ToArray())
            {
                if (entry.frame >= Time.frameCount || !Pending.Remove(entry))
                    continue;
                try
                {
                    entry.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
