using System;
using UnityEngine;

/// <summary>
/// Color extensions. Common functions.
/// </summary>
public static class ColorExtensions
{
	/// <summary>
	/// The eps for floating math.
	/// </summary>
	private const float EPSILON = 0.000001f;

	/// <summary>
	/// Gets the random.
	/// </summary>
	/// <value>The random.</value>
	public static Color Random {
		get {
			return new Color((float)Help.Random.NextDouble(), 
				(float)Help.Random.NextDouble(), (float)Help.Random.NextDouble());
		}
	}

	/// <summary>
	/// Gets the brightness.
	/// </summary>
	/// <returns>The brightness.</returns>
	/// <param name="color">Color.</param>
	public static float GetBrightness(this Color color)
	{
		float rf = color.r;
		float gf = color.g;
		float bf = color.b;
		float max = rf;
		float min = rf;
		
		if (gf > max) 
			max = gf;
		if (bf > max) 
			max = bf;
		if (gf < min) 
			min = gf;
		if (bf < min) 
			min = bf;
		return (max + min) / 2.0f;
	}

	/// <summary>
	/// Gets the hue.
	/// </summary>
	/// <returns>The hue.</returns>
	/// <param name="color">Color.</param>
	public static float GetHue(this Color color)
	{
		if (Math.Abs(color.r - color.g) < ColorExtensions.EPSILON &&  Math.Abs(color.g - color.b) < ColorExtensions.EPSILON)
			return 0.0f;
		
		float rf = color.r;
		float gf = color.g;
		float bf = color.b;
		float hue = 0.0f;
		float max = rf;
		float min = rf;
		
		if (gf > max) 
			max = gf;
		if (bf > max) 
			max = bf;
		if (gf < min) 
			min = gf;
		if (bf < min) 
			min = bf;
		float d = max - min;
		if (Math.Abs(rf - max) < ColorExtensions.EPSILON) {
			hue = (gf - bf) / d;
		} else if (Math.Abs(gf - max) < ColorExtensions.EPSILON) {
			hue = 2 + (bf - rf) / d;
		} else if (Math.Abs(bf - max) < ColorExtensions.EPSILON) {
			hue = 4 + (rf - gf) / d;
		}
		hue *= 60.0f;
		
		if (hue < 0.0f) {
			hue += 360.0f;
		}
		return hue;
	}

	/// <summary>
	/// Gets the saturation.
	/// </summary>
	/// <returns>The saturation.</returns>
	/// <param name="color">Color.</param>
	public static float GetSaturation(this Color color)
	{
		float rf = color.r;
		float gf = color.g;
		float bf = color.b;
		float saturation = 0.0f;
		float max = rf;
		float min = rf;
		
		if (gf > max) 
			max = gf;
		if (bf > max) 
			max = bf;
		if (gf < min) 
			min = gf;
		if (bf < min) 
			min = bf;
		if (Math.Abs(max - min) < ColorExtensions.EPSILON) {
			return saturation;
		}
		float l = (max + min) / 2.0f;
		if (l <= 0.5) {
			return((max - min) / (max + min));
		} else {
			return((max - min) / (2 - max - min));
		}
	}

	/// <summary>
	/// Shift the specified color and shift.
	/// </summary>
	/// <param name='c'>
	/// C.
	/// </param>
	/// <param name='shift'>
	/// Shift.
	/// </param>
	public static Color Shift(this Color c, float shift)
	{
		return new Color(
			c.r + shift < 0f ? 0.0f : c.r + shift > 1f ? 1f : c.r + shift, 
			c.g + shift < 0f ? 0.0f : c.g + shift > 1f ? 1f : c.g + shift, 
			c.b + shift < 0f ? 0.0f : c.b + shift > 1f ? 1f : c.b + shift, 
			c.a);
	}

	/// <summary>
	/// To the string in format. "#RRGGBBAA".
	/// </summary>
	/// <returns>The hex.</returns>
	/// <param name="c">C.</param>
	public static string ToHex(this Color c)
	{
		Color32 c32 = (Color32)c;
		return string.Format("#{0}{1}{2}{3}", c32.r.ToString("X2"), c32.g.ToString("X2"), c32.b.ToString("X2"), c32.a.ToString("X2"));
	}

	/// <summary>
	/// Sets the color's red.
	/// </summary>
	/// <returns>The red.</returns>
	/// <param name="c">C.</param>
	/// <param name="r">The red component.</param>
	public static Color SetR(this Color c, float r)
	{
		c.r = r;
		return c;
	}

	/// <summary>
	/// Sets the color's green.
	/// </summary>
	/// <returns>The green.</returns>
	/// <param name="c">C.</param>
	/// <param name="g">The green component.</param>
	public static Color SetG(this Color c, float g)
	{
		c.g = g;
		return c;
	}

	/// <summary>
	/// Sets the color's blue.
	/// </summary>
	/// <returns>The blue.</returns>
	/// <param name="c">C.</param>
	/// <param name="b">The blue component.</param>
	public static Color SetB(this Color c, float b)
	{
		c.b = b;
		return c;
	}

	/// <summary>
	/// Sets the color's opacity.
	/// </summary>
	/// <returns>The opacity.</returns>
	/// <param name="c">C.</param>
	/// <param name="a">The alpha component.</param>
	public static Color SetOpacity(this Color c, float a)
	{
		c.a = a;
		return c;
	}
}
