/*
 * Empty generic class that declares no members and no constraints on T.
 */
using System;
using Object = UnityEngine.Object;

namespace Hive.Singletons {
    public class Singleton<T> {
    }
}
