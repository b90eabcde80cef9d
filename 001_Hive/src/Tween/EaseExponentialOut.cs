/*
 * Returns 1 − 2^(−10f), which is only about 0.999 at f = 1, so f ≥ 1 returns exactly 1.
 */
using System;

namespace Tween
{
    // Starts fast and slows down exponentially.
    public class EaseExponentialOut : TweenEase
    {
        public EaseExponentialOut(TweenInterval tween) : base(tween)
        {
        }

        protected override float Ease(float f)
        {
            return f >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * f));
        }
    }
}
