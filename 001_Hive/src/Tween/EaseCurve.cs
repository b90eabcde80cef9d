using UnityEngine;

namespace Tween
{
    // Feeds the inner tween the value of an animation curve at the linear progress. The curve may
    // end anywhere (a blink curve goes up and back down). Without a curve the progress stays linear.
    public class EaseCurve : TweenEase
    {
        private AnimationCurve _curve;

        public EaseCurve(AnimationCurve curve, TweenInterval tween) : base(tween)
        {
            _curve = curve;
        }

        // Named curves are assets of the scenes and prefabs, which are not part of the sources:
        // a name that no curve answers eases linearly.
        public EaseCurve(string curveName, TweenInterval tween) : base(tween)
        {
            Debug.LogWarningFormat("Ease curve '{0}' not found, easing linearly", curveName);
        }

        protected override float Ease(float f)
        {
            return _curve != null ? _curve.Evaluate(f) : f;
        }
    }
}
