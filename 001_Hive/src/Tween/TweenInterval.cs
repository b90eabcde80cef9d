using UnityEngine;

namespace Tween
{
    // A finite tween driven by its own clock: each step advances the elapsed time and updates the
    // progress as elapsed / duration (clamped to 1). A zero duration completes on its first step.
    public abstract class TweenInterval : TweenFiniteTime
    {
        protected float _duration;
        private float _elapsed;

        protected TweenInterval(float duration)
        {
            _duration = duration;
        }

        public override float Duration { get { return _duration; } }

        public float Elapsed { get { return _elapsed; } }

        public override bool Done { get { return _elapsed >= _duration; } }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);

            _elapsed = 0;
        }

        internal override void Step(float dt)
        {
            _elapsed += dt;
            Update(_duration > 0 ? Mathf.Min(1f, _elapsed / _duration) : 1f);
        }
    }
}
