// Stand-in for TouchScript's Gesture: the base of all gestures. It holds the pointers it receives, its
// state (Possible, Began, Changed, Ended/Recognized, Cancelled, Failed) and raises StateChanged on each
// change. Pointers are read from the engine's Input once a frame (see GestureInput).
using System;
using System.Collections.Generic;
using TouchScript.Utils;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class GestureStateChangeEventArgs : EventArgs
    {
        public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previousState)
        {
            State = state;
            PreviousState = previousState;
        }

        public Gesture.GestureState State { get; private set; }
        public Gesture.GestureState PreviousState { get; private set; }
    }

    public abstract class Gesture : MonoBehaviour
    {
        public enum GestureState { Possible, Began, Changed, Ended, Cancelled, Failed, Recognized = Ended }

        private List<TouchPoint> _activeTouches = new List<TouchPoint>();
        private GestureState _state = GestureState.Possible;
        private Vector2 _screenPosition = new Vector2(float.NaN, float.NaN);
        private Vector2 _previousScreenPosition = new Vector2(float.NaN, float.NaN);

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        public GestureState State
        {
            get { return _state; }
        }

        public IList<TouchPoint> ActiveTouches
        {
            get { return _activeTouches.AsReadOnly(); }
        }

        public int NumTouches
        {
            get { return _activeTouches.Count; }
        }

        // The centre of the pointers; the last one known once they are gone.
        public Vector2 ScreenPosition
        {
            get { return NumTouches > 0 ? ClusterUtils.Get2DCenterPosition(_activeTouches) : _screenPosition; }
        }

        public Vector2 PreviousScreenPosition
        {
            get { return NumTouches > 0 ? ClusterUtils.GetPrevious2DCenterPosition(_activeTouches) : _previousScreenPosition; }
        }

        public Vector2 NormalizedScreenPosition
        {
            get
            {
                var p = ScreenPosition;
                return new Vector2(p.x / Screen.width, p.y / Screen.height);
            }
        }

        // The camera whose view the pointers came through (null: none, screen space).
        internal Camera LayerCamera { get; private set; }

        // Press and release gestures neither stop other gestures nor get stopped by them.
        internal virtual bool Exclusive
        {
            get { return true; }
        }

        public void Cancel()
        {
            if (_state == GestureState.Began || _state == GestureState.Changed)
                setState(GestureState.Cancelled);
            else if (_state == GestureState.Possible)
                setState(GestureState.Failed);
        }

        // Fresh pointer list and state: a clone made by Instantiate must not share the original's.
        private void OnEnable()
        {
            _activeTouches = new List<TouchPoint>();
            _state = GestureState.Possible;
            GestureInput.Register(this);
        }

        private void OnDisable()
        {
            if (_state == GestureState.Began || _state == GestureState.Changed)
                setState(GestureState.Cancelled);
            foreach (var touch in _activeTouches)
                touch.Receivers.Remove(this);
            _activeTouches.Clear();
            _state = GestureState.Possible;
            reset();
            GestureInput.Unregister(this);
        }

        private void Update()
        {
            GestureInput.Process();
        }

        internal void AddTouches(List<TouchPoint> touches)
        {
            if (_activeTouches.Count == 0)
                LayerCamera = touches[0].Camera != null ? touches[0].Camera : GestureInput.CameraFor(gameObject.layer);
            _activeTouches.AddRange(touches);
            Remember();
            touchesBegan(touches);
        }

        internal void MoveTouches(List<TouchPoint> touches)
        {
            Remember();
            touchesMoved(touches);
        }

        internal void RemoveTouches(List<TouchPoint> touches, bool cancelled)
        {
            Remember();
            foreach (var touch in touches)
                _activeTouches.Remove(touch);
            if (cancelled)
                touchesCancelled(touches);
            else
                touchesEnded(touches);
        }

        // Back to Possible once a finished gesture has no pointers left.
        internal void ResetIfDone()
        {
            if (NumTouches > 0 || _state == GestureState.Possible || _state == GestureState.Began || _state == GestureState.Changed)
                return;
            setState(GestureState.Possible);
            reset();
        }

        private void Remember()
        {
            if (NumTouches == 0)
                return;
            _screenPosition = ScreenPosition;
            _previousScreenPosition = PreviousScreenPosition;
        }

        protected virtual void touchesBegan(IList<TouchPoint> touches)
        {
        }

        protected virtual void touchesMoved(IList<TouchPoint> touches)
        {
        }

        protected virtual void touchesEnded(IList<TouchPoint> touches)
        {
        }

        protected virtual void touchesCancelled(IList<TouchPoint> touches)
        {
            touchesEnded(touches);
        }

        protected virtual void reset()
        {
        }

        protected virtual void onBegan()
        {
        }

        protected virtual void onChanged()
        {
        }

        protected virtual void onRecognized()
        {
        }

        protected virtual void onCancelled()
        {
        }

        // Beginning or being recognised fails the other gestures that share a pointer; a gesture that
        // shares a pointer with one already under way fails instead.
        protected void setState(GestureState value)
        {
            if (value == _state && value != GestureState.Changed)
                return;
            var previous = _state;
            bool starting = previous == GestureState.Possible && (value == GestureState.Began || value == GestureState.Recognized);
            if (starting && Exclusive && GestureInput.IsBlocked(this))
                value = GestureState.Failed;
            _state = value;
            switch (value)
            {
                case GestureState.Began:
                    onBegan();
                    break;
                case GestureState.Changed:
                    onChanged();
                    break;
                case GestureState.Recognized:
                    onRecognized();
                    break;
                case GestureState.Cancelled:
                    onCancelled();
                    break;
            }
            Raise(StateChanged, new GestureStateChangeEventArgs(value, previous));
            if (starting && value != GestureState.Failed && Exclusive)
                GestureInput.FailOthers(this);
        }

        // Handlers' exceptions are logged, as TouchScript does, so that input goes on.
        protected void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler == null)
                return;
            try
            {
                handler(this, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
