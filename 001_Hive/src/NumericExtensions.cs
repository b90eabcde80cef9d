using System;
using UnityEngine;

/// <summary>
/// Numeric extensions.
/// </summary>
public static class NumericExtensions
{
	/// <summary>
	/// Force value into range by min and max bounds.
	/// </summary>
	/// <param name='val'>
	/// value.
	/// </param>
	/// <param name='min'>
	/// min bound.
	/// </param>
	/// <param name='max'>
	/// max bound.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
	{
		if (val.CompareTo(min) < 0)
			return min;
		else if (val.CompareTo(max) > 0)
			return max;
		else
			return val;
	}

	public static float Normalize(this float val, ref float prev)
	{
		float newCurVal = val * 0.1f + prev * 0.9f;
		float lerp = Mathf.Lerp(newCurVal, prev, 0.5f);
		prev = newCurVal;
		return lerp;
	}
}
