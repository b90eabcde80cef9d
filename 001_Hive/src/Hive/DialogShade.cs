/*
 * Tracks whether the dialog shade is shown. Show and Hide return true only when the state actually
 * changes, so subclasses can call the base method and run their visuals only on true.
 */
using UnityEngine;

namespace Hive
{
    [DisallowMultipleComponent]
    public class DialogShade : MonoBehaviour
    {
        protected bool _isShown;
        public bool IsShown { get { return _isShown; } }

        public virtual bool Show()
        {
            if (_isShown)
            {
                return false;
            }

            _isShown = true;
            return true;
        }

        public virtual bool Hide()
        {
            if (!_isShown)
            {
                return false;
            }

            _isShown = false;
            return true;
        }
    }
}
