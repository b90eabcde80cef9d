// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners.
// Invoke calls every listener added so far, in the order added, over a snapshot of the list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        /// <summary>
        /// Only listeners added at runtime are held; Unity also invokes the persistent listeners
        /// serialized on the event, which have no place here.
        /// </summary>
        private readonly List<Delegate> _listeners = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            _listeners.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            _listeners.RemoveAll(d => d.Target == call.Target && d.Method == call.Method);
        }

        protected Delegate[] Calls()
        {
            return _listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
                call();
        }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
                call(arg0);
        }
    }
}
