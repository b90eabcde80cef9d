/*
 * Builds a table from ease type to ease function. A few entries are listed directly, and the
 * static constructor derives In, Out, InOut and OutIn variants from one In curve per family. Each
 * of those entries passes through Normalized, which first turns time into a clamped fraction of
 * duration and then scales the curve's output into the start-to-end range.
 */
using System;
using System.Collections.Generic;

namespace Hive.Simulators
{
    /// <summary>
    /// The ease functions by EaseType. Each maps elapsed time to a value between startValue and
    /// endValue over duration; EndValue jumps straight to the end value.
    /// </summary>
    public static class EaseFunctionPerformer
    {
        private const float BackOvershoot = 1.70158f;

        public static readonly Dictionary<EaseType, EaseFunction> Ease = new Dictionary<EaseType, EaseFunction>
        {
            { EaseType.Undefined, Normalized(x => x) },
            { EaseType.Linear, Normalized(x => x) },
            { EaseType.EndValue, (t, start, end, d) => end },
        };

        static EaseFunctionPerformer()
        {
            AddFamily("Quad", x => x * x);
            AddFamily("Cubic", x => x * x * x);
            AddFamily("Quart", x => x * x * x * x);
            AddFamily("Quint", x => x * x * x * x * x);
            AddFamily("Expo", x => x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1)));
            AddFamily("Circ", x => 1f - (float)Math.Sqrt(1 - x * x));
            AddFamily("Sine", x => 1f - (float)Math.Cos(x * Math.PI / 2));
            AddFamily("Elastic", x => x <= 0f || x >= 1f ? x : -(float)(Math.Pow(2, 10 * (x - 1)) * Math.Sin((x - 1.075f) * 2 * Math.PI / 0.3f)));
            AddFamily("Back", x => x * x * ((BackOvershoot + 1) * x - BackOvershoot));
            AddFamily("Bounce", x => 1f - BounceOut(1f - x));
        }

        private static float BounceOut(float x)
        {
            if (x < 1 / 2.75f)
                return 7.5625f * x * x;
            if (x < 2 / 2.75f)
                return 7.5625f * (x -= 1.5f / 2.75f) * x + 0.75f;
            if (x < 2.5f / 2.75f)
                return 7.5625f * (x -= 2.25f / 2.75f) * x + 0.9375f;
            return 7.5625f * (x -= 2.625f / 2.75f) * x + 0.984375f;
        }

        /// <summary>
        /// Adds In, Out, InOut and OutIn of one curve, given its In form on [0, 1].
        /// </summary>
        private static void AddFamily(string name, Func<float, float> easeIn)
        {
            // Out mirrors In through the point (0.5, 0.5): for Quad, easeOut(0.25) = 1 - 0.75² =
            // 0.4375.
            Func<float, float> easeOut = x => 1f - easeIn(1f - x);
            Ease[Parse(name + "In")] = Normalized(easeIn);
            Ease[Parse(name + "Out")] = Normalized(easeOut);
            // InOut runs In at double speed and half height over the first half, then the mirrored
            // curve; for Quad, x = 0.25 gives easeIn(0.5) / 2 = 0.125.
            Ease[Parse(name + "InOut")] = Normalized(x => x < 0.5f ? easeIn(2 * x) / 2 : 1f - easeIn(2 - 2 * x) / 2);
            Ease[Parse(name + "OutIn")] = Normalized(x => x < 0.5f ? easeOut(2 * x) / 2 : 0.5f + easeIn(2 * x - 1) / 2);
        }

        private static EaseType Parse(string name)
        {
            // Enum.Parse throws when no EaseType member has the composed name, so every family
            // name plus suffix must exist in the enum.
            return (EaseType)Enum.Parse(typeof(EaseType), name);
        }

        private static EaseFunction Normalized(Func<float, float> ease)
        {
            // A zero or negative duration yields end at once; otherwise t / d is clamped to [0,
            // 1], so t = 3 and d = 2 still give end.
            return (t, start, end, d) => d <= 0f ? end : start + (end - start) * ease(Math.Min(Math.Max(t / d, 0f), 1f));
        }
    }
}
