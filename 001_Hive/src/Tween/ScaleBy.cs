/*
 * Scale tween that adds a delta to the Scale captured in Start. Each Update reads the current
 * scale and overwrites only the axes in _axes with start + delta × f, so Start must come before
 * Update. ScaleTo reuses this and only recomputes the delta.
 */
using UnityEngine;

namespace Tween
{
	public class ScaleBy : TweenInterval
	{
		protected Vector3 _startValue;
		protected Vector3 _delta;
		protected Axes _axes;

		public ScaleBy(Vector3 dScale, float duration) : base(duration)
		{
			_delta = dScale;

			// Only axes with a nonzero delta are animated.
			_axes = Axes.None;
			if (_delta.x != 0)
				_axes |= Axes.X;
			if (_delta.y != 0)
				_axes |= Axes.Y;
			if (_delta.z != 0)
				_axes |= Axes.Z;
		}

		public ScaleBy(float dx, float dy, float dz, float duration) : base(duration)
		{
			_delta = new Vector3(dx, dy, dz);

			_axes = Axes.None;
			if (dx != 0)
				_axes |= Axes.X;
			if (dy != 0)
				_axes |= Axes.Y;
			if (dz != 0)
				_axes |= Axes.Z;
		}

		public ScaleBy(float dx, float dy, float duration) : base(duration)
		{
			_delta = new Vector3(dx, dy, 0);

			_axes = Axes.None;
			if (dx != 0)
				_axes |= Axes.X;
			if (dy != 0)
				_axes |= Axes.Y;
		}

		/// <summary>
		/// One uniform delta applies to every axis in axes; with Axes.X and dScale 0.5, only x
		/// grows by 0.5.
		/// </summary>
		public ScaleBy(float dScale, float duration, Axes axes = Axes.All) : base(duration)
		{
			_delta = new Vector3(dScale, dScale, dScale);

			_axes = axes;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_startValue = _target.Scale;
		}
		
		protected override internal void Update(float f)
		{
			Vector3 s = _target.Scale;
			if ((_axes & Axes.X) != 0)
				s.x = _startValue.x + _delta.x * f;
			if ((_axes & Axes.Y) != 0)
				s.y = _startValue.y + _delta.y * f;
			if ((_axes & Axes.Z) != 0)
				s.z = _startValue.z + _delta.z * f;
			_target.Scale = s;
		}
	}
}
