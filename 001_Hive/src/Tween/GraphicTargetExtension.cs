/*
 * Lets a UI Graphic run and stop tweens. Each method gets or adds a GraphicTarget component on the
 * Graphic's GameObject and forwards the call to TweenManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tween
{
    public static class GraphicTargetExtension
    {
        public static GraphicTarget GetTweenTarget(this Graphic obj)
        {
            return TweenTarget.GetInstance<GraphicTarget>(obj.gameObject);
        }

        public static void RunTween(this Graphic obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<GraphicTarget>(obj.gameObject), tween, timeMode);
        }

        /// <summary>
        /// Stopping goes through GetInstance too, so it adds a GraphicTarget if the object has none
        /// yet.
        /// </summary>
        public static void StopTween(this Graphic obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<GraphicTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this Graphic obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<GraphicTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this Graphic obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<GraphicTarget>(obj.gameObject));
        }
    }
}
