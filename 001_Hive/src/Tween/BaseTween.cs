namespace Tween
{
    // The root of every tween: it is started on a target, stepped by TweenManager each frame with the
    // elapsed time, and applies its progress through Update.
    public abstract class BaseTween
    {
        protected ITarget _target;

        public int Tag { get; set; } = -1;

        public abstract bool Done { get; }

        protected internal virtual void Start(ITarget target)
        {
            _target = target;
        }

        protected internal virtual void Stop()
        {
            _target = null;
        }

        internal abstract void Step(float dt);

        protected internal abstract void Update(float f);
    }
}
