using UnityEngine;

namespace Hive
{
    // The common MonoBehaviour base of the framework's components (TweenTarget, Fabric, the waiting
    // indicators). They use nothing from it beyond being a MonoBehaviour.
    public class MonoBehaviourWrapper : MonoBehaviour
    {
    }
}
