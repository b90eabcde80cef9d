namespace Tween
{
    // Pulls back by the overshoot first, then moves to the end.
    public class EaseBackIn : TweenEase
    {
        private float _overshoot;

        public EaseBackIn(TweenInterval tween, float overshoot = 1.70158f) : base(tween)
        {
            _overshoot = overshoot;
        }

        protected override float Ease(float f)
        {
            double s = _overshoot;
            return (float)(f * f * ((s + 1) * f - s));
        }
    }
}
