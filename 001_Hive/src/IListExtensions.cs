using System;
using System.Collections.Generic;
using Hive.Collections.Pools;

/// <summary>
/// IList extensions.
/// </summary>
public static class IListExtensions
{
	/// <summary>
	/// Shuffle the specified list.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static void Shuffle<T>(this IList<T> list)
	{
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = Help.Random.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	public static bool AddExclusive<T>(this IList<T> list, T element)
	{
		if (!list.Contains(element)) {
			list.Add(element);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clear list and fill with values.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With.
	/// </param>
	/// <param name='count'>
	/// Count of values.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> InitWith<T>(this IList<T> list, T with, int count)
	{
		list.Clear();
		for (int i = 0; i < count; i++)
			list.Add(with);
		return list;
	}

	/// <summary>
	/// Clear list and fill with values.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With.
	/// </param>
	/// <param name='count'>
	/// Count of values.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> InitWith<T>(this IList<T> list, Func<T> with, int count)
	{
		list.Clear();
		for (int i = 0; i < count; i++)
			list.Add(with());
		return list;
	}

	/// <summary>
	/// Clear list and fill with values.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With. This param's parameter is item index in list.
	/// </param>
	/// <param name='count'>
	/// Count of values.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> InitWith<T>(this IList<T> list, Func<int, T> with, int count)
	{
		list.Clear();
		for (int i = 0; i < count; i++)
			list.Add(with(i));
		return list;
	}

	/// <summary>
	/// Fill the specified list with value.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> Fill<T>(this IList<T> list, T with)
	{
		for (int i = 0; i < list.Count; i++)
			list[i] = with;
		return list;
	}

	/// <summary>
	/// Fill the specified list with value.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> Fill<T>(this IList<T> list, Func<T> with)
	{
		for (int i = 0; i < list.Count; i++)
			list[i] = with();
		return list;
	}

	/// <summary>
	/// Fill the specified list with values.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='with'>
	/// With. This param's parameter is item index in list.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static IList<T> Fill<T>(this IList<T> list, Func<int, T> with)
	{
		for (int i = 0; i < list.Count; i++)
			list[i] = with(i);
		return list;
	}

	/// <summary>
	/// Last item in list.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="list">List.</param>
	public static T LastItem<T>(this IList<T> list)
	{
		return list[list.Count - 1];
	}

	/// <summary>
	/// Last item in list or default.
	/// </summary>
	/// <returns>The item or default.</returns>
	/// <param name="list">List.</param>
	/// <param name="defaultValue">Default value.</param>
	public static T LastItemOrDefault<T>(this IList<T> list, T defaultValue)
	{
		return list.Count == 0 ? defaultValue : list[list.Count - 1];
	}
}
