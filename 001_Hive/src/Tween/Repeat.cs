using System;

namespace Tween
{
	public class Repeat : TweenInterval
	{
		private TweenFiniteTime _tween;
		private bool _isInstant;
		private int _times;
		private float _step;
		private int _current;

		public Repeat(TweenFiniteTime tween, int times = int.MaxValue) : base(tween.Duration)
		{
			if (times <= 0)
				throw new ArgumentException("The value of argument 'times' must be greater than zero. Perhaps you have wanted to use TweenRepeatForever?");

			_times = times;
			_tween = tween;
			_duration *= times;
			_step = 1.0f / times;
			_isInstant = _duration == 0;
			if (!_isInstant && _step <= 0)
				throw new Exception("Failed to create Repeat tween. Duration / times <= 0");
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_tween.Start(target);
			_current = 0;
		}

		protected override internal void Stop()
		{
			base.Stop();

			_tween.Stop();
		}

		protected override internal void Update(float f)
		{
			if (_isInstant)
			{
				if (_current < _times)
					_tween.Update(1);
				++_current;
			}
			else
			{
				int times = (int)(f / _step);
				while (times > _current && _current < _times - 1)
				{
					_tween.Update(1);
					// stop can stop the entire repeat, with initiates the stop for _tween (this object).
					// _tween.Stop() will start the progress all the way to _times.
					if (_target == null)
						return;
					_tween.Stop();
					_tween.Start(_target);
					_current++;
				}
				while (times < _current && _current > 0)
				{
					_tween.Update(0);
					// stop can stop the entire repeat, with initiates the stop for _tween (this object).
					// _tween.Stop() will reverse the progress all the way to 0.
					if (_target == null)
						return;
					_tween.Stop();
					_tween.Start(_target);
					_current--;
				}
				// stop can stop the entire repeat, async.
				if (_target == null)
					return;
				if (f == 0 || f == 1)
					_tween.Update(f);
				else
					_tween.Update(f / _step - _current);
			}
		}
	}
}
