/*
 * Convenience constructors for a Vector2 tween scenario item. Each overload turns its timing
 * argument (an AnimationCurve, an EaseFunction or an EaseType) into an ISimulateFunction and
 * passes it down the chain. The last constructor hands every value to the Vector2TweenScenarioItem
 * base unchanged.
 */
using Hive.Simulators;
using UnityEngine;

namespace Hive.Async.Scenarios.Impl
{
	public class SizeTweenScenarioItem : Vector2TweenScenarioItem
	{
		/// <summary>
		/// Zero-duration form: duration is 0 and the function is the one stored under
		/// EaseType.EndValue in EaseFunctionPerformer.Ease.
		/// </summary>
		public SizeTweenScenarioItem(object obj, Vector2 endValue, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, 0f, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType) { }
		public SizeTweenScenarioItem(object obj, Vector2 endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new CurveSimulateFunction(curve), endValueType) { }
		public SizeTweenScenarioItem(object obj, Vector2 endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new EaseSimulateFunction(ease), endValueType) { }
		public SizeTweenScenarioItem(object obj, Vector2 endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType) { }
		/// <summary>
		/// Fills in the default value kind "Vector2_LocalSize"; call the next overload to tween a
		/// different kind.
		/// </summary>
		public SizeTweenScenarioItem(object obj, Vector2 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, "Vector2_LocalSize", endValue, duration, function, endValueType) { }
		public SizeTweenScenarioItem(object obj, string valueKind, Vector2 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
				: base(obj, valueKind, endValue, duration, function, endValueType) { }
	}
}
