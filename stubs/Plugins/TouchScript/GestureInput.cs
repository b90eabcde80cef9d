// Part of the TouchScript stand-in (TouchScript's TouchManager and camera layers): once a frame it reads
// the pointers from the engine's Input, finds what each new pointer hits and hands pointers to gestures.
// Hit test: through each enabled camera (highest depth first), the nearest enabled BoxCollider2D or
// BoxCollider on a layer the camera renders. A hit pointer goes to the gestures on the hit object and
// its parents (deepest first); a pointer that hits nothing goes to the gestures whose objects have no
// collider at all (as if a fullscreen layer held them).
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using TouchScript.InputSources;
using UnityEngine;

namespace TouchScript
{
    internal static class GestureInput
    {
        private const int MouseId = -1;
        private static readonly List<Gesture> Gestures = new List<Gesture>();
        private static readonly Dictionary<int, TouchPoint> Points = new Dictionary<int, TouchPoint>();
        private static int _frame = -1;

        static GestureInput()
        {
            PlayerLoop.Resetting += () =>
            {
                Gestures.Clear();
                Points.Clear();
                _frame = -1;
            };
        }

        internal static void Register(Gesture gesture)
        {
            if (!Gestures.Contains(gesture))
                Gestures.Add(gesture);
        }

        internal static void Unregister(Gesture gesture)
        {
            Gestures.Remove(gesture);
        }

        internal static void Process()
        {
            if (_frame == Time.frameCount)
                return;
            _frame = Time.frameCount;
            foreach (var g in Gestures.ToArray())
                if (g)
                    g.ResetIfDone();

            var input = ReadInput();
            var began = new List<TouchPoint>();
            var moved = new List<TouchPoint>();
            var ended = new List<TouchPoint>();
            var cancelled = new List<TouchPoint>();
            foreach (var point in Points.Values)
                point.PreviousPosition = point.Position;
            foreach (var pair in Points.ToArray())
            {
                if (!input.TryGetValue(pair.Key, out var state))
                {
                    (StandardInput.InputAllowed ? ended : cancelled).Add(pair.Value);
                    continue;
                }
                if (state.position != pair.Value.Position)
                {
                    pair.Value.Position = state.position;
                    moved.Add(pair.Value);
                }
                if (state.phase == TouchPhase.Ended)
                    ended.Add(pair.Value);
                else if (state.phase == TouchPhase.Canceled)
                    cancelled.Add(pair.Value);
            }
            foreach (var pair in input)
            {
                if (Points.ContainsKey(pair.Key) || pair.Value.phase == TouchPhase.Ended || pair.Value.phase == TouchPhase.Canceled)
                    continue;
                var point = new TouchPoint(pair.Key, pair.Value.position);
                var target = HitTest(point.Position, out var camera);
                point.Camera = camera;
                point.Receivers.AddRange(Receivers(target));
                Points[pair.Key] = point;
                began.Add(point);
            }
            foreach (var point in ended.Concat(cancelled))
                Points.Remove(point.Id);

            foreach (var (g, list) in ByGesture(began))
                g.AddTouches(list);
            foreach (var (g, list) in ByGesture(moved))
                g.MoveTouches(list);
            foreach (var (g, list) in ByGesture(ended))
                g.RemoveTouches(list, false);
            foreach (var (g, list) in ByGesture(cancelled))
                g.RemoveTouches(list, true);
        }

