/*
 * Convenience constructors for a float tween scenario item. Each overload wraps its timing
 * argument (an AnimationCurve, an EaseFunction or an EaseType) in an ISimulateFunction and passes
 * it down the chain. The last constructor hands every value to the FloatTweenScenarioItem base
 * unchanged.
 */
using Hive.Simulators;
using UnityEngine;

namespace Hive.Async.Scenarios.Impl
{
	public class SpriteFillTweenScenarioItem : FloatTweenScenarioItem
	{
		/// <summary>
		/// Zero-duration form: duration is 0 and the function is the one stored under
		/// EaseType.EndValue in EaseFunctionPerformer.Ease.
		/// </summary>
		public SpriteFillTweenScenarioItem(object obj, float endValue, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, 0f, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType) { }
		public SpriteFillTweenScenarioItem(object obj, float endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new CurveSimulateFunction(curve), endValueType) { }
		public SpriteFillTweenScenarioItem(object obj, float endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new EaseSimulateFunction(ease), endValueType) { }
		public SpriteFillTweenScenarioItem(object obj, float endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType) { }
		/// <summary>
		/// Fills in the default value kind "Float_FillAmount"; call the next overload to tween a
		/// different kind.
		/// </summary>
		public SpriteFillTweenScenarioItem(object obj, float endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
				: this(obj, "Float_FillAmount", endValue, duration, function, endValueType) { }
		public SpriteFillTweenScenarioItem(object obj, string valueKind, float endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
				: base(obj, valueKind, endValue, duration, function, endValueType) { }
	}
}
