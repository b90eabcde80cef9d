/*
 * Rotation tween toward fixed angles: the constructors store the goal, and Start turns it into a
 * delta from the current angles, which the inherited Update then applies linearly. _direction
 * chooses the delta's sign and size.
 */
using UnityEngine;

namespace Tween
{
	// short, cw, ccw
	public class RotationTo : RotationBy
	{
		protected Vector3 _endValue;
		protected RotationDirection _direction;
		
		public RotationTo(Vector3 angle, float duration, RotationDirection direction = RotationDirection.ShortestArc, Space space = Space.Self, Axes axes = Axes.All) : base(angle, duration, space)
		{
			_endValue = _delta;
			_direction = direction;
			_axes = axes;
		}

		public RotationTo(float x, float y, float z, float duration, RotationDirection direction = RotationDirection.ShortestArc, Space space = Space.Self, Axes axes = Axes.All) : base(x, y, z, duration, space)
		{
			_endValue = _delta;
			_direction = direction;
			_axes = axes;
		}

		protected override internal void Start(ITarget target)
		{
			base.Start(target);

			// The C# remainder keeps the dividend's sign, so the start is brought into (-360, 360)
			// without changing direction; -370 becomes -10 and 370 becomes 10.
			if (_startValue.x > 0)
				_startValue.x = _startValue.x % 360;
			else
				_startValue.x = _startValue.x % -360;
			// x and y are already folded into [-180, 180] here, while z stays raw until the
			// direction switch.
			_delta.x = _endValue.x - _startValue.x;
			if (_delta.x > 180)
				_delta.x -= 360;
			if (_delta.x < -180)
				_delta.x += 360;

			if (_startValue.y > 0)
				_startValue.y = _startValue.y % 360;
			else
				_startValue.y = _startValue.y % -360;
			_delta.y = _endValue.y - _startValue.y;
			if (_delta.y > 180)
				_delta.y -= 360;
			if (_delta.y < -180)
				_delta.y += 360;

			if (_startValue.z > 0)
				_startValue.z = _startValue.z % 360;
			else
				_startValue.z = _startValue.z % -360;
			_delta.z = _endValue.z - _startValue.z;

			switch (_direction)
			{
				case RotationDirection.ShortestArc:
					if (_delta.x > 180)
						_delta.x -= 360;
					if (_delta.x < -180)
						_delta.x += 360;
					if (_delta.y > 180)
						_delta.y -= 360;
					if (_delta.y < -180)
						_delta.y += 360;
					if (_delta.z > 180)
						_delta.z -= 360;
					if (_delta.z < -180)
						_delta.z += 360;
					break;
				// Clockwise forces the delta into [-360, 0]; for example, start 10 and end 350 on
				// z give 340, which becomes -20.
				case RotationDirection.Clockwise:
					if (_delta.x > 0)
						_delta.x -= 360;
					if (_delta.x < -360)
						_delta.x += 360;
					if (_delta.y > 0)
						_delta.y -= 360;
					if (_delta.y < -360)
						_delta.y += 360;
					if (_delta.z > 0)
						_delta.z -= 360;
					if (_delta.z < -360)
						_delta.z += 360;
					break;
				// Counterclockwise forces the delta into [0, 360], so a delta of -20 becomes 340.
				case RotationDirection.Counterclockwise:
					if (_delta.x < 0)
						_delta.x += 360;
					if (_delta.x > 360)
						_delta.x -= 360;
					if (_delta.y < 0)
						_delta.y += 360;
					if (_delta.y > 360)
						_delta.y -= 360;
					if (_delta.z < 0)
						_delta.z += 360;
					if (_delta.z > 360)
						_delta.z -= 360;
					break;
			}
		}
	}
}
