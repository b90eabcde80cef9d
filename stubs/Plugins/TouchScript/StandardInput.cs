// Stand-in for TouchScript's StandardInput: the input source component. Pointers come from the engine's
// Input (touches, else the left mouse button) while a StandardInput is active and enabled, or while
// there is none at all (TouchScript then makes one itself).
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.InputSources
{
    public class StandardInput : MonoBehaviour
    {
        private static readonly List<StandardInput> Instances = new List<StandardInput>();

        internal static bool InputAllowed
        {
            get
            {
                Instances.RemoveAll(i => i == null);
                return Instances.Count == 0 || Instances.Exists(i => i.isActiveAndEnabled);
            }
        }

        private void Awake()
        {
            Instances.Add(this);
        }

        private void OnDestroy()
        {
            Instances.Remove(this);
        }
    }
}
