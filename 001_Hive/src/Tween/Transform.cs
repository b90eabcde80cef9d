using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Exposes the transform as a tween target, adding nothing to TweenTarget beyond the Target
    /// property. Position, scale and rotation come from the base class. Color falls back to the
    /// base warning, so colour tweens on a plain Transform only log a warning.
    /// </summary>
    public sealed class TransformTarget : TweenTarget
    {
        public Transform Target { get { return transform; } }
    }

    public static class TransformTargetExtension
    {
        public static TransformTarget GetTweenTarget(this Transform obj)
        {
            return TweenTarget.GetInstance<TransformTarget>(obj.gameObject);
        }

        public static void RunTween(this Transform obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<TransformTarget>(obj.gameObject), tween, timeMode);
        }

        public static void StopTween(this Transform obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<TransformTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this Transform obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<TransformTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this Transform obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<TransformTarget>(obj.gameObject));
        }
    }
}
