// Stand-in for TouchScript's PressGesture: recognised (Pressed) when the first pointer lands on it.
using System;
using System.Collections.Generic;

namespace TouchScript.Gestures
{
    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;

        internal override bool Exclusive
        {
            get { return false; }
        }

        protected override void touchesBegan(IList<TouchPoint> touches)
        {
            if (NumTouches == touches.Count && State == GestureState.Possible)
                setState(GestureState.Recognized);
        }

        protected override void onRecognized()
        {
            Raise(Pressed, EventArgs.Empty);
        }
    }
}
