/*
 * Holds the per-frame data that motors read and edit, plus three hard-limit motors. MotorData
 * splits the frame's deltas, the screen rect and the content rect into an X and a Y MotorAxisData.
 * Each MotorAxisData holds a screen range and a TransformAxisData for the content.
 * TransformAxisData predicts the content's edges after its deltas, scaling around the pivot and
 * then shifting by DeltaPosition. Motors compare that prediction with the screen and adjust the
 * deltas in place, so later motors see earlier corrections.
 */
using UnityEngine;
using LayoutControl.Motor;

namespace LayoutControl.Motor {
    public class ContentHardFitter : Motor {

        /// <summary>
        /// Applies only when the predicted content is no wider than the screen. offset1 is the
        /// overshoot past the max edge (&gt;= 0) and offset2 the overshoot past the min edge (&lt;=
        /// 0). Example: screen (0,100), next range (80,130): offset1 is 30 and offset2 is 0, so
        /// DeltaPosition drops by 30 and the range becomes (50,100).
        /// </summary>
        protected override bool UpdateAxis(MotorAxisData axis) {
            var nextRange = axis.Content.NextRange;
            var screen = axis.Screen;

            if (nextRange.y - nextRange.x > screen.y - screen.x) {
                return false;
            }

            var offset1 = Mathf.Clamp(nextRange.y - screen.y, 0, float.MaxValue);
            var offset2 = Mathf.Clamp(nextRange.x - screen.x, float.MinValue, 0);
            var offset = offset1 + offset2;

            if (offset == 0) {
                return false;
            }

            axis.Content.DeltaPosition -= offset;            
            return true;
        }
    }

    public class ContentHardDescriber : Motor {

        /// <summary>
        /// Applies only when the predicted content is at least as wide as the screen. A positive
        /// offset2 is a gap inside the min edge, and a negative offset1 is a gap inside the max
        /// edge. Example: screen (0,100), next range (20,220): offset2 is 20 and offset1 is 0, so
        /// the content shifts to (0,200).
        /// </summary>
        protected override bool UpdateAxis(MotorAxisData axis) {
            var nextRange = axis.Content.NextRange;
            var screen = axis.Screen;

            if (nextRange.y - nextRange.x < screen.y - screen.x) {
                return false;
            }

            var offset2 = Mathf.Clamp(nextRange.x - screen.x, 0, float.MaxValue);
            var offset1 = Mathf.Clamp(nextRange.y - screen.y, float.MinValue, 0);
            var offset = offset1 + offset2;

            if (offset == 0) {
                return false;
            }

            axis.Content.DeltaPosition -= offset;            
            return true;
        }
    }

    public class ContentHardSizeRange : Motor {

        public float Min;
        public float Max;

        public ContentHardSizeRange(float min, float max) {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Each handled axis is clamped on its own, so X and Y can get different factors. Example:
        /// next size 300 on a screen of 100 with Max 2: the ratio 3 clamps to 2 and DeltaScale is
        /// multiplied by 2/3, giving 200. Screen size must be non-zero.
        /// </summary>
        protected override bool UpdateAxis(MotorAxisData axis) {
            var nextSize = axis.Content.NextSize;
            var screenSize = axis.ScreenSize;

            float curSizeKoef = nextSize / screenSize;
            float nextSizeKoef = Mathf.Clamp(curSizeKoef, Min, Max);

            if (curSizeKoef == nextSizeKoef) {
                return false;
            }

            var factor = nextSizeKoef / curSizeKoef;
            axis.Content.DeltaScale *= factor;
            return true;
        }
    }

    // ### Data transfer model ###

    public class MotorData {

        public MotorData(Vector2 dPosition, Vector2 dScale, Vector2 dRotation, Rect screen, Rect content, Vector2 contentPivot, float dTime) {

            X = new MotorAxisData(
                dPosition.x, dScale.x, dRotation.x,
                screen: new Vector2(screen.xMin, screen.xMax),
                content: new Vector2(content.xMin, content.xMax), contentPivot: contentPivot.x, dTime: dTime);

            Y = new MotorAxisData(
                dPosition.y, dScale.y, dRotation.y,
                screen: new Vector2(screen.yMin, screen.yMax),
                content: new Vector2(content.yMin, content.yMax), contentPivot: contentPivot.y, dTime: dTime);
        }

