/*
 * Base class for selectable items. Selected calls the overridable SetSelected only when the value
 * actually changes, and Init is an empty hook for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.ColoringResult
{
    public class PageItem : MonoBehaviour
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

        /// <summary>
        /// Overrides should still store the value, through base or directly. Otherwise the change
        /// check in Selected compares against a stale flag.
        /// </summary>
        protected virtual void SetSelected( bool value )
        {
            _selected = value;
        }


        public virtual void Init()
        {
        }
    }
}
