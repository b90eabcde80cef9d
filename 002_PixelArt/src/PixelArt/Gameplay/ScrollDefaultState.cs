/*
 * Tracks whether the scroll view sits at its recorded default and drives restoring it. Awake
 * publishes the last awakened instance and hooks the press and transform gestures on the same
 * object. A transform gesture's state change re-checks IsEqualDefault, and a press cancels a
 * restore. Subclasses call base RestoreDefaultState first, continue only when it returns true, and
 * must call EndRestore when done.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public abstract class ScrollDefaultState : MonoBehaviour
    {
        static ScrollDefaultState _instance;
        PressGesture _pressGesture;
        TransformGesture _trmGesture;
        bool _animProcess;
        bool _isDefault = true;

        public static ScrollDefaultState Instance
        {
            get { return _instance; }
        }

        public event System.Action<bool> OnChanged;

        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            protected set
            {
                if (_isDefault == value)
                {
                    return;
                }
                // Setting false still leaves the flag true when IsEqualDefault reports the view
                // close enough to the default.
                _isDefault = value || IsEqualDefault();
                OnChanged?.Invoke(value);
            }
        }

        protected virtual bool IsEqualDefault()
        {
            return false;
        }

        void Awake()
        {
            _instance = this;
            _pressGesture = GetComponent<PressGesture>();
            _pressGesture.Pressed += Pressed;
            _trmGesture = GetComponent<TransformGesture>();
            _trmGesture.StateChanged += StateChanged;
        }

        private void StateChanged(object sender, GestureStateChangeEventArgs e)
        {
            IsDefault = IsEqualDefault();
        }

        private void Pressed(object sender, System.EventArgs e)
        {
            StopRestore();
        }

        void OnDestroy()
        {
            if (_pressGesture != null)
            {
                _pressGesture.Pressed -= Pressed;
            }
            if (_trmGesture != null)
            {
                _trmGesture.StateChanged -= StateChanged;
            }
        }

        /// <summary>
        /// Marks the current view as the default; subclasses record their snapshot after this call.
        /// </summary>
        public virtual void Shot()
        {
            IsDefault = true;
        }

        public virtual void StopRestore()
        {
            if (_animProcess)
            {
                _animProcess = false;
            }
        }

        public virtual bool RestoreDefaultState()
        {
            // Refuses while already default or while a restore runs, so repeated presses start
            // only one animation.
            if (_isDefault || _animProcess)
            {
                return false;
            }

            _animProcess = true;
            return true;
        }

        protected void EndRestore()
        {
            _animProcess = false;
            IsDefault = true;
        }
    }
}
