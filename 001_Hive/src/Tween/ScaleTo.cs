/*
 * Scale tween toward fixed values: the goal is stored at construction, and Start turns it into a
 * delta from the captured scale for the inherited linear Update. Axes given explicitly replace
 * ScaleBy's nonzero mask, so a goal of 0 still applies.
 */
using UnityEngine;

namespace Tween
{
	public class ScaleTo : ScaleBy
	{
		protected Vector3 _endValue;
		
		public ScaleTo(Vector3 scale, float duration, Axes axes = Axes.All) : base(scale, duration)
		{
			_endValue = scale;
			_axes = axes;
		}

		public ScaleTo(float x, float y, float z, float duration, Axes axes = Axes.All) : base(x, y, z, duration)
		{
			_endValue = new Vector3(x, y, z);
			_axes = axes;
		}

		public ScaleTo(float x, float y, float duration) : base(x, y, duration)
		{
			_endValue = new Vector3(x, y, 0);
			_axes = Axes.XY;
		}

		public ScaleTo(float scale, float duration, Axes axes = Axes.All) : base(scale, duration, axes)
		{
			_endValue = new Vector3(scale, scale, scale);
			_axes = axes;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_delta = _endValue - _startValue;
		}
	}
}
