/*
 * Base component whose Init receives the root object that a prefab singleton instantiates.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Hive.Singletons {
    public abstract class UnitySingletonImpl : MonoBehaviour {

        protected virtual void Init(GameObject root) {
        }
    }
}
