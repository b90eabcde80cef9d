using Hive;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.MainMenu
{
    /// <summary>
    /// ToggleControl paints a set of graphics in one of two color sets for an on or off state.
    /// Graphic i takes EnableColors[i] or DisableColors[i], so both lists need at least as many
    /// entries as ViewItems.
    /// </summary>
    public class ToggleControl : MonoBehaviour
    {
        public List<Hive.RectGraphics.RectGraphic> ViewItems;

        public List<Color> EnableColors;
        public List<Color> DisableColors;

        private bool _value;
        public bool Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Unchanged values skip the repaint; as _value starts false, setting false before
                // Start paints nothing until Start repaints.
                if (_value == value)
                    return;
                Rebuild(value);
            }
        }

        public void Switch()
        {
            Rebuild(!_value);
        }

        private void Rebuild(bool value)
        {
            _value = value;

            for (int i = 0; i < ViewItems.Count; i++)
            {
                var item = ViewItems[i];
                item.Color = _value ? EnableColors[i] : DisableColors[i];
            }
        }

        private void Start()
        {
            Rebuild(_value);
        }
    }
}
