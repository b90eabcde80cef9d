// Stand-in for Unity's Animator: no controller runs and no clip plays; the state asked for, the
// parameters and the speed are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        private readonly HashSet<int> _triggers = new HashSet<int>();

        public float speed { get; set; } = 1f;

        public string CurrentState { get; private set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>
        /// Layer and normalizedTime are ignored and no state machine runs; only the name is
        /// recorded, whereas Unity starts that state on the given layer at that time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CurrentState = stateName;
        }

        public void SetTrigger(string name) { _triggers.Add(StringToHash(name)); }
        public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0; }
    }
}