        private static Dictionary<int, (Vector2 position, TouchPhase phase)> ReadInput()
        {
            var input = new Dictionary<int, (Vector2, TouchPhase)>();
            if (!StandardInput.InputAllowed)
                return input;
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    var touch = Input.GetTouch(i);
                    input[touch.fingerId] = (touch.position, touch.phase);
                }
            }
            else if (Input.GetMouseButton(0))
                input[MouseId] = (Input.mousePosition, TouchPhase.Moved);
            else if (Points.ContainsKey(MouseId))
                input[MouseId] = (Input.mousePosition, TouchPhase.Ended);
            return input;
        }

        // Live gestures with their pointers of the given list, in the pointers' receiver order.
        private static List<(Gesture, List<TouchPoint>)> ByGesture(List<TouchPoint> points)
        {
            var result = new List<(Gesture, List<TouchPoint>)>();
            foreach (var point in points)
                foreach (var g in point.Receivers)
                {
                    if (!g || !Gestures.Contains(g))
                        continue;
                    int i = result.FindIndex(r => r.Item1 == g);
                    if (i < 0)
                        result.Add((g, new List<TouchPoint> { point }));
                    else
                        result[i].Item2.Add(point);
                }
            return result;
        }

        private static IEnumerable<Gesture> Receivers(Transform target)
        {
            return Gestures.Where(g => g && g.isActiveAndEnabled)
                .Where(g => target != null ? target.IsChildOf(g.transform) : g.GetComponentsInChildren<Collider2D>(true).Length == 0 && g.GetComponentsInChildren<Collider>(true).Length == 0)
                .OrderByDescending(g => Depth(g.transform)).ToList();
        }

        private static int Depth(Transform t)
        {
            int depth = 0;
            for (; t.parent != null; t = t.parent)
                depth++;
            return depth;
        }

        // Whether a pointer at the screen position would reach the gesture.
        internal static bool Reaches(Gesture gesture, Vector2 screenPosition)
        {
            var target = HitTest(screenPosition, out _);
            return Receivers(target).Contains(gesture);
        }

        private static IEnumerable<Camera> Cameras()
        {
            return Camera.allCameras.OrderByDescending(c => c.depth);
        }

        internal static Camera CameraFor(int layer)
        {
            return Cameras().FirstOrDefault(c => (c.cullingMask & (1 << layer)) != 0);
        }

        private static Transform HitTest(Vector2 screenPosition, out Camera hitCamera)
        {
            // Only box colliders are tested here, with the ray-box math below, in this stub;
            // TouchScript's camera layers raycast through the physics engine (Physics for 3D,
            // Physics2D for 2D), so there any collider type can be hit.
            var boxes2D = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.isActiveAndEnabled).ToArray();
            var boxes = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();
            foreach (var camera in Cameras())
            {
                var ray = camera.ScreenPointToRay(screenPosition);
                Transform best = null;
                float bestDistance = float.PositiveInfinity;
                void Consider(Transform t, float d)
                {
                    // At equal distance a child (drawn over its parent) wins.
                    if (d < bestDistance - 1e-4f || (best != null && d <= bestDistance + 1e-4f && t != best && t.IsChildOf(best)))
                    {
                        best = t;
                        bestDistance = d;
                    }
                }
                foreach (var c in boxes2D)
                    if (Renders(camera, c) && Hit(ray, c.transform, new Vector3(c.offset.x, c.offset.y, 0f), new Vector3(c.size.x, c.size.y, 0f), out var d))
                        Consider(c.transform, d);
                foreach (var c in boxes)
                    if (Renders(camera, c) && Hit(ray, c.transform, c.center, c.size, out var d))
                        Consider(c.transform, d);
                if (best != null)
                {
                    hitCamera = camera;
                    return best;
                }
            }
            hitCamera = null;
            return null;
        }

        private static bool Renders(Camera camera, Component c)
        {
            return (camera.cullingMask & (1 << c.gameObject.layer)) != 0;
        }

        // Ray against a box in the collider's local space (a flat box when size.z is 0); distance in world units.
        private static bool Hit(Ray ray, Transform t, Vector3 center, Vector3 size, out float distance)
        {
            distance = 0f;
            var m = t.worldToLocalMatrix;
            var o = m.MultiplyPoint3x4(ray.origin);
            var d = m.MultiplyVector(ray.direction);
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - Mathf.Abs(size[i]) / 2f, max = center[i] + Mathf.Abs(size[i]) / 2f;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min || o[i] > max)
                        return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                    return false;
            }
            distance = (t.localToWorldMatrix.MultiplyPoint3x4(o + d * tMin) - ray.origin).magnitude;
            return true;
        }

        internal static bool IsBlocked(Gesture gesture)
        {
            return Sharing(gesture).Any(g => g.State == Gesture.GestureState.Began || g.State == Gesture.GestureState.Changed);
        }

        internal static void FailOthers(Gesture gesture)
        {
            foreach (var g in Sharing(gesture).Where(g => g.State == Gesture.GestureState.Possible).ToList())
                g.Cancel();
        }

        // Other live, exclusive gestures that hold one of the gesture's pointers.
        private static IEnumerable<Gesture> Sharing(Gesture gesture)
        {
            return gesture.ActiveTouches.SelectMany(p => p.Receivers).Distinct()
                .Where(g => g != gesture && g && g.Exclusive && Gestures.Contains(g) && g.ActiveTouches.Count > 0 && g.ActiveTouches.Intersect(gesture.ActiveTouches).Any());
        }
    }
}
