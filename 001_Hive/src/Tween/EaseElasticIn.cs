using System;

namespace Tween
{
    // Swings with growing amplitude before snapping to the end; period is the swing period in
    // progress units (a negative period mirrors the swings).
    public class EaseElasticIn : TweenEase
    {
        private float _period;

        public EaseElasticIn(TweenInterval tween, float period) : base(tween)
        {
            _period = period;
        }

        protected override float Ease(float f)
        {
            if (f <= 0 || f >= 1)
                return f;
            double t = f - 1.0;
            return (float)(-Math.Pow(2, 10 * t) * Math.Sin((t - _period / 4.0) * 2 * Math.PI / _period));
        }
    }
}
