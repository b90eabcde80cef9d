/*
 * Moves every Vector2 value behind a set of providers toward a target or by an offset over a fixed
 * duration. The constructor records each starting value and the total offset to cover. Each
 * Simulate call then asks the shared simulate function how far along that offset each axis should
 * be, and adds only the change since the previous call.
 */
using System.Collections.Generic;
using Hive.ValueProviders;
using UnityEngine;

namespace Hive.Simulators
{
    public class Vector2TweenSimulator : TweenSimulator<Vector2>
    {
        protected readonly Vector2[] _currentValues;
        protected readonly Vector2[] _simulateEndValues;
        protected readonly Vector2[] _simulatePreviosValues;

        public Vector2TweenSimulator(object obj, string valueKind, Vector2 endValue, float duration,
                                     ISimulateFunction function, TweenEndValueType tweenEndValueType)
            : this(ValueProviderFactory.Instance.GetProviders<Vector2>(valueKind, obj), endValue, duration, function, tweenEndValueType)
        {
        }

        public Vector2TweenSimulator(IList<IValueProvider<Vector2>> providers, Vector2 endValue, float duration,
                                     ISimulateFunction function, TweenEndValueType endValueType) : base(providers, function, duration)
        {
            // The base constructor runs first and has already removed null entries from providers,
            // so these counts match _providers.
            _currentValues = new Vector2[providers.Count];
            for (var i = 0; i < providers.Count; ++i) {
                _currentValues[i] = providers[i].Value;
            }

            _simulateEndValues = new Vector2[providers.Count];
            switch (endValueType) {
                case TweenEndValueType.To:
                default:
                    for (var i = 0; i < providers.Count; ++i) {
                        // Value mode stores the distance from this provider's own start to the
                        // target; for example, start (2,3) and target (5,3) give (3,0). Unknown
                        // modes also end up here.
                        _simulateEndValues[i] = endValue - providers[i].Value;
                    }

                    break;
                case TweenEndValueType.Shift:
                    for (var i = 0; i < providers.Count; ++i) {
                        _simulateEndValues[i] = endValue;
                    }

                    break;
            }

            _simulatePreviosValues = new Vector2[providers.Count];
            for (var i = 0; i < _simulatePreviosValues.Length; ++i) {
                _simulatePreviosValues[i] = Vector2.zero;
            }
        }

        public override void Simulate(float time)
        {
            for (var i = 0;i < _providers.Count; ++i) {
                // With a linear function, offset x of 3 and duration 2, time 1 yields 1.5 (delta
                // 1.5) and time 2 yields 3 (delta 1.5), so x finishes at start plus 3.
                var value = new Vector2(_function.Invoke(time, 0, _simulateEndValues[i].x, _duration), _function.Invoke(time, 0, _simulateEndValues[i].y, _duration));
                var delta = value - _simulatePreviosValues[i];
                _simulatePreviosValues[i] = value;
                // The deltas add up to the latest function value, so the tracked value is always
                // start plus that value.
                _currentValues[i] += delta;
                _providers[i].Value = _currentValues[i];
            }
        }
    }
}