        /// <summary>
        /// The getter reads X only; the setter keeps both axes equal.
        /// </summary>
        public GestureStateType GestureState {
            get {
                return X.GestureState;
            } set {
                X.GestureState = value;
                Y.GestureState = value;
            }
        }

        public Vector2 DeltaPosition {
            set {
                X.Content.DeltaPosition = value.x;
                Y.Content.DeltaPosition = value.y;
            }
            get {
                return new Vector2(X.Content.DeltaPosition, Y.Content.DeltaPosition);
            }
        }

        public Vector2 DeltaScale {
            set {
                X.Content.DeltaScale = value.x;
                Y.Content.DeltaScale = value.y;
            }
            get {
                return new Vector2(X.Content.DeltaScale, Y.Content.DeltaScale);            
            }
        }

        public Vector2 DeltaRotation {
            set {
                X.Content.DeltaRotation = value.x;
                Y.Content.DeltaRotation = value.y;
            }
            get {
                return new Vector2(X.Content.DeltaRotation, Y.Content.DeltaRotation);
            }
        }

        public float DeltaTime {
            set {
                X.Content.DeltaTime = value;
                Y.Content.DeltaTime = value;
            }
            get {
                return X.Content.DeltaTime;
            }
        }

        /// <summary>
        /// Starts the next frame from identity deltas and the content's current rect. Screen and
        /// Pivot keep their values from construction.
        /// </summary>
        public void Reset(Rect content) {
            DeltaPosition = Vector2.zero;
            DeltaScale = Vector2.one;
            DeltaTime = 0;
            X.Content.Range = new Vector2(content.xMin, content.xMax);
            Y.Content.Range = new Vector2(content.yMin, content.yMax);
        }

        public MotorAxisData X;
        public MotorAxisData Y;
    }

    public class MotorAxisData {

        public MotorAxisData(float dPosition, float dScale, float dRotation, Vector2 screen, Vector2 content, float contentPivot, float dTime) {
            Screen = screen;
            Content = new TransformAxisData(dPosition, dScale, dRotation, content, contentPivot, dTime);
        }

        public GestureStateType GestureState;
        public Vector2 Screen;
        /// <summary>
        /// TransformAxisData is a struct, so motors edit it in place through this field. As a
        /// property, writes such as axis.Content.DeltaPosition -= x would target a copy, which C#
        /// rejects.
        /// </summary>
        public TransformAxisData Content;
        public float ScreenSize {
            get {
                return Screen.y - Screen.x;
            }
        }
    }

    public struct TransformAxisData {

        public TransformAxisData(float dPosition, float dScale, float dRotation, Vector2 range, float pivot, float dTime) {
            DeltaPosition = dPosition;
            DeltaScale = dScale;
            DeltaRotation = dRotation;
            Range = range;
            Pivot = pivot;
            DeltaTime = dTime;
        }

        public float DeltaPosition;
        public float DeltaScale;
        public float DeltaRotation;
        public Vector2 Range;
        public float Pivot;
        public float DeltaTime;

        /// <summary>
        /// Needs a non-zero DeltaTime; MotorControl sets it before the motors run.
        /// </summary>
        public float NextVelocity {
            get {
                return DeltaPosition / DeltaTime;
            }
        }

        public float Size {
            get {
                return Range.y - Range.x;
            }
        }

        /// <summary>
        /// The part of the size on the min side of the pivot; SizeY is the part on the max side.
        /// Example: size 100 with pivot 0.25 gives 25 and 75.
        /// </summary>
        public float SizeX {
            get {
                return Size * Pivot;
            }
        }

        public float SizeY {
            get {
                return Size * (1f - Pivot);
            }
        }

        public float NextSize {
            get {
                return Size * DeltaScale;
            }
        }

        public float NextSizeX {
            get {
                return NextSize * Pivot;
            }
        }

        public float NextSizeY {
            get {
                return NextSize * (1f - Pivot);
            }
        }

        public float PivotPosition {
            get {
                return Range.x + SizeX;
            }
        }

        public float NextPivotPosition {
            get {
                return PivotPosition + DeltaPosition;
            }
        }

        /// <summary>
        /// Example: range (0,100), pivot 0.5, DeltaScale 2, DeltaPosition 10. The pivot position 50
        /// moves to 60, and the next size 200 splits 100/100, so the next range is (-40,160).
        /// </summary>
        public Vector2 NextRange {
            get {
                var pivotPos = NextPivotPosition;
                return new Vector2(pivotPos - NextSizeX, pivotPos + NextSizeY);
            }
        }
    }
}
