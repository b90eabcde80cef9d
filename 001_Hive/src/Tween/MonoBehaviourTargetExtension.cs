/*
 * Lets any MonoBehaviour run and stop tweens through a TweenTarget on its GameObject, forwarding
 * each call to TweenManager.
 */
using UnityEngine;

namespace Tween
{
    public static class MonoBehaviourTargetExtension
    {
        public static TweenTarget GetTweenTarget(this MonoBehaviour obj)
        {
            // GetComponent matches derived types, so an existing specialised target, such as a
            // RendererTarget on the same object, is returned instead of a new plain TweenTarget.
            return TweenTarget.GetInstance<TweenTarget>(obj.gameObject);
        }

        public static void RunTween(this MonoBehaviour obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<TweenTarget>(obj.gameObject), tween, timeMode);
        }

        public static void StopTween(this MonoBehaviour obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<TweenTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this MonoBehaviour obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<TweenTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this MonoBehaviour obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<TweenTarget>(obj.gameObject));
        }
    }
}
