/*
 * Declares a void delegate type that takes a single LanguageManager argument.
 */
using UnityEngine;

namespace SmartLocalization
{
  public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
}
