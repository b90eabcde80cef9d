/*
 * Factory helpers that build rotation tweens on the angle vector the target reports for its local
 * or world rotation. By forms add a delta to the angles read when the tween starts. To forms head
 * for fixed angles along the shortest arc.
 */
using UnityEngine;

namespace Tween
{
	public static class ChangeRotation
	{
		public static TweenInterval By(Vector3 delta, float duration, Space space = Space.Self)
		{
			return new RotationBy(delta, duration, space);
		}

		public static TweenInterval By(float dx, float dy, float dz, float duration, Space space = Space.Self)
		{
			return new RotationBy(dx, dy, dz, duration, space);
		}

		public static TweenInterval ByX(float dx, float duration, Space space = Space.Self)
		{
			return new RotationBy(dx, 0, 0, duration, space);
		}

		public static TweenInterval ByY(float dy, float duration, Space space = Space.Self)
		{
			return new RotationBy(0, dy, 0, duration, space);
		}

		public static TweenInterval ByZ(float dz, float duration, Space space = Space.Self)
		{
			return new RotationBy(0, 0, dz, duration, space);
		}

		/// <summary>
		/// ShortestArc folds each change into the range -180 to 180 at start, so going from 350 to
		/// 10 degrees turns by +20 rather than -340.
		/// </summary>
		public static TweenInterval To(Vector3 angle, float duration, Space space = Space.Self, Axes axes = Axes.All)
		{
			return new RotationTo(angle, duration, RotationDirection.ShortestArc, space, axes);
		}

		public static TweenInterval To(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All)
		{
			return new RotationTo(x, y, z, duration, RotationDirection.ShortestArc, space, axes);
		}

		/// <summary>
		/// Only x is written; the other zero angles are masked out by Axes.X.
		/// </summary>
		public static TweenInterval ToX(float x, float duration, Space space = Space.Self)
		{
			return new RotationTo(x, 0, 0, duration, RotationDirection.ShortestArc, space, Axes.X);
		}

		public static TweenInterval ToY(float y, float duration, Space space = Space.Self)
		{
			return new RotationTo(0, y, 0, duration, RotationDirection.ShortestArc, space, Axes.Y);
		}

		public static TweenInterval ToZ(float z, float duration, Space space = Space.Self)
		{
			return new RotationTo(0, 0, z, duration, RotationDirection.ShortestArc, space, Axes.Z);
		}
	}
}
