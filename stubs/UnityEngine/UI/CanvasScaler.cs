// Stand-in for Unity's CanvasScaler: works out the root canvas's scale factor from the screen size
// each frame, as Unity does (constant pixel size or scale with screen size).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    [ExecuteAlways]
    [DisallowMultipleComponent]
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] private ScaleMode _uiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private ScreenMatchMode _screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] private float _referencePixelsPerUnit = 100f;
        [SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);
        private Canvas _canvas;

        public ScaleMode uiScaleMode
        {
            get { return _uiScaleMode; }
            set { _uiScaleMode = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return _screenMatchMode; }
            set { _screenMatchMode = value; }
        }

        public float referencePixelsPerUnit
        {
            get { return _referencePixelsPerUnit; }
            set { _referencePixelsPerUnit = value; }
        }

        public Vector2 referenceResolution
        {
            get { return _referenceResolution; }
            set { _referenceResolution = value; }
        }

        /// <summary>
        /// There is no OnDisable override, so the last scale factor stays on the canvas after this
        /// component is disabled; Unity's resets the scale factor to 1 and referencePixelsPerUnit
        /// to 100.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _canvas = GetComponent<Canvas>();
            Handle();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (_canvas == null || !_canvas.isRootCanvas || _canvas.renderMode == RenderMode.WorldSpace)
                return;
            float scale = 1f;
            // ConstantPhysicalSize keeps a scale of 1 here, as ConstantPixelSize does; Unity works
            // out that mode's scale from the screen's DPI.
            if (_uiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                var screen = new Vector2(Screen.width, Screen.height);
                float x = screen.x / _referenceResolution.x, y = screen.y / _referenceResolution.y;
                switch (_screenMatchMode)
                {
                    case ScreenMatchMode.MatchWidthOrHeight:
                        scale = x; // matchWidthOrHeight stays at its default 0: match the width
                        break;
                    case ScreenMatchMode.Expand:
                        scale = Mathf.Min(x, y);
                        break;
                    case ScreenMatchMode.Shrink:
                        scale = Mathf.Max(x, y);
                        break;
                }
            }
            _canvas.referencePixelsPerUnit = _referencePixelsPerUnit;
            _canvas.scaleFactor = scale;
        }
    }
}
