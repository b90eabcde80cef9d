namespace Tween
{
    // Goes past the end by the overshoot, then comes back to it.
    public class EaseBackOut : TweenEase
    {
        private float _overshoot;

        public EaseBackOut(TweenInterval tween, float overshoot = 1.70158f) : base(tween)
        {
            _overshoot = overshoot;
        }

        protected override float Ease(float f)
        {
            double s = _overshoot;
            double t = f - 1.0;
            return (float)(t * t * ((s + 1) * t + s) + 1);
        }
    }
}
