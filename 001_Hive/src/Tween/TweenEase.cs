namespace Tween
{
    // Base of the ease wrappers: runs an inner tween over the same duration and feeds it eased
    // progress instead of linear progress. Wrappers nest.
    public abstract class TweenEase : TweenInterval
    {
        protected TweenInterval _tween;

        protected TweenEase(TweenInterval tween) : base(tween.Duration)
        {
            _tween = tween;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);

            _tween.Start(target);
        }

        protected internal override void Stop()
        {
            _tween.Stop();

            base.Stop();
        }

        protected internal override void Update(float f)
        {
            _tween.Update(Ease(f));
        }

        protected abstract float Ease(float f);
    }
}
