namespace Tween
{
    // Waits for its duration and changes nothing.
    public class Delay : TweenInterval
    {
        public Delay(float duration) : base(duration)
        {
        }

        protected internal override void Update(float f)
        {
        }
    }
}
