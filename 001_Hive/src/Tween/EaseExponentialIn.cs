using System;

namespace Tween
{
    // Starts very slowly and speeds up exponentially.
    public class EaseExponentialIn : TweenEase
    {
        public EaseExponentialIn(TweenInterval tween) : base(tween)
        {
        }

        protected override float Ease(float f)
        {
            return f <= 0 ? 0 : (float)Math.Pow(2, 10 * (f - 1));
        }
    }
}
