/*
 * One popup button: its label, click callback and slot index, from Positive 0 to Neutral 2.
 */
using System;
using UnityEngine;

public struct LLAndroidButtonOnPopup
{
  public enum ButtonIndex
  {
    Positive = 0,
    Negative = 1,
    Neutral = 2
  }

  public string label;

  public Action clickCallback;

  public ButtonIndex index;
}
