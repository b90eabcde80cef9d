/*
 * Base for scene components that keep one shared instance through UnitySingleton. Instance passes
 * true and InstanceIfExist passes false to GetSingleton, and each object registers itself in Awake
 * and unregisters in OnDestroy.
 */
using UnityEngine;
using InternalSingleton;


/// <summary>
/// This class can be inherited to create mono-behaviour singleton classes using
/// inheritance like:
/// class SomeClass : SingletonMonoBehaviour<SomeClass>
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour, ISingletonMonoBehaviour where T : MonoBehaviour
{
    protected SingletonMonoBehaviour() { }
    public static T Instance { get { return UnitySingleton<T>.GetSingleton(true); } }
    public static T InstanceIfExist { get { return UnitySingleton<T>.GetSingleton(false); } }
    /// <summary>
    /// This computed property indicates whether current instance is associated to
    /// the singleton instance.
    /// </summary>
    public virtual bool IsSingletonObject { get { return true; } }
    /// <summary>
    /// Subclasses that override Awake or OnDestroy must call the base method, or registration is
    /// skipped; returning false from IsSingletonObject keeps an object out.
    /// </summary>
    protected virtual void Awake()
    {
        if (IsSingletonObject)
            UnitySingleton<T>.InternalAwake(this as T);
    }
    protected virtual void OnDestroy()
    {
        if (IsSingletonObject)
            UnitySingleton<T>.InternalDestroy();
    }
}
