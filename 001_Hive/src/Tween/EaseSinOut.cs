using System;

namespace Tween
{
    // Ends slowly along a quarter sine.
    public class EaseSinOut : TweenEase
    {
        public EaseSinOut(TweenInterval tween) : base(tween)
        {
        }

        protected override float Ease(float f)
        {
            return (float)Math.Sin(f * Math.PI / 2);
        }
    }
}
