/*
 * Tweens a Selectable by targeting its targetGraphic's GameObject through a GraphicTarget. The
 * selectable's own object is not animated. The call is then forwarded to TweenManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tween
{
    public static class TweenTargetSelectableExtension
    {
        /// <summary>
        /// targetGraphic is dereferenced directly, so it must be assigned before any of these
        /// methods is called.
        /// </summary>
        public static void RunTween(this Selectable obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<GraphicTarget>(obj.targetGraphic.gameObject),
                                           tween, timeMode);
        }

        public static void StopTween(this Selectable obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<GraphicTarget>(obj.targetGraphic.gameObject),
                                              tween);
        }

        public static void StopTween(this Selectable obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<GraphicTarget>(obj.targetGraphic.gameObject),
                                              tag);
        }

        public static void StopAllTweens(this Selectable obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<GraphicTarget>(obj.targetGraphic.gameObject));
        }
    }
}
