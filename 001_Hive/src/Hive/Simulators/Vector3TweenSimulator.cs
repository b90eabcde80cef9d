/*
 * Moves every Vector3 value behind a set of providers toward a target or by an offset over a fixed
 * duration. Each value's start and total offset are captured once, at construction. Each Simulate
 * call computes the function's progress along each axis at the given time and applies only the
 * difference from the previous call, so the written value equals start plus the current progress.
 */
using System.Collections.Generic;
using Hive.ValueProviders;
using UnityEngine;

namespace Hive.Simulators
{
    public class Vector3TweenSimulator : TweenSimulator<Vector3>
    {
        protected readonly Vector3[] _currentValues;
        protected readonly Vector3[] _simulateEndValues;
        protected readonly Vector3[] _simulatePreviosValues;

        public Vector3TweenSimulator(object obj, string valueKind, Vector3 endValue, float duration,
                                     ISimulateFunction function, TweenEndValueType tweenEndValueType)
            : this(ValueProviderFactory.Instance.GetProviders<Vector3>(valueKind, obj), endValue, duration, function, tweenEndValueType)
        {
        }

        public Vector3TweenSimulator(IList<IValueProvider<Vector3>> providersList, Vector3 endValue, float duration,
                                     ISimulateFunction function, TweenEndValueType endValueType) : base(providersList, function, duration)
        {
            // _providers wraps the same list that the base constructor already cleared of nulls,
            // so indexes here line up with Simulate.
            _currentValues = new Vector3[_providers.Count];
            for (var i = 0; i < _providers.Count; ++i) {
                _currentValues[i] = _providers[i].Value;
            }

            _simulateEndValues = new Vector3[_providers.Count];
            switch (endValueType) {
                case TweenEndValueType.To:
                default:
                    for (var i = 0; i < _providers.Count; ++i) {
                        _simulateEndValues[i] = endValue - _providers[i].Value;
                    }

                    break;
                case TweenEndValueType.Shift:
                    for (var i = 0; i < _providers.Count; ++i) {
                        // Shift mode gives every provider the same offset regardless of its start;
                        // for example, endValue (0,1,0) raises each value by one unit.
                        _simulateEndValues[i] = endValue;
                    }

                    break;
            }

            _simulatePreviosValues = new Vector3[_providers.Count];
            for (var i = 0; i < _simulatePreviosValues.Length; ++i) {
                // Progress starts at zero, so the first step's delta is the whole function value
                // at that time.
                _simulatePreviosValues[i] = Vector3.zero;
            }
        }

        public override void Simulate(float time)
        {
            for (var i = 0; i < _providers.Count; ++i) {
                // For instance, with a linear function, z offset 4 and duration 2, time 0.5 yields
                // z 1, and a later time 2 yields z 4, applying a further 3.
                var value = new Vector3(_function.Invoke(time, 0, _simulateEndValues[i].x, _duration),
                                        _function.Invoke(time, 0, _simulateEndValues[i].y, _duration),
                                        _function.Invoke(time, 0, _simulateEndValues[i].z, _duration));
                var delta = value - _simulatePreviosValues[i];
                _simulatePreviosValues[i] = value;
                _currentValues[i] += delta;
                // The provider receives the tracked value, not its own value plus delta.
                _providers[i].Value = _currentValues[i];
            }
        }
    }
}
