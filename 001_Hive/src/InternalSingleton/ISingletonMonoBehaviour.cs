/*
 * Internal contract that exposes whether this instance is the singleton object.
 */
namespace InternalSingleton
{
    internal interface ISingletonMonoBehaviour
    {
        bool IsSingletonObject { get; }
    }
}
