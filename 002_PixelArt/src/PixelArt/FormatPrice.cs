/*
 * Writes a price into a text label through a format string, or clears the label when there is no
 * price.
 */
using UnityEngine;

namespace PixelArt
{
    public class FormatPrice : MonoBehaviour
    {
        public TextLabel Target;
        public string Format;
        private string _value;

        public void Rebuild(string value)
        {
            _value = value;
            Rebuild();
        }

        /// <summary>
        /// Re-applies the stored value; for example, Format "Buy {0}" with value "0.99" gives "Buy
        /// 0.99". It can be called again after Format changes.
        /// </summary>
        public void Rebuild()
        {           
            if (string.IsNullOrEmpty(_value))
                Target.Text = string.Empty;
            else
                Target.Text = string.Format(Format, _value);
        }
    }
}
