/*
 * Restarts the wrapped interval tween each time it finishes and carries over any overshoot: with
 * duration 1 and elapsed 1.2, it restarts, resets to 0 and steps the extra 0.2. Done stays false,
 * so the manager never removes it.
 */
namespace Tween
{
	public class RepeatForever : BaseTween
	{
		private TweenInterval _tween;

		public RepeatForever(TweenInterval tween)
		{
			_tween = tween;
		}

		public override bool Done { get { return false; } }

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_tween.Start(target);
		}

		protected override internal void Stop()
		{
			base.Stop();

			_tween.Stop();
		}

		internal override void Step(float dt)
		{
			_tween.Step(dt);
			if (_target != null && _tween.Done)
			{
				float diff = _tween.Elapsed - _tween.Duration;
				_tween.Stop();
				_tween.Start(_target);
				_tween.Update(0);
				if (diff > 0)
					_tween.Step(diff);
			}
		}

		protected override internal void Update(float f) { }
	}
}
