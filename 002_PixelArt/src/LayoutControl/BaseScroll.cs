/*
 * Scrolls and zooms the Content RectTransform inside this object's RectTransform in response to a
 * TouchScript TransformGesture. Gesture events set the gesture state and write the frame's
 * position and scale deltas into MotorData. MotorControl.Update then runs the motors and writes
 * the result back through the ContentPosition and ContentScale overrides. When DriveContentPivot
 * is set, each gesture update first moves Content's pivot under the touch centre and shifts
 * localPosition to match, so scaling happens around the fingers.
 */
using System;
using LayoutControl.Motor;
using TouchScript.Gestures;
using TouchScript.Utils;
using UnityEngine;

namespace LayoutControl {

    [RequireComponent(typeof(RectTransform))]
    public abstract class BaseScroll : MotorControl {

        /// <summary>
        /// The RectTransform that is moved and scaled; this object's own RectTransform is the
        /// screen area it is measured against.
        /// </summary>
        public RectTransform Content;
        public TransformGesture Gesture;
        public BoxCollider2D Collider;        

        private RectTransform _rectTransform = null;
        private DrivenRectTransformTracker _driver;
        public bool DriveContentPivot = true;

        private RectTransform RectTransform {
            get {
                if (_rectTransform == null) {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }

        protected override Rect ContentRect {
            get {
                return LocalToWorld(Content);
            }
        }

        protected override Vector2 ContentPivot {
            get {
                return Content.pivot;
            }
        }

        protected override Rect ScreenRect {
            get {
                return LocalToWorld(RectTransform);
            }
        }
        
        protected override Vector2 ContentScale {
            get {
                return Content.localScale;
            }
            set {
                Content.localScale = new Vector3(value.x, value.y, Content.localScale.z);
            }
        }

        protected override Vector2 ContentPosition {
            get {
                return Content.localPosition;
            }
            set {
                Content.localPosition = new Vector3(value.x, value.y, Content.localPosition.z);
            }
        }

        protected override void RotateContent(Vector2 eulerAngels) {
            Content.Rotate(eulerAngels);
        }

        /// <summary>
        /// Maps only the rect's min and max corners through the local-to-world matrix and drops z,
        /// so the result is the world-space box spanned by those two points.
        /// </summary>
        private static Rect LocalToWorld(RectTransform rectTransform) {

            var rect = rectTransform.rect;
            var min = rect.min;
            var worldMin = rectTransform.localToWorldMatrix.MultiplyPoint(min);
            var max = rect.max;
            var worldMax = rectTransform.localToWorldMatrix.MultiplyPoint(max);
            rect.min = worldMin;
            rect.max = worldMax;
            return rect;
        }

        /// <summary>
        /// base.Start is called last because it builds MotorData from ScreenRect, ContentRect and
        /// ContentPivot. The gesture and collider are looked up on this object only when they were
        /// not assigned in the inspector.
        /// </summary>
        protected override void Start () {
            _driver.Add(this, Content,
                DrivenTransformProperties.AnchoredPosition |
                DrivenTransformProperties.Pivot |
                DrivenTransformProperties.Scale);

            if (Gesture == null) {
                Gesture = GetComponent<TransformGesture>();                
            }
            if (Gesture != null) {
                Gesture.Transformed += OnTransformed;
                Gesture.TransformStarted += TransformStarted;
                Gesture.TransformCompleted += TransformCompleted;
            }

            if (Collider == null)
            {
                Collider = GetComponent<BoxCollider2D>();
            }            

            base.Start();
        }

        protected virtual void OnDestroy() {
            if (Gesture != null) {
                Gesture.Transformed -= OnTransformed;
                Gesture.TransformStarted -= TransformStarted;
                Gesture.TransformCompleted -= TransformCompleted;
            }
        }

        protected virtual void TransformStarted(object sender, EventArgs e) {
            MotorData.GestureState = GestureStateType.Process;
        }

        protected virtual void TransformCompleted(object sender, EventArgs e) {
            MotorData.GestureState = GestureStateType.Idle;
        }

        /// <summary>
        /// Replaces, rather than adds to, the frame's position and scale deltas.
        /// Gesture.DeltaPosition is a world vector, and MultiplyVector turns it into this
        /// transform's local space without applying translation.
        /// </summary>
        protected virtual void OnTransformed (object sender, EventArgs e) {

            if (DriveContentPivot) {
                var worldTouchCenter = GetWorldTouchCenter();
                MoveContentAnchorInTouchCenter(worldTouchCenter);
            }

            MotorData.DeltaPosition = transform.worldToLocalMatrix.MultiplyVector(Gesture.DeltaPosition);
            MotorData.DeltaScale = Vector2.one * Gesture.DeltaScale;
        }

        private Vector2 GetWorldTouchCenter() {
            // Averages the active touches in screen space, then converts that point with the
            // game's world camera.
            var cameraCenter = ClusterUtils.Get2DCenterPosition(Gesture.ActiveTouches);
            return Game.Instance.WorldCamera.ScreenToWorldPoint(cameraCenter);
        }

        /// <summary>
        /// Example: content width 200, lossyScale and localScale 1, pivot 0.5, corner at world x 0
        /// and touch at x 50. The new pivot.x is 50/200 = 0.25 and deltaPivot.x is -0.25, so
        /// localPosition.x moves by 200 * -0.25 = -50 and the edges stay put. Content needs
        /// non-zero size and scale, because both are divisors.
        /// </summary>
        private void MoveContentAnchorInTouchCenter(Vector2 worldTouchCenter) {
            
            var contentRect = Content.rect;
            // World position of the corner at pivot (0,0): the pivot's offset, scaled by
            // lossyScale, is subtracted from the pivot's world position.
            var contentTopLeftCorner =
                    (Vector3)Content.position -
                    new Vector3(
                        Content.pivot.x * contentRect.width * Content.lossyScale.x,
                        Content.pivot.y * contentRect.height * Content.lossyScale.y);

            var deltaPosition = worldTouchCenter - (Vector2)contentTopLeftCorner;
            var pivot = new Vector2(deltaPosition.x / contentRect.width / Content.lossyScale.x, deltaPosition.y / contentRect.height / Content.lossyScale.y);
            pivot.x = Mathf.Clamp(pivot.x, 0f, 1f);
            pivot.y = Mathf.Clamp(pivot.y, 0f, 1f);
            var deltaPivot = pivot - Content.pivot;
            Content.pivot = pivot;                        

            bool isEnabledX = (EnabledAxis & Axis.X) != Axis.None;
            if (!isEnabledX) deltaPivot.x = 0;
            bool isEnabledY = (EnabledAxis & Axis.Y) != Axis.None;
            if (!isEnabledY) deltaPivot.y = 0;

            // localPosition is in the parent's space, so this compensation uses localScale rather
            // than lossyScale.
            Content.localPosition += new Vector3(contentRect.width * Content.localScale.x * deltaPivot.x, contentRect.height * Content.localScale.y * deltaPivot.y);                    
        }
    }
}
