using System;

namespace Tween
{
    // Shoots to the end and swings around it with dying amplitude; period is the swing period in
    // progress units (a negative period mirrors the swings).
    public class EaseElasticOut : TweenEase
    {
        private float _period;

        public EaseElasticOut(TweenInterval tween, float period) : base(tween)
        {
            _period = period;
        }

        protected override float Ease(float f)
        {
            if (f <= 0 || f >= 1)
                return f;
            return (float)(Math.Pow(2, -10.0 * f) * Math.Sin((f - _period / 4.0) * 2 * Math.PI / _period) + 1);
        }
    }
}
