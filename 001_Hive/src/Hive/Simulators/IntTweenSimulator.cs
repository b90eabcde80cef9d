/*
 * Tweens integer values on value providers. The running value and curve progress are kept as
 * floats so fractional steps add up, and only the value written back is rounded. The constructor
 * fixes the change per provider, as end minus start or as endValue itself for Shift. Each Simulate
 * call adds how far the curve has moved since the previous call.
 */
using Hive.ValueProviders;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Simulators
{
	public class IntTweenSimulator : TweenSimulator<int>
	{
		/// <summary>
		/// These are float accumulators because rounding each small step would lose it. For
		/// example, ten steps of 0.3 would each round to 0.
		/// </summary>
		protected readonly float[] _currentValues;
		protected readonly float[] _simulateEndValues;
		protected readonly float[] _simulatePreviosValues;

		public IntTweenSimulator(object obj, string valueKind, int endValue, float duration, ISimulateFunction function, TweenEndValueType tweenEndValueType)
			: this(ValueProviderFactory.Instance.GetProviders<int>(valueKind, obj), endValue, duration, function, tweenEndValueType)
		{ }

		public IntTweenSimulator(System.Collections.Generic.IList<IValueProvider<int>> providers, int endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType) :
		base(providers, function, duration)
		{
			_currentValues = new float[providers.Count];
			for (int i = 0; i < providers.Count; ++i)
				_currentValues[i] = providers[i].Value;

			_simulateEndValues = new float[providers.Count];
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

			_simulatePreviosValues = new float[providers.Count];
			for (int i = 0; i < _simulatePreviosValues.Length; ++i)
				_simulatePreviosValues[i] = 0;
		}

		public override void Simulate(float time)
		{
			for (int i = 0; i < _providers.Count; ++i)
			{
				var value = _function.Invoke(time, 0, _simulateEndValues[i], _duration);
				var shiftValue = value - _simulatePreviosValues[i];
				_simulatePreviosValues[i] = value;
				_currentValues[i] += shiftValue;
				// Example: start 0 with To 5. If the curve returns 2.6, the running value is 2.6
				// and the provider gets 3.
				_providers[i].Value = Mathf.RoundToInt(_currentValues[i]);
			}
		}
	}
}
