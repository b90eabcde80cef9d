/*
 * Tweens the colour of a tk2dBaseSprite through a target component. The extension methods get or
 * add this target on the sprite's GameObject and forward run and stop calls to TweenManager.
 */
using UnityEngine;

namespace Tween
{
    public sealed class Tk2dBaseSpriteTarget : TweenTarget
    {
        private tk2dBaseSprite _target;

        public tk2dBaseSprite Target
        {
            get
            {
                if (_target == null)
                {
                    // Looked up lazily and cached. GetComponent also finds subclasses of
                    // tk2dBaseSprite on the same object.
                    _target = gameObject.GetComponent<tk2dBaseSprite>();
                }

                return _target;
            }
        }

        /// <summary>
        /// Reads and writes the sprite's own color property, overriding the base class's
        /// warning-only fallback.
        /// </summary>
        public override Color Color
        {
            get { return Target.color; }
            set { Target.color = value; }
        }
    }

    public static class Tk2dBaseSpriteTargetExtension
    {
        public static Tk2dBaseSpriteTarget GetTweenTarget(this tk2dBaseSprite obj)
        {
            return TweenTarget.GetInstance<Tk2dBaseSpriteTarget>(obj.gameObject);
        }

        public static void RunTween(this tk2dBaseSprite obj, BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(TweenTarget.GetInstance<Tk2dBaseSpriteTarget>(obj.gameObject), tween,
                                           timeMode);
        }

        public static void StopTween(this tk2dBaseSprite obj, BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<Tk2dBaseSpriteTarget>(obj.gameObject), tween);
        }

        public static void StopTween(this tk2dBaseSprite obj, int tag)
        {
            TweenManager.Instance.RemoveTween(TweenTarget.GetInstance<Tk2dBaseSpriteTarget>(obj.gameObject), tag);
        }

        public static void StopAllTweens(this tk2dBaseSprite obj)
        {
            TweenManager.Instance.RemoveTarget(TweenTarget.GetInstance<Tk2dBaseSpriteTarget>(obj.gameObject));
        }
    }
}
