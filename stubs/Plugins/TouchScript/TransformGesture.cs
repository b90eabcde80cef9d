// Stand-in for TouchScript's TransformGesture: drag, pinch and twist in world space. Screen movement is
// projected onto TransformPlane (through the plane of the object, facing the camera its pointers came
// through). One pointer (or Translation only) moves the centre of the pointers; two pointers also give
// DeltaScale (ratio of their distances) and DeltaRotation (change of their angle), with DeltaPosition
// keeping the first pointer's point under the finger after scaling/rotating about the object.
using System.Collections.Generic;
using TouchScript.Gestures.Base;
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class TransformGesture : TransformGestureBase
    {
        private const float MinPointsDistanceCm = 0.5f;
        private ProjectionParams _projection = new ProjectionParams();
        private Vector2 _start1;
        private Vector2 _start2;

        public Plane TransformPlane { get; private set; }

        protected override void touchesBegan(IList<TouchPoint> touches)
        {
            base.touchesBegan(touches);
            if (NumTouches == touches.Count)
            {
                var camera = LayerCamera;
                _projection = camera != null ? new CameraProjectionParams(camera) : new ProjectionParams();
                RotationAxis = camera != null ? camera.transform.forward : Vector3.forward;
                TransformPlane = new Plane(RotationAxis, transform.position);
            }
            MarkTwoPointStart();
        }

        protected override void touchesEnded(IList<TouchPoint> touches)
        {
            base.touchesEnded(touches);
            MarkTwoPointStart();
        }

        private void MarkTwoPointStart()
        {
            if (NumTouches < 2)
                return;
            _start1 = ActiveTouches[0].Position;
            _start2 = ActiveTouches[1].Position;
        }

        protected override void touchesMoved(IList<TouchPoint> touches)
        {
            if (State != GestureState.Possible && State != GestureState.Began && State != GestureState.Changed)
                return;
            var dP = Vector3.zero;
            float dR = 0f, dS = 1f;
            bool translation = (Type & TransformType.Translation) != 0;
            bool rotation = (Type & TransformType.Rotation) != 0;
            bool scaling = (Type & TransformType.Scaling) != 0;
            if (NumTouches == 1 || (!rotation && !scaling))
            {
                if (translation)
                    dP = doOnePointTranslation(PreviousScreenPosition, ScreenPosition, _projection);
            }
            else
            {
                Vector2 old1 = ActiveTouches[0].PreviousPosition, old2 = ActiveTouches[1].PreviousPosition;
                Vector2 new1 = ActiveTouches[0].Position, new2 = ActiveTouches[1].Position;
                if (!isTransforming)
                {
                    if ((new1 - _start1).sqrMagnitude <= screenTransformPixelThresholdSquared && (new2 - _start2).sqrMagnitude <= screenTransformPixelThresholdSquared)
                        return;
                    isTransforming = true;
                    old1 = _start1;
                    old2 = _start2;
                }
                float minDistance = MinPointsDistanceCm * Screen.dpi / 2.54f;
                if ((new2 - new1).magnitude > minDistance && (old2 - old1).magnitude > minDistance)
                {
                    if (rotation)
                        dR = doRotation(old1, old2, new1, new2, _projection);
                    if (scaling)
                        dS = doScaling(old1, old2, new1, new2, _projection);
                    if (translation)
                        dP = doTwoPointTranslation(old1, old2, new1, new2, dR, dS, _projection);
                }
            }
            if (dP == Vector3.zero && dR == 0f && dS == 1f)
                return;
            DeltaPosition = dP;
            DeltaRotation = dR;
            DeltaScale = dS;
            setState(State == GestureState.Possible ? GestureState.Began : GestureState.Changed);
        }

        // Before the gesture begins, movement is buffered until it passes the threshold, then handed over whole.
        protected virtual Vector3 doOnePointTranslation(Vector2 oldScreenPos, Vector2 newScreenPos, ProjectionParams projectionParams)
        {
            if (isTransforming)
                return projectionParams.ProjectTo(newScreenPos, TransformPlane) - projectionParams.ProjectTo(oldScreenPos, TransformPlane);
            screenPixelTranslationBuffer += newScreenPos - oldScreenPos;
            if (screenPixelTranslationBuffer.sqrMagnitude <= screenTransformPixelThresholdSquared)
                return Vector3.zero;
            isTransforming = true;
            return projectionParams.ProjectTo(newScreenPos, TransformPlane) - projectionParams.ProjectTo(newScreenPos - screenPixelTranslationBuffer, TransformPlane);
        }

        protected virtual Vector3 doTwoPointTranslation(Vector2 oldScreenPos1, Vector2 oldScreenPos2, Vector2 newScreenPos1, Vector2 newScreenPos2, float dR, float dS, ProjectionParams projectionParams)
        {
            var center = transform.position;
            var oldPos = projectionParams.ProjectTo(oldScreenPos1, TransformPlane);
            var newPos = projectionParams.ProjectTo(newScreenPos1, TransformPlane);
            return newPos - (center + Quaternion.AngleAxis(dR, RotationAxis) * (oldPos - center) * dS);
        }

        /// <summary>
        /// The projectionParams argument is ignored in this stub, which measures the angle between
        /// the two pointers' vectors on screen; TouchScript's TransformGesture measures it between
        /// those vectors projected onto TransformPlane, signed by the plane's normal.
        /// </summary>
        protected virtual float doRotation(Vector2 oldScreenPos1, Vector2 oldScreenPos2, Vector2 newScreenPos1, Vector2 newScreenPos2, ProjectionParams projectionParams)
        {
            var oldVector = oldScreenPos2 - oldScreenPos1;
            var newVector = newScreenPos2 - newScreenPos1;
            return Mathf.DeltaAngle(Mathf.Atan2(oldVector.y, oldVector.x) * Mathf.Rad2Deg, Mathf.Atan2(newVector.y, newVector.x) * Mathf.Rad2Deg);
        }

        protected virtual float doScaling(Vector2 oldScreenPos1, Vector2 oldScreenPos2, Vector2 newScreenPos1, Vector2 newScreenPos2, ProjectionParams projectionParams)
        {
            var oldVector = projectionParams.ProjectTo(oldScreenPos2, TransformPlane) - projectionParams.ProjectTo(oldScreenPos1, TransformPlane);
            var newVector = projectionParams.ProjectTo(newScreenPos2, TransformPlane) - projectionParams.ProjectTo(newScreenPos1, TransformPlane);
            return oldVector.magnitude > 0f ? newVector.magnitude / oldVector.magnitude : 1f;
        }
    }
}
