/*
 * Returns 1 − cos(f·π/2): 0 at f = 0, about 0.29 at f = 0.5, and 1 at f = 1.
 */
using System;

namespace Tween
{
    // Starts slowly along a quarter sine.
    public class EaseSinIn : TweenEase
    {
        public EaseSinIn(TweenInterval tween) : base(tween)
        {
        }

        protected override float Ease(float f)
        {
            return (float)(1 - Math.Cos(f * Math.PI / 2));
        }
    }
}
