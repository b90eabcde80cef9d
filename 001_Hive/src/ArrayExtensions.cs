using System;

/// <summary>
/// Array Extensions.
/// </summary>
public static class ArrayExtensions
{
	/// <summary>
	/// Fill the specified array with value.
	/// </summary>
	/// <param name='array'>
	/// Array.
	/// </param>
	/// <param name='with'>
	/// With.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static T[] Fill<T>(this T[] array, T with)
	{
		for (int i = 0; i < array.Length; i++)
			array[i] = with;
		return array;
	}

	/// <summary>
	/// Fill the specified array with value.
	/// </summary>
	/// <param name='with'>
	/// with method.
	/// </param>
	/// <param name='array'>
	/// Array.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static T[] Fill<T>(this T[] array, Func<T> with)
	{
		for (int i = 0; i < array.Length; i++)
			array[i] = with();
		return array;
	}

	/// <summary>
	/// Fill the specified array with value.
	/// </summary>
	/// <param name='array'>
	/// Array.
	/// </param>
	/// <param name='with'>
	/// with method with item index as parameter.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static T[] Fill<T>(this T[] array, Func<int, T> with)
	{
		for (int i = 0; i < array.Length; i++)
			array[i] = with(i);
		return array;
	}
}
