/*
 * Turns pending deltas into content movement once per frame. Start builds MotorData from the
 * screen and content rects. Each Update applies any SetMove delta, stores Time.deltaTime, and lets
 * the Motor edit the deltas. It then applies the deltas through the abstract content accessors and
 * resets the data from the new content rect. Deltas written between frames by subclass gesture
 * handlers are consumed on the next Update.
 */
using LayoutControl.Motor;
using UnityEngine;

namespace LayoutControl {
    public abstract class MotorControl : MonoBehaviour {

        private MotorData _motorData;
        protected MotorData MotorData {
            get {
                return _motorData;
            }
            set {
                _motorData = value;
            }
        }

        protected abstract IMotor Motor { get; }

        protected abstract Rect ContentRect { get; }
        protected abstract Vector2 ContentPivot { get; }
        protected abstract Rect ScreenRect { get; }

        protected abstract Vector2 ContentScale { get; set; }
        protected abstract Vector2 ContentPosition { get; set; }
        protected abstract void RotateContent(Vector2 eulerAngels);

        public Axis EnabledAxis = Axis.XY;

        /// <summary>
        /// Only the last call before Update counts, because each call overwrites the pending delta;
        /// a zero delta is ignored.
        /// </summary>
        public void SetMove (Vector2 delta) {
            _deltaMove = delta;
        }
        private Vector2 _deltaMove = Vector2.zero;
        private void ApplyMoveDelta() {
            if (_deltaMove != Vector2.zero) {
                // Adds to any pending gesture delta and switches the state to Process, which the
                // inertia and soft motors treat as an active drag. It does not switch back to
                // Idle.
                _motorData.DeltaPosition += _deltaMove;
                _motorData.GestureState = GestureStateType.Process;
                _deltaMove = Vector2.zero;
            }
        }
        

        protected virtual void Start () {
            _motorData = new MotorData(Vector2.zero, Vector2.one, Vector2.zero, ScreenRect, ContentRect, ContentPivot, 0);
        }
	
        protected virtual void Update () {

            if (_motorData == null) {
                return;
            }

            ApplyMoveDelta();

            _motorData.DeltaTime = Time.deltaTime;            
            
            if (Motor != null) {
                Motor.Update(_motorData);
            }

            ApplyMotorStep(_motorData);
            // Reset must follow the applied step so that the next frame's ranges describe the
            // moved content.
            _motorData.Reset(ContentRect);
        }

        /// <summary>
        /// A disabled axis gets neutral values: 0 for position and rotation, 1 for scale.
        /// </summary>
        protected virtual void ApplyMotorStep(MotorData motorData) {

            bool isEnabledX = (EnabledAxis & Axis.X) != Axis.None;
            bool isEnabledY = (EnabledAxis & Axis.Y) != Axis.None;

            var deltaPosition = motorData.DeltaPosition;
            if (!isEnabledX) deltaPosition.x = 0;
            if (!isEnabledY) deltaPosition.y = 0;
            if (deltaPosition != Vector2.zero) {
                ContentPosition += deltaPosition;
            }

            var deltaScale = motorData.DeltaScale;
            if (!isEnabledX) deltaScale.x = 1;
            if (!isEnabledY) deltaScale.y = 1;
            if (deltaScale != Vector2.one) {
                var scale = ContentScale;
                scale.Scale(deltaScale);
                ContentScale = scale;
            }

            var deltaRotation = motorData.DeltaRotation;
            if (!isEnabledX) deltaRotation.x = 0;
            if (!isEnabledY) deltaRotation.y = 0;
            if (deltaRotation != Vector2.zero) {
                RotateContent(deltaRotation);
            }
        }
    }
}
