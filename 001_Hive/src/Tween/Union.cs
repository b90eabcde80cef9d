/*
 * Runs child tweens side by side over the longest child's duration, giving each child progress
 * scaled to its own length and capped at 1. With durations 2 and 4, f = 0.25 gives 0.5 and 0.25,
 * and from f = 0.5 on the shorter child stays at 1.
 */
using UnityEngine;

namespace Tween
{
	public class Union : TweenInterval
	{
		private TweenFiniteTime[] _tweens;

		public Union(params TweenFiniteTime[] tweens) : base(0)
		{
			_tweens = tweens;
			_duration = 0;
			for (int i = 0; i < _tweens.Length; i++)
				_duration = Mathf.Max(_duration, _tweens[i].Duration);
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			for (int i = 0; i < _tweens.Length; i++)
				_tweens[i].Start(target);
		}

		protected override internal void Stop()
		{
			for (int i = 0; i < _tweens.Length; i++)
				_tweens[i].Stop();

			base.Stop();
		}

		protected override internal void Update(float f)
		{
			TweenFiniteTime t = null;

			for (int i = 0; i < _tweens.Length; i++)
			{
				t = _tweens[i];
				float absMaxTime = _duration != 0 ? t.Duration / _duration : 1f;

				if (absMaxTime == 1f)
					t.Update(f);
				else
					t.Update(Mathf.Min(1f, f / absMaxTime));
			}
		}
	}
}
