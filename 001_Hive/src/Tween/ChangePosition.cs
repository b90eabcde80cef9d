/*
 * Factory helpers that build position tweens for a target. The By forms move relative to the
 * position read when the tween starts, and the To forms move toward a fixed point. Each returns
 * the tween as a TweenInterval, and the space argument picks local or world position.
 */
using UnityEngine;

namespace Tween
{
	public static class ChangePosition
	{
		/// <summary>
		/// Only axes with a nonzero delta are animated, so By(new Vector3(2, 0, 0), 1) leaves y and
		/// z free for other tweens to change.
		/// </summary>
		public static TweenInterval By(Vector3 delta, float duration, Space space = Space.Self)
		{
			return new PositionBy(delta, duration, space);
		}

		public static TweenInterval By(float dx, float dy, float dz, float duration, Space space = Space.Self)
		{
			return new PositionBy(dx, dy, dz, duration, space);
		}

		public static TweenInterval ByX(float dx, float duration, Space space = Space.Self)
		{
			return new PositionBy(dx, 0, 0, duration, space);
		}

		public static TweenInterval ByY(float dy, float duration, Space space = Space.Self)
		{
			return new PositionBy(0, dy, 0, duration, space);
		}

		public static TweenInterval ByZ(float dz, float duration, Space space = Space.Self)
		{
			return new PositionBy(0, 0, dz, duration, space);
		}

		public static TweenInterval ByXY(float dx, float dy, float duration, Space space = Space.Self)
		{
			return new PositionBy(dx, dy, 0, duration, space);
		}

		public static TweenInterval To(Vector3 position, float duration, Space space = Space.Self, Axes axes = Axes.All)
		{
			return new PositionTo(position, duration, space, axes);
		}

		public static TweenInterval To(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All)
		{
			return new PositionTo(x, y, z, duration, space, axes);
		}

		/// <summary>
		/// Axes.X restricts the tween to x, so the zero y and z passed along are never written to
		/// the target.
		/// </summary>
		public static TweenInterval ToX(float x, float duration, Space space = Space.Self)
		{
			return new PositionTo(x, 0, 0, duration, space, Axes.X);
		}

		public static TweenInterval ToY(float y, float duration, Space space = Space.Self)
		{
			return new PositionTo(0, y, 0, duration, space, Axes.Y);
		}

		public static TweenInterval ToZ(float z, float duration, Space space = Space.Self)
		{
			return new PositionTo(0, 0, z, duration, space, Axes.Z);
		}

		public static TweenInterval ToXY(float x, float y, float duration, Space space = Space.Self)
		{
			return new PositionTo(x, y, 0, duration, space, Axes.XY);
		}
	}
}
