// Stand-in for TouchScript's ReleaseGesture: recognised (Released) when its last pointer lifts.
using System;
using System.Collections.Generic;

namespace TouchScript.Gestures
{
    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;

        internal override bool Exclusive
        {
            get { return false; }
        }

        protected override void touchesEnded(IList<TouchPoint> touches)
        {
            if (NumTouches == 0 && State == GestureState.Possible)
                setState(GestureState.Recognized);
        }

        protected override void touchesCancelled(IList<TouchPoint> touches)
        {
            if (NumTouches == 0 && State == GestureState.Possible)
                setState(GestureState.Failed);
        }

        protected override void onRecognized()
        {
            Raise(Released, EventArgs.Empty);
        }
    }
}
