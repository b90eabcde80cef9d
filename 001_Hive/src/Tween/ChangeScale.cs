/*
 * Factory helpers that build scale tweens, with no space argument because the target exposes a
 * single Scale. By forms add a delta to the scale captured at start, and To forms move each
 * selected axis to a fixed value.
 */
using UnityEngine;

namespace Tween
{
	public static class ChangeScale
	{
		public static TweenInterval By(Vector3 delta, float duration)
		{
			return new ScaleBy(delta, duration);
		}

		public static TweenInterval By(float dx, float dy, float dz, float duration)
		{
			return new ScaleBy(dx, dy, dz, duration);
		}

		/// <summary>
		/// The zero y and z deltas leave those axes out of the update, so only x changes.
		/// </summary>
		public static TweenInterval ByX(float dx, float duration)
		{
			return new ScaleBy(dx, 0, 0, duration);
		}

		public static TweenInterval ByY(float dy, float duration)
		{
			return new ScaleBy(0, dy, 0, duration);
		}

		public static TweenInterval ByZ(float dz, float duration)
		{
			return new ScaleBy(0, 0, dz, duration);
		}

		public static TweenInterval ByXY(float dx, float dy, float duration)
		{
			return new ScaleBy(dx, dy, 0, duration);
		}

		public static TweenInterval To(Vector3 scale, float duration, Axes axes = Axes.All)
		{
			return new ScaleTo(scale, duration, axes);
		}

		public static TweenInterval To(float x, float y, float z, float duration, Axes axes = Axes.All)
		{
			return new ScaleTo(x, y, z, duration, axes);
		}

		/// <summary>
		/// Axes.X masks the update to x, so the zeros here never reach the target's y or z.
		/// </summary>
		public static TweenInterval ToX(float x, float duration)
		{
			return new ScaleTo(x, 0, 0, duration, Axes.X);
		}

		public static TweenInterval ToY(float y, float duration)
		{
			return new ScaleTo(0, y, 0, duration, Axes.Y);
		}

		public static TweenInterval ToZ(float z, float duration)
		{
			return new ScaleTo(0, 0, z, duration, Axes.Z);
		}

		public static TweenInterval ToXY(float x, float y, float duration)
		{
			return new ScaleTo(x, y, 0, duration, Axes.XY);
		}
	}
}
