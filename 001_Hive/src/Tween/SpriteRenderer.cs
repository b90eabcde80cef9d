/*
 * Tweens a SpriteRenderer's tint by reading and writing its color. The extension methods get or
 * add this target on the sprite's GameObject and forward run and stop calls to TweenManager.
 */
using UnityEngine;

namespace Tween
{
    public sealed class SpriteRendererTarget : TweenTarget
    {
        private SpriteRenderer _target;

        public SpriteRenderer Target
        {
            get
            {
                if (_target == null)
                {
                    // Looked up lazily and cached. This expects a SpriteRenderer on the same
                    // GameObject.
                    _target = gameObject.GetComponent<SpriteRenderer>();
                }

                return _target;
            }
        }

        /// <summary>
        /// SpriteRenderer.color is a per-renderer tint, so other sprites sharing the material are
        /// left unchanged.
        /// </summary>
        public override Color Color
        {
            get { return Target.color; }
            set { Target.color = value; }
        }
    }

    public static class SpriteRendererTargetExtension
    {
        public static SpriteRendererTarget GetTweenTarget(this SpriteRenderer obj)
        {
            return TweenTarget.GetInstance<SpriteRendererTarget>(obj.gameObject);
        }

        public static void RunTween(this SpriteRenderer obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<SpriteRendererTarget>(obj.gameObject), tween,
                                           timeMode);
        }

        public static void StopTween(this SpriteRenderer obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<SpriteRendererTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this SpriteRenderer obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<SpriteRendererTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this SpriteRenderer obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<SpriteRendererTarget>(obj.gameObject));
        }
    }
}
