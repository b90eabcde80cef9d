/*
 * Tweens rotations on value providers by applying Euler-angle increments. The change per provider
 * is a Vector3 of degrees. For To, it is the shortest signed turn on each axis from the provider's
 * current Euler angles to endValue; for Shift, it is endValue itself. Each Simulate call gets the
 * curve's progress per axis and takes the difference from the previous call. It then
 * post-multiplies the stored rotation by that increment as a quaternion. The static helpers do the
 * angle wrapping used for To.
 */
using Hive.ValueProviders;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Simulators
{
    public class QuaternionTweenSimulator : TweenSimulator<Quaternion>
    {
        protected readonly Quaternion[] _currentValues;
        /// <summary>
        /// Holds the per-axis change in degrees, not a target rotation.
        /// </summary>
        protected readonly Vector3[] _simulateEndValues;
        protected readonly Vector3[] _simulatePreviosValues;

        public QuaternionTweenSimulator(object obj, string valueKind, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType)
            : this(ValueProviderFactory.Instance.GetProviders<Quaternion>(valueKind, obj), endValue, duration, function, endValueType)
        { }

        public QuaternionTweenSimulator(System.Collections.Generic.IList<IValueProvider<Quaternion>> providers, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType) :
        base(providers, function, duration)
        {
            _currentValues = new Quaternion[providers.Count];
            for (int i = 0; i < providers.Count; ++i)
                _currentValues[i] = providers[i].Value;

            _simulateEndValues = new Vector3[providers.Count];
            switch (endValueType)
            {
                case TweenEndValueType.To:
                    for (int i = 0; i < providers.Count; ++i)
                        _simulateEndValues[i] = CalculateShortestShiftAngle(_currentValues[i].eulerAngles, endValue);
                    break;
                case TweenEndValueType.Shift:
                    for (int i = 0; i < providers.Count; ++i)
                        _simulateEndValues[i] = endValue;
                    break;
                default:
                    for (int i = 0; i < providers.Count; ++i)
                        _simulateEndValues[i] = CalculateShortestShiftAngle(_currentValues[i].eulerAngles, endValue);
                    break;
            }

            _simulatePreviosValues = new Vector3[providers.Count];
            for (int i = 0; i < _simulatePreviosValues.Length; ++i)
                _simulatePreviosValues[i] = new Vector3(0, 0, 0);
        }

        public override void Simulate(float time)
        {
            for (int i = 0; i < _providers.Count; ++i)
            {
                var value = new Vector3(_function.Invoke(time, 0, _simulateEndValues[i].x, _duration),
                    _function.Invoke(time, 0, _simulateEndValues[i].y, _duration),
                    _function.Invoke(time, 0, _simulateEndValues[i].z, _duration));

                var shiftValue = value - _simulatePreviosValues[i];
                _simulatePreviosValues[i] = value;
                // Post-multiplying applies the increment in the rotation's own local axes before
                // the result is written to the provider.
                _currentValues[i] *= Quaternion.Euler(shiftValue);
                _providers[i].Value = _currentValues[i];
            }
        }

        public static Vector3 CalculateShortestShiftAngle(Vector3 from, Vector3 to)
        {
            return new Vector3(
                CalculateShortestShift(from.x, to.x),
                CalculateShortestShift(from.y, to.y),
                CalculateShortestShift(from.z, to.z)
            );
        }

        /// <summary>
        /// Takes the normalized difference and its complement the other way round the circle, and
        /// returns whichever has the smaller magnitude. Example: from 350 to 10 gives dist -340 and
        /// antiDist 20, so the result is 20. A dist of 0 returns 0, and a dist of exactly 180 ties
        /// and returns -180.
        /// </summary>
        public static float CalculateShortestShift(float from, float to)
        {
            var dist = NormalizeAngle(to) - NormalizeAngle(from);
            var antiDist = (dist > 0f) ? (dist - 360f) : (dist + 360f);
            return (Mathf.Abs(dist) < Mathf.Abs(antiDist)) ? dist : antiDist;
        }

        /// <summary>
        /// Maps an angle into the range 0 to 360 by removing whole turns from its magnitude and,
        /// for negatives, taking the complement. Examples: 370 gives 10, 720 gives 0 and -30 gives
        /// 330. Exactly 360 stays 360, because only values above 360 are reduced.
        /// </summary>
        public static float NormalizeAngle(float angle)
        {
            var sign = Mathf.Sign(angle);
            var ret = Mathf.Abs(angle);
            if (ret > 360f)
            {
                int i = ((int)ret) / 360;
                ret -= (float)(i * 360);
            }
            if (sign < 0f)
            {
                ret = 360f - ret;
            }
            return ret;
        }
    }
}
