/*
 * Base for coloring-view scrolls. It adapts a RectTransform Content to MotorControl, passes
 * TouchScript transform-gesture states into the motor's gesture state, and acts as a tween target
 * whose only supported property is Scale. Scale changes from a tween, from ForceSetScale or from
 * the motor writing ContentScale all end up in _tweenScale, and most raise ScaleChanged with the x
 * component. Subclasses provide RootMotor, and Init clears the cached _rootMotor before calling
 * base.Start again.
 */
using LayoutControl;
using Motor = LayoutControl.Motor;
using System;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public abstract class BaseColoringScroll : MotorControl, Tween.ITarget
    {

        public TouchScript.Gestures.TransformGesture TrmGesture;
        public RectTransform Content;

        public delegate void OnScaleChanged(float value);
        public event OnScaleChanged ScaleChanged;

        /// <summary>
        /// The last scale reported to listeners. Tweens on Scale change only this value and fire
        /// the event; Content itself is not scaled by them here.
        /// </summary>
        Vector3 _tweenScale = Vector3.one;

        public void ForceSetScale(float value)
        {
            // Raises ScaleChanged even when the value is unchanged, unlike the Scale setter.
            _tweenScale = UnityEngine.Vector3.one * value;
            ScaleChanged?.Invoke(value);
        }

        #region --- Tween.ITarget
        public Vector3 Scale
        {
            get { return _tweenScale; }
            set
            {
                // Equal values are skipped, so a tween holding a steady value fires no events.
                // Only x is passed on.
                if (_tweenScale == value)
                    return;
                _tweenScale = value;
                ScaleChanged?.Invoke(value.x);
            }
        }

        public Vector3 Position
        {
            // Every ITarget member except Scale throws NotSupportedException, so tweens on
            // position, rotation, color or visibility fail on this target.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Vector3 LocalPosition
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Vector3 Rotation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Vector3 LocalRotation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Color Color
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public bool Visible
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public void RunTween(Tween.BaseTween tween, Tween.TimeMode timeMode = Tween.TimeMode.GameTime)
        {
            // Tweens register with the shared TweenManager under this object, which lets
            // StopAllTweens remove them all through RemoveTarget.
            Tween.TweenManager.Instance.AddTween(this, tween, timeMode);
        }

        public void StopTween(Tween.BaseTween tween)
        {
            Tween.TweenManager.Instance.RemoveTween(this, tween);
        }

        public void StopTween(int tag)
        {
            Tween.TweenManager.Instance.RemoveTween(this, tag);
        }

        public void StopAllTweens()
        {
            Tween.TweenManager.Instance.RemoveTarget(this);
        }
        #endregion

        #region --- MotorControl

        protected override Motor.IMotor Motor
        {
            get
            {
                return RootMotor;
            }
        }

        RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                    _rectTransform = GetComponent<RectTransform>();
                return _rectTransform;
            }
        }

        protected override Rect ContentRect { get { return LocalToWorld(Content); } }
        protected override Vector2 ContentPivot { get { return Content.pivot; } }

        protected override Rect ScreenRect { get { return LocalToWorld(RectTransform); } }

        public float ContentScaleValue
        {
            get { return ContentScale.x; }
        }
        protected override Vector2 ContentScale
        {
            get { return Content.localScale; }
            set
            {
                // An infinite x is dropped. x drives both axes so the scale stays uniform, while z
                // comes from the scroll's own RectTransform.
                if (float.IsInfinity(value.x))
                    return;
                Content.localScale = new Vector3(value.x, value.x, RectTransform.localScale.z);
                CallScaleChanged(value);
            }
        }

        protected void CallScaleChanged(Vector2 value)
        {
            // The Vector2 to Vector3 conversion leaves z at 0 in _tweenScale.
            _tweenScale = value;
            if (ScaleChanged != null)
                ScaleChanged(value.x);
        }

        protected override Vector2 ContentPosition
        {
            get { return Content.localPosition; }
            set
            {
                // A NaN in either axis rejects the whole position. z is taken from this scroll's
                // RectTransform rather than from Content.
                if (float.IsNaN(value.x) || float.IsNaN(value.y))
                    return;
                Content.localPosition = new Vector3(value.x, value.y, RectTransform.localPosition.z);
            }
        }

        protected override void RotateContent(Vector2 eulerAngels)
        {
            Content.Rotate(eulerAngels, Space.Self);
        }

        Rect LocalToWorld(RectTransform rectTransform)
        {
            Rect rect = rectTransform.rect;
            // Only the min and max corners are transformed, and z is dropped. For example, a rect
            // from (-50,-50) to (50,50) under uniform world scale 2 and position (10,0) becomes
            // (-90,-100) to (110,100).
            Vector2 min = rectTransform.localToWorldMatrix.MultiplyPoint(rect.min);
            Vector2 max = rectTransform.localToWorldMatrix.MultiplyPoint(rect.max);
            rect.min = min;
            rect.max = max;
            return rect;
        }
        #endregion

        protected Motor.MotorNode _rootMotor;

        /// <summary>
        /// Implementations may cache their node in _rootMotor, and Init clears that field.
        /// </summary>
        protected abstract Motor.MotorNode RootMotor { get; }

        private RectTransform _rectTransform;

        public virtual void Init()
        {
            _rootMotor = null;
            base.Start();
        }

        public Vector2 ScaleRange = new Vector2(1, 5);

        private bool _began = false;
        public bool Began { get { return _began; } }

        public void OnChange(TouchScript.Gestures.GestureStateChangeEventArgs e)
        {
            // The state is read from TrmGesture, not from the event arguments.
            switch (TrmGesture.State)
            {
                case TouchScript.Gestures.Gesture.GestureState.Began:
                    // The flag is set before TransformStarted and cleared only after
                    // TransformCompleted, so overrides see Began as true in both.
                    _began = true;
                    TransformStarted();

                    break;
                case TouchScript.Gestures.Gesture.GestureState.Changed:
                    OnTransformed();
                    break;
                case TouchScript.Gestures.Gesture.GestureState.Ended:
                    TransformCompleted();
                    _began = false;
                    break;
                case TouchScript.Gestures.Gesture.GestureState.Cancelled:
                    TransformCompleted();
                    _began = false;
                    break;
                case TouchScript.Gestures.Gesture.GestureState.Failed:
                    TransformCompleted();
                    _began = false;
                    break;
                default:
                    break;
            }
        }

        protected virtual void TransformStarted()
        {
            // The motor sees Process while a gesture is active, and Idle after the gesture ends,
            // is cancelled or fails.
            MotorData.GestureState = LayoutControl.Motor.GestureStateType.Process;
        }

        protected virtual void TransformCompleted()
        {
            MotorData.GestureState = LayoutControl.Motor.GestureStateType.Idle;
        }

        /// <summary>
        /// Called on each Changed state. It is empty here so subclasses can override it.
        /// </summary>
        protected virtual void OnTransformed()
        { }
    }
}
