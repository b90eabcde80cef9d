/*
 * Base of the Hive rect graphics: a component laid out by its RectTransform that has one colour.
 * Subclasses decide what the colour does (RectMesh rebuilds its vertex colours).
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class RectGraphic : MonoBehaviour
    {
        [SerializeField]
        private Color _color = Color.white;

        private RectTransform _rectTransform;

        public RectTransform rectTransform
        {
            get
            {
                if (_rectTransform == null)
                    _rectTransform = GetComponent<RectTransform>();
                return _rectTransform;
            }
        }

        public virtual Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
