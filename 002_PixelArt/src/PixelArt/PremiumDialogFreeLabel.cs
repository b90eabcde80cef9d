/*
 * On start, sets the sibling FormatPrice's format to the localized text for Key, then rebuilds it.
 */
using UnityEngine;

namespace PixelArt
{
    public class PremiumDialogFreeLabel : MonoBehaviour
    {
        public string Key;
        
        private void Start()
        {
            var formatPrice = GetComponent<FormatPrice>();
            GetComponent<FormatPrice>().Format = SmartLocalization.LanguageManager.Instance.GetTextValue(Key);
            formatPrice.Rebuild();
        }
    }
}
