/*
 * Compares two Color32 values channel by channel, including alpha.
 */
using UnityEngine;

public static class Color32Ext
{
    public static bool Equals(this Color32 a, Color32 b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }

}
