/*
 * Runs and stops tweens on a rect graphic through its RectGraphicTarget.
 */
using Hive.RectGraphics;

namespace Tween
{
    public static class RectGraphicTargetExtension
    {
        /// <summary>
        /// Each method here resolves the target the same way, through TweenTarget.GetInstance on
        /// the graphic's game object, so the manager is handed that object's target and not the
        /// graphic itself.
        /// </summary>
        public static RectGraphicTarget GetTweenTarget(this RectGraphic obj)
        {
            return TweenTarget.GetInstance<RectGraphicTarget>(obj.gameObject);
        }

        public static void RunTween(this RectGraphic obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<RectGraphicTarget>(obj.gameObject), tween, timeMode);
        }

        public static void StopTween(this RectGraphic obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<RectGraphicTarget>(obj.gameObject), tween);
        }

        public static void StopAllTweens(this RectGraphic obj)
        {
            // Removes the whole target from the manager, rather than a single tween as StopTween
            // does.
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<RectGraphicTarget>(obj.gameObject));
        }
    }
}
