/*
 * Rotation tween that adds a delta to the angles captured in Start, using the target's local or
 * world rotation vector according to _space. Each Update re-reads the current angles and
 * overwrites only the axes in _axes with start + delta × f, so Start must run first. RotationTo
 * reuses this update and only changes the start and the delta.
 */
using UnityEngine;

namespace Tween
{
	public class RotationBy : TweenInterval
	{
		protected Vector3 _startValue;
		protected Vector3 _delta;
		protected Space _space;
		protected Axes _axes;

		public RotationBy(Vector3 dAngle, float duration, Space space = Space.Self) : base(duration)
		{
			_delta = dAngle;
			_space = space;

			// Axes with a zero delta are left out, so they stay free for other tweens.
			_axes = Axes.None;
			if (_delta.x != 0)
				_axes |= Axes.X;
			if (_delta.y != 0)
				_axes |= Axes.Y;
			if (_delta.z != 0)
				_axes |= Axes.Z;
		}

		public RotationBy(float dx, float dy, float dz, float duration, Space space = Space.Self) : base(duration)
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

			_startValue = _space == Space.Self ? _target.LocalRotation : _target.Rotation;
		}
		
		protected override internal void Update(float f)
		{
			Vector3 r = _space == Space.Self ? _target.LocalRotation : _target.Rotation;
			if ((_axes & Axes.X) != 0)
				r.x = _startValue.x + _delta.x * f;
			if ((_axes & Axes.Y) != 0)
				r.y = _startValue.y + _delta.y * f;
			if ((_axes & Axes.Z) != 0)
				r.z = _startValue.z + _delta.z * f;
			if (_space == Space.Self)
				_target.LocalRotation = r;
			else
				_target.Rotation = r;
		}
	}
}
