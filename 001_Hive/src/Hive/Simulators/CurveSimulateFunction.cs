/*
 * Maps elapsed time to a value using a designer-drawn AnimationCurve over normalized time 0 to 1.
 */
using System;
using UnityEngine;

namespace Hive.Simulators
{
    public class CurveSimulateFunction : ISimulateFunction
    {
        private readonly AnimationCurve _curve;

        private const float TOLERANCE = 0.00001f;

        public CurveSimulateFunction(AnimationCurve curve)
        {
            _curve = curve;
            // Only logs warnings, so an unnormalized curve is still used as is.
            if (Math.Abs(curve.Evaluate(0)) > TOLERANCE)
                Debug.LogWarning("_curve is not normalized : _curve(0) != 0");
            if (Math.Abs(curve.Evaluate(1) - 1) > TOLERANCE)
                Debug.LogWarning("_curve is not normalized : _curve(1) != 1");
        }

        public float Invoke(float time, float startValue, float endValue, float duration)
        {
            // A zero duration jumps straight to endValue. Otherwise, time 0.5 of 2 evaluates the
            // curve at 0.25 and scales that into the start-to-end range.
            return duration == 0
                   ? endValue
                   : _curve.Evaluate(time / duration) * (endValue - startValue) + startValue;
        }
    }
}
