/*
 * Base class for tool pages. Selected forwards only real changes to SetSelected, which stores the
 * flag and shows or hides the page's GameObject. Init is an empty hook that ResultToolsControl
 * calls once at Start.
 */
using UnityEngine;

namespace PixelArt.ColoringResult
{
    public class ToolPage : MonoBehaviour
    {
        private bool _selected;

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value)
                    return;

                SetSelected( value );
            }
        }

        protected virtual void SetSelected( bool value )
        {
            _selected = value;

            gameObject.SetActive(value);
        }

        public virtual void Init()
        {
            
        }

    }
}
