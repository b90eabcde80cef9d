// Helper of the LL SDK stand-ins: runs their native-side answers on a later frame, through a
// coroutine on a hidden GameObject driven by the engine's player loop.
using System;
using System.Collections;
using UnityEngine;

namespace Hive.PellaVik
{
    internal sealed class LLSdkRunner : MonoBehaviour
    {
        private static LLSdkRunner _instance;

        public static void NextFrame(Action action)
        {
            if (!_instance)
            {
                var go = new GameObject("LLSdkRunner");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<LLSdkRunner>();
            }
            _instance.StartCoroutine(Run(action));
        }

        private static IEnumerator Run(Action action)
        {
            yield return null;
            action();
        }
    }
}
