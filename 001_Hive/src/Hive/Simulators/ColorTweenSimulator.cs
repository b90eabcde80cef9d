/*
 * Tweens Color values on a set of value providers by adding per-call increments of an easing
 * curve. The constructor snapshots each provider's color and works out the total change per
 * provider. Each Simulate call asks the function for the curve's progress at time and takes the
 * difference from the previous call. It adds that difference to the stored color and writes the
 * result back.
 */
using Hive.ValueProviders;
using UnityEngine;

namespace Hive.Simulators
{
	public class ColorTweenSimulator : TweenSimulator<Color>
	{
		/// <summary>
		/// Running colors are kept here rather than reread from the providers. Changes made to a
		/// provider elsewhere during the tween are overwritten on the next Simulate.
		/// </summary>
		protected readonly Color[] _currentValues;
		protected readonly Color[] _simulateEndValues;
		protected readonly Color[] _simulatePreviosValues;

		public ColorTweenSimulator(object obj, string valueKind, Color endValue, float duration, ISimulateFunction function, TweenEndValueType tweenEndValueType)
			: this(ValueProviderFactory.Instance.GetProviders<Color>(valueKind, obj), endValue, duration, function, tweenEndValueType)
		{ }

		public ColorTweenSimulator(System.Collections.Generic.IList<IValueProvider<Color>> providers, Color endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType) :
		base(providers, function, duration)
		{
			_currentValues = new Color[providers.Count];
			for (int i = 0; i < providers.Count; ++i)
				_currentValues[i] = providers[i].Value;

			_simulateEndValues = new Color[providers.Count];
			switch (endValueType)
			{
				case TweenEndValueType.To:
					for (int i = 0; i < providers.Count; ++i)
						_simulateEndValues[i] = endValue - providers[i].Value;
					break;
				case TweenEndValueType.Shift:
					for (int i = 0; i < providers.Count; ++i)
						_simulateEndValues[i] = endValue;
					break;
				default:
					for (int i = 0; i < providers.Count; ++i)
						_simulateEndValues[i] = endValue - providers[i].Value;
					break;
			}

			_simulatePreviosValues = new Color[providers.Count];
			for (int i = 0; i < _simulatePreviosValues.Length; ++i)
				_simulatePreviosValues[i] = new Color(0, 0, 0, 0);
		}

		public override void Simulate(float time)
		{
			for (int i = 0; i < _providers.Count; ++i)
			{
				// Each of r, g, b and a runs through the same function, from 0 to its own change.
				var value = new Color(
					 _function.Invoke(time, 0, _simulateEndValues[i].r, _duration),
					 _function.Invoke(time, 0, _simulateEndValues[i].g, _duration),
					 _function.Invoke(time, 0, _simulateEndValues[i].b, _duration),
					 _function.Invoke(time, 0, _simulateEndValues[i].a, _duration));

				var shiftValue = value - _simulatePreviosValues[i];
				_simulatePreviosValues[i] = value;
				_currentValues[i] += shiftValue;
				_providers[i].Value = _currentValues[i];
			}
		}
	}
}
