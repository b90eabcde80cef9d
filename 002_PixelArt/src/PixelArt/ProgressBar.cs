/*
 * Horizontal slider: Value in 0..1 places Mark across the rect's width and raises OnChange. Drag
 * changes from a TransformGesture and presses from a PressGesture are subscribed in Start and
 * removed in OnDestroy. Each one converts the touch's screen point into the rect's local space and
 * sets Value from it. Input is ignored while the component is disabled.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace PixelArt
{
    [RequireComponent(typeof(RectTransform))]
    public class ProgressBar : MonoBehaviour
    {
        [Serializable]
        public class FloatEvent : UnityEvent<float>
        {
        }

        public bool UseDialogCamera;
        public RectTransform Mark;
        public TransformGesture TrmGesture;
        public PressGesture PressGesture;

        public BoxCollider2D Collider;
        
        public FloatEvent OnChange;

        RectTransform rectTransform => transform as RectTransform;

        [SerializeField] private float _value;

        public float Value
        {
            get { return _value; }
            set
            {
                // Clamped to 0..1 first; setting an equal value neither moves the mark nor fires
                // OnChange.
                value = Mathf.Clamp01(value);
                if (_value == value)
                {
                    return;
                }

                _value = value;
                UpdateValue();
            }
        }

        void UpdateValue()
        {
            var rectTransform = this.rectTransform;
            var rect = rectTransform.rect;
            var width = rect.width;
            var markPos = Mark.localPosition;
            // The left edge is at -width * pivot.x; e.g. width 400, pivot 0.5 and value 0.25 give
            // -200 + 100 = -100.
            var x = -width * rectTransform.pivot.x + _value * width;
            Mark.localPosition = new Vector3(x, markPos.y, markPos.z);

            if (OnChange != null)
            {
                OnChange.Invoke(_value);
            }
        }

        private void Start()
        {
            UpdateValue();
            TrmGesture.StateChanged += OnTrmStateChanged;
            PressGesture.Pressed += OnPressed;
        }

        private void OnDestroy()
        {
            TrmGesture.StateChanged -= OnTrmStateChanged;
            PressGesture.Pressed -= OnPressed;
        }

        void OnPressed(object sender, EventArgs e)
        {
            if (enabled)
            {
                SetValue(PressGesture);
            }
        }

        void OnTrmStateChanged(object sender, GestureStateChangeEventArgs e)
        {
            if (!enabled)
            {
                return;
            }

            // Only the Changed state moves the value; the gesture's other states are ignored.
            if (TrmGesture.State == Gesture.GestureState.Changed)
            {
                SetValue(TrmGesture);
            }
        }

        void SetValue(Gesture gesture)
        {
            var gestureScreenPosition = gesture.ScreenPosition;
            Vector2 localPoint;
            var rectTransform = this.rectTransform;
            // Converts using the dialog or world camera, depending on UseDialogCamera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, gestureScreenPosition,
                UseDialogCamera ? Game.Instance.DialogCamera : Game.Instance.WorldCamera, out localPoint);
            var width = rectTransform.rect.width;
            // Turns the pivot-relative x into a 0..width distance from the left edge and clamps
            // it; e.g. width 400, pivot 0.5 and local x 50 give 250, so Value is 0.625.
            var x = width * rectTransform.pivot.x + localPoint.x;
            x = Mathf.Clamp(x, 0f, width);

            Value = x / width;
        }
    }
}
