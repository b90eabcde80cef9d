/*
 * Localised texts of messages shown from code.
 */
using SmartLocalization;

namespace PixelArt
{
    public static class Messages
    {
        public static string CannotConectToStrore
        {
            get { return LanguageManager.Instance.GetTextValue("Store.CannotConnect"); }
        }
    }
}
