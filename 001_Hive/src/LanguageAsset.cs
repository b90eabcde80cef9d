/*
 * Serializable bundle that links system languages to font and text assets and a language name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct LanguageAsset
{
  public List<SystemLanguage> languages;
  public TextAsset fontsAsset;
  public TextAsset textAsset;
  public string languageName;
}
