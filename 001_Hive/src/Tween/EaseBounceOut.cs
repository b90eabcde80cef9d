/*
 * Maps progress through four parabolic arcs of 7.5625·t², ending at exactly 1 when f = 1.
 */
namespace Tween
{
    // Ends with bounces that die down, like a dropped ball.
    public class EaseBounceOut : TweenEase
    {
        public EaseBounceOut(TweenInterval tween) : base(tween)
        {
        }

        protected override float Ease(float f)
        {
            double t = f;
            // The first arc rises from 0 to 1 at t ≈ 0.364. Later arcs dip to 0.75, 0.9375 and
            // 0.984375 at their centres and touch 1 at each boundary.
            if (t < 1 / 2.75)
                return (float)(7.5625 * t * t);
            if (t < 2 / 2.75)
            {
                t -= 1.5 / 2.75;
                return (float)(7.5625 * t * t + 0.75);
            }
            if (t < 2.5 / 2.75)
            {
                t -= 2.25 / 2.75;
                return (float)(7.5625 * t * t + 0.9375);
            }
            t -= 2.625 / 2.75;
            return (float)(7.5625 * t * t + 0.984375);
        }
    }
}
