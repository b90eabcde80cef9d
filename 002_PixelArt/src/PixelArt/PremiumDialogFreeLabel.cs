using UnityEngine;

namespace PixelArt
{
    public class PremiumDialogFreeLabel : MonoBehaviour
    {
        public string Key;
        
        private void Start()
        {
            var trm = GetComponent<FormatPrice>();
            GetComponent<FormatPrice>().Format = SmartLocalization.LanguageManager.Instance.GetTextValue(Key);
            trm.Rebuild();
        }
    }
}
