/*
 * Extension that turns a localization key into its text in the active language.
 */
using UnityEngine;
using SmartLocalization;

public static class StringExtensions
{
	public static string Localize(this string key)
	{
		return LanguageManager.Instance.GetTextValue(key);
	}
}
