/*
 * Animates a background and a rays root. Start grows both from zero scale with a back-ease and
 * starts the rays, delayed by 0.15 seconds, spinning endlessly. Hide stops those tweens and
 * shrinks both the same way.
 */
using Tween;

using UnityEngine;

namespace PixelArt
{
    public class ModelAnimator : MonoBehaviour
    {
        public Transform Back;
        public Transform RaysRoot;
        public float Speed = 60;

        void Start()
        {
            // Vector3.forward is (0, 0, 1), so X and Y start at 0 and Z stays 1.
            Back.localScale = Vector3.forward;
            Back.RunTween(new EaseBackOut(new ScaleTo(1f, 0.3f, Axes.XYZ)));
            RaysRoot.localScale = Vector3.forward;
            // Rotates Speed * 360 degrees every 60 seconds, so Speed is turns per minute. The
            // default of 60 gives one full turn per second.
            RaysRoot.RunTween(new Union(
                new Sequence(new Delay(0.15f), new EaseBackOut(new ScaleTo(1, 0.2f, Axes.XYZ))),
                new Repeat(new RotationBy(0, 0, Speed * 360, 60f, Space.Self))));
        }

        public void Hide()
        {
            Back.StopAllTweens();
            Back.RunTween(new EaseBackIn(new ScaleTo(0, 0.3f, Axes.XYZ)));
            RaysRoot.StopAllTweens();
            // Here the rotation runs once instead of repeating, and only the shrinking is needed
            // to hide the rays.
            RaysRoot.RunTween(new Union(
                new Sequence(new Delay(0.15f), new EaseBackIn(new ScaleTo(0, 0.2f, Axes.XYZ))),
                new RotationBy(0, 0, Speed * 360, 60f, Space.Self)));
        }
    }
}
