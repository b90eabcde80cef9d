/*
 * Gives a rect graphic's colour an animatable field: Value starts as the graphic's colour and is
 * copied onto the graphic each late update when it differs.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    [ExecuteInEditMode]
    public class ColorAnimator : MonoBehaviour
    {
        [SerializeField]
        private Color _value = Color.white;

        private RectGraphic _graphic;

        public Color Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private void Awake()
        {
            _graphic = GetComponent<RectGraphic>();
            if (_graphic != null)
                _value = _graphic.Color;
        }

        private void LateUpdate()
        {
            if (_graphic != null && _graphic.Color != _value)
                _graphic.Color = _value;
        }
    }
}
