// Stand-in for Unity's player loop: the host and the tests drive frames through it. It sends the
// MonoBehaviour messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause, OnApplicationQuit), runs coroutines and Invoke, and destroys objects at the
// end of the frame. An exception in one component is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> DestroyQueue = new List<(Object, float)>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        /// <summary>Raised by Reset so that other parts of the stand-in clear their state.</summary>
        public static event Action Resetting;

        /// <summary>Whether Application.Quit was asked for.</summary>
        public static bool QuitRequested { get; internal set; }

        public static bool IsPaused { get; private set; }

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            foreach (var mb in Live())
                if (!mb.Started && mb.Awoken && mb.isActiveAndEnabled)
                {
                    mb.Started = true;
                    Send(mb, "Start");
                }
            // No FixedUpdate message or fixed-timestep pass runs in a frame here. Unity calls
            // FixedUpdate zero or more times per frame before Update.
            foreach (var mb in Live())
                if (mb.Started && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var mb in Live())
                if (mb.Started && mb.isActiveAndEnabled)
                    Send(mb, "LateUpdate");
            RunCoroutines(true);
            RunDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step(deltaTime);
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            Run(Mathf.CeilToInt(seconds / deltaTime), deltaTime);
        }

        /// <summary>Sends OnApplicationPause to every active script, as the device does.</summary>
        public static void SetPaused(bool paused)
        {
            IsPaused = paused;
            foreach (var mb in Live())
                if (mb.Awoken && mb.gameObject.activeInHierarchy)
                    Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Ends the player as Unity does: OnApplicationQuit, then every object destroyed.</summary>
        public static void Quit()
        {
            foreach (var mb in Live())
                if (mb.Awoken && mb.gameObject.activeInHierarchy)
                    Send(mb, "OnApplicationQuit");
            Application.RaiseQuitting();
            foreach (var go in GameObject.All.ToArray())
                if (go && go.transform.parent == null)
                    go.DestroyNow();
            PlayerPrefs.Save();
        }

        /// <summary>Clears every object, coroutine, clock and stand-in state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.All.ToArray())
            {
                go.IsDestroyed = true;
                foreach (var c in go.Components)
                    c.IsDestroyed = true;
            }
            GameObject.All.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            Invokes.Clear();
            QuitRequested = false;
            IsPaused = false;
            Time.ResetClock();
            Input.ResetInput();
            PlayerPrefs.Reload();
            Application.ResetState();
            Resetting?.Invoke();
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var mb in Behaviours.ToArray())
                if (!mb.IsDestroyed)
                    yield return mb;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (Methods.TryGetValue(key, out var method))
                return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                method = t.GetMethods(MethodFlags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract);
            return Methods[key] = method;
        }

        private static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            var method = FindMethod(mb.GetType(), message);
            if (method == null)
                return null;
            try
            {
                var result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator is run as a coroutine here, including
                // Update and Awake. Unity runs Start that way but logs an error for Update or
                // Awake declared as a coroutine.
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
                    StartCoroutine(mb, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool SendMessage(MonoBehaviour mb, string message, object arg)
        {
            if (FindMethod(mb.GetType(), message) == null)
                return false;
            Send(mb, message, arg);
            return true;
        }

        internal static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
                // Awake is sent at once here, even when the GameObject is inactive. Unity holds
                // Awake back until the object is first active in the hierarchy.
                Awake(mb);
            }
        }

        private static void Awake(MonoBehaviour mb)
        {
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.EnableCalled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
            {
                mb.EnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void OnHierarchyActivation(GameObject go, bool active)
        {
            foreach (var c in go.Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.IsDestroyed)
                    continue;
                if (!Behaviours.Contains(mb))
                    Behaviours.Add(mb);
                if (active)
                    Awake(mb);
                else
                {
                    Disable(mb);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (var child in go.transform.Children.ToArray())
                if (child.gameObject.activeSelf)
                    OnHierarchyActivation(child.gameObject, active);
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb.EnableCalled)
            {
                mb.EnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || !mb.Awoken || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Awake(mb);
            else
                Disable(mb);
        }

        internal static void DestroyComponent(Component c, bool active)
        {
            SendDestroy(c);
            c.IsDestroyed = true;
        }

        /// <summary>OnDisable and OnDestroy to a script about to be destroyed; its coroutines end.</summary>
        internal static void SendDestroy(Component c)
        {
            if (c.IsDestroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.Awoken)
                    Send(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                Behaviours.Remove(mb);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            DestroyQueue.Add((obj, Time.time + delay));
        }

        private static void RunDestroyQueue()
        {
            foreach (var entry in DestroyQueue.ToArray())
            {
                if (entry.time > Time.time)
                    continue;
                DestroyQueue.Remove(entry);
                if (!entry.obj)
                    continue;
                if (entry.obj is Component c && !(c is Transform))
                {
                    DestroyComponent(c, c.gameObject.activeInHierarchy);
                    c.gameObject.Components.Remove(c);
                }
                else if (entry.obj is Transform t)
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                else
                    entry.obj.DestroyNow();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            coroutine.Stack.Push(routine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in Coroutines.ToArray())
                if (c.Owner == (object)owner && match(c))
                {
                    c.Done = true;
                    Coroutines.Remove(c);
                }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Done)
                    continue;
                if (c.Owner.IsDestroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    Coroutines.Remove(c);
                    continue;
                }
                if (c.AtEndOfFrame != endOfFrame)
                    continue;
                if (c.ResumeFrame > Time.frameCount && !endOfFrame)
                    continue;
                if (c.Waiting != null && c.Waiting())
                    continue;
                Advance(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            c.Waiting = null;
            c.AtEndOfFrame = false;
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                switch (current)
                {
                    case null:
                        c.ResumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForSeconds w:
                        float until = Time.time + w.Seconds;
                        c.Waiting = () => Time.time < until;
                        return;
                    case WaitForEndOfFrame _:
                        c.AtEndOfFrame = true;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting)
                            continue;
                        c.Waiting = () => custom.keepWaiting;
                        return;
                    case Coroutine other:
                        if (other.Done)
                            continue;
                        c.Waiting = () => !other.Done;
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                            continue;
                        c.Waiting = () => !op.isDone;
                        return;
                    case IEnumerator nested:
                        c.Stack.Push(nested);
                        continue;
                    default:
                        c.ResumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            Coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return Invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (var entry in Invokes.ToArray())
            {
                if (entry.Time > Time.time || !Invokes.Contains(entry))
                    continue;
                if (entry.Repeat > 0f)
                    entry.Time += entry.Repeat;
                else
                    Invokes.Remove(entry);
                if (entry.Owner && entry.Owner.isActiveAndEnabled)
                    Send(entry.Owner, entry.Method);
            }
        }
    }
}
