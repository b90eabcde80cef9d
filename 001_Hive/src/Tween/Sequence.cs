/*
 * Runs child tweens one after another as a single interval whose duration is the sum of theirs.
 * Update maps overall progress to the child whose slice contains it. It walks _current forward
 * (finishing, stopping and starting children) or backward (rewinding them to 0) until it reaches
 * that child, then feeds that child its local progress.
 */
namespace Tween
{
	public class Sequence : TweenInterval
	{
		private TweenFiniteTime[] _tweens;
		private int _current;

		public Sequence(params TweenFiniteTime[] tweens) : base(0)
		{
			_tweens = tweens;
			_duration = 0;
			for (int i = 0; i < _tweens.Length; i++)
				_duration += _tweens[i].Duration;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_current = 0;
			_tweens[_current].Start(target);
		}

		protected override internal void Stop()
		{
			base.Stop();

			if (_current < _tweens.Length)
				_tweens[_current].Stop();
		}

		protected override internal void Update(float f)
		{
			int index = 0;
			int count = _tweens.Length;
			float start = 0;
			float stop = 0;

			if (f <= 0)
			{
				index = 0;
				stop = _duration != 0 ? _tweens[index].Duration / _duration : 0;
			}
			if (f >= 1)
			{
				index = count - 1;
				start = _duration != 0 ? (_duration - _tweens[index].Duration) / _duration : 1;
				stop = 1;
			}
			else
				for (; index < count; ++index)
				{
					if (_duration != 0)
						stop += _tweens[index].Duration / _duration;
					if (stop >= f)
						break;
					start = stop;
				}

			while (index > _current)
			{
				_tweens[_current].Update(1);
				// stop tween called stop
				if (_target == null)
					return;
				_tweens[_current].Stop();
				if (++_current >= count)
					return;
				_tweens[_current].Start(_target);
			}
			while (index < _current)
			{
				_tweens[_current].Update(0);
				// stop tween called stop
				if (_target == null)
					return;
				_tweens[_current].Stop();
				if (--_current < 0)
					return;
				_tweens[_current].Start(_target);
			}
			// stop tween called stop
			if (_target == null)
				return;

			// A zero-width slice counts as finished. Example: durations 1 and 3 give slices [0,
			// 0.25] and [0.25, 1], so f = 0.5 falls in the second slice with local progress (0.5 -
			// 0.25) / 0.75 ≈ 0.33.
			float percent = stop - start;
			if (percent == 0)
				percent = 1;
			else
				percent = (f - start) / percent;

			_tweens[_current].Update(percent);
		}
	}
}
