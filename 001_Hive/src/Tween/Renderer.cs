/*
 * Tweens a Renderer's color by writing to its shared material. The extension methods get or add
 * this target on the renderer's GameObject and forward run and stop calls to TweenManager.
 */
using UnityEngine;

namespace Tween
{
    public sealed class RendererTarget : TweenTarget
    {
        private Renderer _target;

        public Renderer Target
        {
            get
            {
                // Looked up lazily and cached. Unity's null comparison also refetches the
                // component after it has been destroyed.
                if (_target == null)
                {
                    _target = gameObject.GetComponent<Renderer>();
                }

                return _target;
            }
        }

        /// <summary>
        /// sharedMaterial is the material asset itself, so the color change shows on every renderer
        /// using that material, not just this one.
        /// </summary>
        public override Color Color
        {
            get { return Target.sharedMaterial.color; }
            set { Target.sharedMaterial.color = value; }
        }
    }

    public static class RendererTargetExtension
    {
        public static RendererTarget GetTweenTarget(this Renderer obj)
        {
            return TweenTarget.GetInstance<RendererTarget>(obj.gameObject);
        }

        public static void RunTween(this Renderer obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<RendererTarget>(obj.gameObject), tween, timeMode);
        }

        public static void StopTween(this Renderer obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<RendererTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this Renderer obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<RendererTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this Renderer obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<RendererTarget>(obj.gameObject));
        }
    }
}
