// Stand-in for TouchScript's TransformGestureBase: what the transform gestures share, that is the kinds of
// transform allowed, the deltas of the last change, the start threshold and the Transform* events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures.Base
{
    public abstract class TransformGestureBase : Gesture
    {
        [Flags]
        public enum TransformType { Translation = 0x1, Rotation = 0x2, Scaling = 0x4 }

        protected bool isTransforming;
        protected Vector2 screenPixelTranslationBuffer;
        protected float screenTransformPixelThreshold;
        protected float screenTransformPixelThresholdSquared;

        public event EventHandler<EventArgs> TransformStarted;
        public event EventHandler<EventArgs> Transformed;
        public event EventHandler<EventArgs> TransformCompleted;

        public TransformType Type { get; set; } = TransformType.Translation | TransformType.Scaling | TransformType.Rotation;

        // Movement in cm a pointer must make before the gesture begins.
        public float ScreenTransformThreshold { get; set; } = 0.1f;

        public Vector3 DeltaPosition { get; protected set; }

        // Degrees, counter-clockwise on the screen, about RotationAxis.
        public float DeltaRotation { get; protected set; }

        public float DeltaScale { get; protected set; } = 1f;

        public Vector3 RotationAxis { get; protected set; } = Vector3.forward;

        protected override void touchesBegan(IList<TouchPoint> touches)
        {
            if (NumTouches != touches.Count)
                return;
            screenTransformPixelThreshold = ScreenTransformThreshold * Screen.dpi / 2.54f;
            screenTransformPixelThresholdSquared = screenTransformPixelThreshold * screenTransformPixelThreshold;
        }

        protected override void touchesEnded(IList<TouchPoint> touches)
        {
            if (NumTouches > 0)
                return;
            if (State == GestureState.Began || State == GestureState.Changed)
                setState(GestureState.Ended);
            else if (State == GestureState.Possible)
                setState(GestureState.Failed);
        }

        protected override void touchesCancelled(IList<TouchPoint> touches)
        {
            if (NumTouches > 0)
                return;
            if (State == GestureState.Began || State == GestureState.Changed)
                setState(GestureState.Cancelled);
            else if (State == GestureState.Possible)
                setState(GestureState.Failed);
        }

        protected override void reset()
        {
            isTransforming = false;
            screenPixelTranslationBuffer = Vector2.zero;
            DeltaPosition = Vector3.zero;
            DeltaRotation = 0f;
            DeltaScale = 1f;
        }

        protected override void onBegan()
        {
            Raise(TransformStarted, EventArgs.Empty);
            Raise(Transformed, EventArgs.Empty);
        }

        protected override void onChanged()
        {
            Raise(Transformed, EventArgs.Empty);
        }

        protected override void onRecognized()
        {
            Raise(TransformCompleted, EventArgs.Empty);
        }

        protected override void onCancelled()
        {
            Raise(TransformCompleted, EventArgs.Empty);
        }
    }
}
