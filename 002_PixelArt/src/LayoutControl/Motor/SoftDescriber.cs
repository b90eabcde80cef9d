/*
 * Eases content that is larger than the screen back so that it covers the screen once the gesture
 * is Idle. SoftDescriber wraps one AxisSoftDescriber per axis, shares Time between them, and packs
 * both BorderOffset pairs into a Vector4 (x,y for X; z,w for Y).
 */
using UnityEngine;

namespace LayoutControl.Motor {
    public class SoftDescriber : IMotor {

        public bool Active {
            get {
                return _X.Active || _Y.Active;
            }
            set {
            }
        }

        public Axis Axis {
            get {
                return Axis.XY;
            }
            set {
            }
        }

        public float Time {
            get {
                return _X.Time;
            }
            set {
                _X.Time = value;
                _Y.Time = value;
            }
        }

        public Vector4 BorderOffset {
            get {
                return new Vector4(_X.BorderOffset.x, _X.BorderOffset.y, _Y.BorderOffset.x, _Y.BorderOffset.y);
            }
            set {
                _X.BorderOffset = new Vector2(value.x, value.y);
                _Y.BorderOffset = new Vector2(value.z, value.w);
            }
        }        

        private AxisSoftDescriber _X = new AxisSoftDescriber(Axis.X);
        private AxisSoftDescriber _Y = new AxisSoftDescriber(Axis.Y);

        public bool Update(MotorData data) {
            bool res = false;
            res |= _X.Update(data);
            res |= _Y.Update(data);
            return res;
        }

        public void Stop() {
            _X.Stop();
            _Y.Stop();
        }
    }

    public class AxisSoftDescriber : Motor {

        public float Time = 0.7f;

        public Vector2 BorderOffset = Vector2.zero;

        public AxisSoftDescriber(Axis axis) {
            Axis = axis;
        }

        private float _offset = 0;
        private float _processOffset = 0;

        protected override bool UpdateAxis(MotorAxisData axis) {

            var nextRange = axis.Content.NextRange;
            var screen = axis.Screen;
            // Widening the screen by BorderOffset means the content must overhang each edge by
            // that amount. Example: screen (0,100) with BorderOffset (10,10) becomes (-10,110),
            // and content at (5,205) gets an offset of 15.
            screen = new Vector2(screen.x - BorderOffset.x, screen.y + BorderOffset.y);

            if (nextRange.y - nextRange.x < screen.y - screen.x) {
                return false;
            }

            var offset2 = Mathf.Clamp(nextRange.x - screen.x, 0, float.MaxValue);
            var offset1 = Mathf.Clamp(nextRange.y - screen.y, float.MinValue, 0);
            var offset = offset1 + offset2;

            if (offset == 0) {
                return false;
            }

            // Both fields take the freshly computed offset on every call that reaches here. In
            // Process nothing is changed, so the content can be dragged past the edges.
            var dOffset = offset - _offset;
            _offset += dOffset;
            _processOffset = _offset;

            switch (axis.GestureState) {
                case GestureStateType.Process:
                    break;
                case GestureStateType.Idle:

                    if (_processOffset != 0) {

                        var deltaTime = axis.Content.DeltaTime;
                        // In Idle, each frame closes the fraction deltaTime / Time of the current
                        // gap, and Lerp caps the step at the whole gap. Example: offset 15, Time
                        // 0.7, dt 0.07: the step is 1.5, then 1.35 of the remaining 13.5 on the
                        // next frame.
                        var stepPosition = Mathf.Lerp(0, _offset, deltaTime / Time);

                        var oldSign = Mathf.Sign(_processOffset);

                        _processOffset -= stepPosition;

                        if (oldSign != Mathf.Sign(_processOffset)) {
                            stepPosition = _processOffset;
                            _processOffset = 0;
                        }

                        axis.Content.DeltaPosition -= stepPosition;
                        return true;
                    } else {
                        _processOffset = _offset = 0;
                        return false;
                    }
            }

            return false;
        }
    }

}
