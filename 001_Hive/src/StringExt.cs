using System;
using System.Globalization;

/// <summary>
/// Static class for extending string functionality.
/// </summary>
public static class StringExt
{
	/// <summary>
	/// Replaces the last occurrence.
	/// </summary>
	/// <returns>The last occurrence.</returns>
	/// <param name="source">Source.</param>
	/// <param name="find">Find.</param>
	/// <param name="replace">Replace.</param>
	public static string ReplaceLastOccurrence(this string source, string find, string replace)
	{
		int place = source.LastIndexOf(find);
		if (place == -1)
			return source;

		return source.Remove(place, find.Length).Insert(place, replace);
	}

	/// <summary>
	/// Parses the string to float. Supports both '.' and ',' delimiter.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="str">String.</param>
	/// <param name="defaultValue">Default value. 0 as default.</param>
	public static float ParseFloat(this string str, float defaultValue = 0)
	{
		str = str.Replace(',', '.');
		float result;
		if (float.TryParse(str, NumberStyles.Any, new NumberFormatInfo { NumberDecimalSeparator = "." }, out result))
			return result;
		else
			return defaultValue;
	}

	/// <summary>
	/// Parses the string to int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="str">String.</param>
	/// <param name="defaultValue">Default value. 0 as default.</param>
	public static int ParseInt(this string str, int defaultValue = 0)
	{
		int result;
		if (int.TryParse(str, out result))
			return result;
		else
			return defaultValue;
	}
}
