/*
 * Position tweens that share one linear update. PositionBy captures the start position in Start,
 * and each Update writes start + delta × f on the enabled axes. PositionTo, PositionRandom and
 * PositionDropTo only recompute _delta in Start from that captured start, so Start must run before
 * any Update. _space picks LocalPosition or Position for both reads and writes.
 */
using UnityEngine;

namespace Tween
{
	public class PositionBy : TweenInterval
	{
		protected Vector3 _startValue;
		protected Vector3 _delta;
		protected Space _space;
		protected Axes _axes;

		public PositionBy(Vector3 distance, float duration, Space space = Space.Self) : base(duration)
		{
			_delta = distance;
			_space = space;

			// An axis is animated only when its delta is nonzero, so a zero component leaves that
			// axis free for other tweens.
			_axes = Axes.None;
			if (_delta.x != 0)
				_axes |= Axes.X;
			if (_delta.y != 0)
				_axes |= Axes.Y;
			if (_delta.z != 0)
				_axes |= Axes.Z;
		}

		public PositionBy(float dx, float dy, float duration, Space space = Space.Self) : base(duration)
		{
			_delta = new Vector3(dx, dy, 0);
			_space = space;

			_axes = Axes.None;
			if (dx != 0)
				_axes |= Axes.X;
			if (dy != 0)
				_axes |= Axes.Y;
		}

		public PositionBy(float dx, float dy, float dz, float duration, Space space = Space.Self) : base(duration)
		{
			_delta = new Vector3(dx, dy, dz);
			_space = space;

			_axes = Axes.None;
			if (dx != 0)
				_axes |= Axes.X;
			if (dy != 0)
				_axes |= Axes.Y;
			if (dz != 0)
				_axes |= Axes.Z;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_startValue = _space == Space.Self ? _target.LocalPosition : _target.Position;
		}		

		protected override internal void Update(float f)
		{
			// Axes outside _axes keep their current value; for example, start (0, 5, 0), delta (4,
			// 0, 0) and f = 0.5 give x = 2 and leave y untouched.
			Vector3 p = _space == Space.Self ? _target.LocalPosition : _target.Position;
			if ((_axes & Axes.X) != 0)
				p.x = _startValue.x + _delta.x * f;
			if ((_axes & Axes.Y) != 0)
				p.y = _startValue.y + _delta.y * f;
			if ((_axes & Axes.Z) != 0)
				p.z = _startValue.z + _delta.z * f;
			if (_space == Space.Self)
				_target.LocalPosition = p;
			else
				_target.Position = p;
		}
	}

	public class PositionTo : PositionBy
	{
		protected Vector3 _endValue;

		public PositionTo(Vector3 position, float duration, Space space = Space.Self, Axes axes = Axes.All) : base(position, duration, space)
		{
			_endValue = position;
			// The explicit axes replace the nonzero mask built by the base constructor, so a
			// target coordinate of 0 can still be reached.
			_axes = axes;
		}

		public PositionTo(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All) : base(x, y, z, duration, space)
		{
			_endValue = _delta;
			_axes = axes;
		}

		public PositionTo(float x, float y, float duration, Space space = Space.Self) : base(x, y, duration, space)
		{
			_endValue = _delta;
			_axes = Axes.XY;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			// The delta needs the start position that base.Start has just read.
			_delta = _endValue - _startValue;
		}
	}

	public class PositionRandom : PositionBy
	{
		private Vector3 _center;
		private float _minRadius;
		private float _maxRadius;

		public PositionRandom(Vector3 center, float minRadius, float maxRadius, float duration, Space space = Space.Self, Axes axes = Axes.All)
			: base(center, duration, space)
		{
			_center = center;
			_minRadius = minRadius;
			_maxRadius = maxRadius;
			_axes = axes;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			// Picks a random point on a ring between the two radii around _center in the x–y
			// plane, keeps z at its start value, and then turns the point into a delta from the
			// start. For example, angle 0, length 2 and center (1, 1) give (3, 1).
			float angle = Random.Range(0f, 2 * Mathf.PI);
			float length = Random.Range(_minRadius, _maxRadius);
			_delta.x = _center.x + Mathf.Cos(angle) * length;
			_delta.y = _center.y + Mathf.Sin(angle) * length;
			_delta.z = _startValue.z;
			_delta = _delta - _startValue;
		}
	}

	public class PositionDropTo : PositionBy
	{
		protected Vector3 _endValue;
		protected float _flection;
		protected bool _leftFlection;

		public PositionDropTo(Vector3 position, float duration, float flection, bool leftFlection = false, Space space = Space.Self) : base(position, duration, space)
		{
			_endValue = position;
			_flection = flection;
			_leftFlection = leftFlection;
		}

		public PositionDropTo(float x, float y, float z, float duration, float flection, bool leftFlection = false, Space space = Space.Self) : base(x, y, z, duration, space)
		{
			_endValue = _delta;
			_flection = flection;
			_leftFlection = leftFlection;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			_delta = _endValue - _startValue;
		}

		protected override internal void Update(float f)
		{
			Vector3 p;
			// One of x or y follows sqrt(f) and the other follows f raised to _flection; with
			// _flection 2 and f = 0.25 they stand at 50% and 6.25%. z is at its end from the first
			// update, and _axes is not consulted.
			if (_leftFlection)
				p = new Vector3(_startValue.x + _delta.x * Mathf.Pow(f, _flection), _startValue.y + _delta.y * Mathf.Sqrt(f), _startValue.z + _delta.z);
			else
				p = new Vector3(_startValue.x + _delta.x * Mathf.Sqrt(f), _startValue.y + _delta.y * Mathf.Pow(f, _flection), _startValue.z + _delta.z);
			if (_space == Space.Self)
				_target.LocalPosition = p;
			else
				_target.Position = p;
		}
	}
}
