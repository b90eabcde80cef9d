/*
 * Tween target of a rect graphic (TkSprite, RectMesh, TextLabel...): colour tweens read and write
 * the graphic's Color; the transform members come from TweenTarget.
 */
using Hive.RectGraphics;
using UnityEngine;

namespace Tween
{
    public sealed class RectGraphicTarget : TweenTarget
    {
        private RectGraphic _target;

        public RectGraphic Target
        {
            get
            {
                if (_target == null)
                    _target = gameObject.GetComponent<RectGraphic>();
                return _target;
            }
        }

        public override Color Color
        {
            get { return Target.Color; }
            set { Target.Color = value; }
        }
    }
}
