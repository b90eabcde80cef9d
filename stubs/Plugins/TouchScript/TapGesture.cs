// Stand-in for TouchScript's TapGesture: recognised (Tapped) when its pointers lift over it after
// NumberOfTapsRequired presses, within TimeLimit seconds and without moving more than DistanceLimit cm
// (both unlimited by default, as in TouchScript). It fails when another gesture on the same pointers
// (a drag) begins first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class TapGesture : Gesture
    {
        private int _taps;
        private float _startTime;
        private Vector2 _startPosition;

        public event EventHandler<EventArgs> Tapped;

        public int NumberOfTapsRequired { get; set; } = 1;
        public float TimeLimit { get; set; } = float.PositiveInfinity;
        public float DistanceLimit { get; set; } = float.PositiveInfinity;

        protected override void touchesBegan(IList<TouchPoint> touches)
        {
            if (NumTouches != touches.Count || State != GestureState.Possible)
                return;
            if (_taps == 0)
                _startTime = Time.unscaledTime;
            _startPosition = ScreenPosition;
        }

        protected override void touchesMoved(IList<TouchPoint> touches)
        {
            if (State == GestureState.Possible && (ScreenPosition - _startPosition).magnitude > DistanceLimit * Screen.dpi / 2.54f)
                setState(GestureState.Failed);
        }

        protected override void touchesEnded(IList<TouchPoint> touches)
        {
            if (NumTouches > 0 || State != GestureState.Possible)
                return;
            if (Time.unscaledTime - _startTime > TimeLimit || !GestureInput.Reaches(this, ScreenPosition))
                setState(GestureState.Failed);
            else if (++_taps >= NumberOfTapsRequired)
                setState(GestureState.Recognized);
        }

        protected override void touchesCancelled(IList<TouchPoint> touches)
        {
            if (NumTouches == 0 && State == GestureState.Possible)
                setState(GestureState.Failed);
        }

        protected override void reset()
        {
            _taps = 0;
        }

        protected override void onRecognized()
        {
            Raise(Tapped, EventArgs.Empty);
        }
    }
}
