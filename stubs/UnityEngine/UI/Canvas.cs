// Stand-in for Unity's Canvas: draws nothing, but a root canvas in screen space drives its own
// RectTransform as Unity does (size = screen size / scaleFactor, placed on the screen, or
// planeDistance in front of its camera and scaled to fill the view), and lays out its children
// again when that size changes.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed partial class Canvas : Behaviour
    {
        private RenderMode _renderMode;
        private Camera _worldCamera;
        private float _planeDistance = 100f;
        private float _scaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return _renderMode; }
            set { _renderMode = value; UpdateRootRect(); }
        }

        public Camera worldCamera
        {
            get { return _worldCamera; }
            set { _worldCamera = value; UpdateRootRect(); }
        }

        public float planeDistance
        {
            get { return _planeDistance; }
            set { _planeDistance = value; UpdateRootRect(); }
        }

        public float scaleFactor
        {
            get { return _scaleFactor; }
            set { _scaleFactor = Mathf.Max(0.0001f, value); UpdateRootRect(); }
        }

        public float referencePixelsPerUnit { get; set; } = 100f;

        public bool isRootCanvas
        {
            get
            {
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() != null)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Runs only when one of the four setters above is called, so a change of screen size
        /// reaches the rect only through such a call (a CanvasScaler sets scaleFactor every frame);
        /// Unity resizes a root canvas on its own.
        /// </summary>
        private void UpdateRootRect()
        {
            if (!isRootCanvas || _renderMode == RenderMode.WorldSpace || !(transform is RectTransform rect))
                return;
            var screen = new Vector2(Screen.width, Screen.height);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.zero;
            rect.pivot = new Vector2(0.5f, 0.5f);
            var size = screen / _scaleFactor;
            bool resized = rect.sizeDelta != size;
            rect.sizeDelta = size;
            if (_renderMode == RenderMode.ScreenSpaceCamera && _worldCamera != null)
            {
                var ray = _worldCamera.ScreenPointToRay(new Vector3(screen.x / 2f, screen.y / 2f, 0f));
                var above = _worldCamera.ScreenPointToRay(new Vector3(screen.x / 2f, screen.y / 2f + 1f, 0f));
                var eye = _worldCamera.transform;
                var center = PointAtDepth(ray, eye, _planeDistance);
                var unitsPerPixel = (PointAtDepth(above, eye, _planeDistance) - center).magnitude;
                rect.position = center;
                rect.rotation = _worldCamera.transform.rotation;
                rect.localScale = Vector3.one * (unitsPerPixel * _scaleFactor);
            }
            else
            {
                rect.position = new Vector3(screen.x / 2f, screen.y / 2f, 0f);
                rect.rotation = Quaternion.identity;
                rect.localScale = Vector3.one * _scaleFactor;
            }
            if (resized)
                UI.LayoutRebuilder.MarkLayoutForRebuild(rect);
        }

        // The point on the ray that lies depth units in front of the camera.
        private static Vector3 PointAtDepth(Ray ray, Transform eye, float depth)
        {
            float start = Vector3.Dot(ray.origin - eye.position, eye.forward);
            return ray.origin + ray.direction * ((depth - start) / Vector3.Dot(ray.direction, eye.forward));
        }
    }
}
