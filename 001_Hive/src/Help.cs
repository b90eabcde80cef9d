/*
 * Static helpers shared by gameplay and UI: a random source created on first use, a money
 * formatter with dot grouping, four 0-to-1 easing curves passed to Mathf.Lerp, and transform and
 * text effects built from Tween sequences. The two bounce effects stop each other's tagged tweens
 * before starting, and FlyAway creates a label that destroys itself when its tween ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Tween;

public static class Help
{
	public static readonly Vector2 TouchAreaMinSize = new Vector3(90, 90);

	static System.Random _random;
    /// <summary>
    /// Created on first read and then reused, so every caller shares one generator.
    /// </summary>
    public static System.Random Random
    {
        get
        {
            if (_random == null)
            {
                _random = new System.Random();
            }

            return _random;
        }
    }
	
    public static NumberFormatInfo MoneyFormat = new NumberFormatInfo()
    {
        NumberGroupSizes = new[] { 3 },
        NumberGroupSeparator = "."
    };

    /// <summary>
    /// Values from 10,000,000 up are shown in whole millions with a KK suffix, truncated by integer
    /// division, so 12,345,678 gives 12KK. Smaller values get dot-separated groups of three, so
    /// 9,999,999 gives 9.999.999.
    /// </summary>
    public static string FormatMoney(int money)
    {
        if (money >= 10000000)
        {
            return (money / 1000000).ToString("N0", MoneyFormat) + "KK";
        }
        return money.ToString("N0", MoneyFormat);
    }

    public static Version ToVersion(this string v)
    {
        return new Version(v);
    }
        
    public static IEnumerable<T> GetEnumValues<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }

    /// <summary>
    /// Sine ease-out: t is passed through Clamp(0, 1) first, and t = 0.5 gives about 0.707 of the
    /// way from a to b.
    /// </summary>
    public static float LerpOut(float a, float b, float t)
    {
        t = t.Clamp(0.0f, 1f);
        return Mathf.Lerp(a, b, Mathf.Sin(t * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Cosine ease-in: t = 0.5 gives about 0.293 of the way.
    /// </summary>
    public static float LerpIn(float a, float b, float t)
    {
        t = t.Clamp(0f, 1f);
        return Mathf.Lerp(a, b, 1f - Mathf.Cos(t * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Smoothstep 3t² − 2t³: t = 0.25 gives 0.15625, and t = 0.5 gives exactly 0.5.
    /// </summary>
    public static float LerpInOut(float a, float b, float t)
    {
        t = t.Clamp(0.0f, 1f);
        return Mathf.Lerp(a, b, t * t * (3f - 2f * t));
    }

    /// <summary>
    /// Smootherstep 6t⁵ − 15t⁴ + 10t³, with zero first and second derivatives at both ends; t =
    /// 0.25 gives about 0.1035.
    /// </summary>
    public static float LerpInOutSmooth(float a, float b, float t)
    {
        t = t.Clamp(0.0f, 1f);
        return Mathf.Lerp(a, b, t * t * t * (t * (6f * t - 15f) + 10f));
    }

    [Obsolete("Use string.ParseFloat instead!")]
    public static float ParseFloat(string str, float defaultValue = 0)
    {
        return str.ParseFloat(defaultValue);
    }

    [Obsolete("Use string.ParseInt instead!")]
    public static int ParseInt(string str, int defaultValue = 0)
    {
        return str.ParseInt(defaultValue);
    }

    public static void BounceInner(this Transform transform)
    {
        // Both tags used by the two bounce methods go to StopTween before a new sequence starts.
        // Inner tags its sequence 96 and Outer tags its sequence 69.
        transform.StopTween(69);
        transform.StopTween(96);

		// Squashes to 0.8 in 0.1 s, then springs back elastically to 1 over 0.4 s.
		Tween.BaseTween bounce = new Tween.Sequence(new Tween.TweenFiniteTime[] {
			new Tween.ScaleTo(0.8f, 0.8f, 0.1f),
			new Tween.EaseElasticOut(new Tween.ScaleTo(1f, 1f, 0.4f), 0.78539819f),
		});
        bounce.Tag = 96;
		transform.RunTween(bounce, Tween.TimeMode.Default);
    }

    public static void BounceOuter(this Transform transform)
    {
        transform.StopTween(69);
        transform.StopTween(96);

		// Grows to 1.2 with an elastic ease-in over 0.3 s, then settles elastically back to 1 over
		// 0.4 s.
		Tween.BaseTween bounce = new Tween.Sequence(new Tween.TweenFiniteTime[] {
			new Tween.EaseElasticIn(new Tween.ScaleTo(1.2f, 1.2f, 0.3f), -0.78539819f),
			new Tween.EaseElasticOut(new Tween.ScaleTo(1f, 1f, 0.4f), 0.78539819f),
		});
        bounce.Tag = 69;
		transform.RunTween(bounce, Tween.TimeMode.Default);
    }

    public static void FlyAway(this string text, Font font, int size, Color color, Vector3 position, float shift)
    {
        var textLabel = new GameObject("FlyAwayText").AddComponent<TextLabel>();
        textLabel.transform.position = position;
        textLabel.Font = font;
        textLabel.FontSize = size;
        textLabel.Color = color;
        textLabel.Text = text;
        // Color is a struct, so this zeroes alpha only in the local copy used as the fade target.
        // The label keeps the opaque color it was already given.
        color.a = 0;
        // Fades out and moves by shift along the label's own y axis together over 1.5 s, then
        // destroys the label's GameObject.
        textLabel.RunTween(new Tween.Sequence(new Tween.TweenFiniteTime[]
		{
			new Tween.Union(new Tween.TweenFiniteTime[]
			{
				new Tween.ColorTo(color, 1.5f, Tween.ColorChannels.RGBA),
				new Tween.EaseExponentialOut(new Tween.PositionBy(0, shift, 1.5f, Space.Self))
			}),
			new Tween.DestroyObject(textLabel.gameObject)
		}));
    }
}
