/*
 * Keeps a UI Text showing the localized string for its key. Start caches the Text, subscribes to
 * language changes and fills the text once right away. OnDestroy unsubscribes only while a manager
 * instance still exists.
 */
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	[UnityEngine.RequireComponent(typeof(Text))]
	public class LocalizedText : UnityEngine.MonoBehaviour
	{
		Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";
		
		void Start() {
			textObject = GetComponent<Text>();

			LanguageManager languageManager = LanguageManager.Instance;

			// Register to the OnChangeLanguage event
			languageManager.OnChangeLanguage += OnChangeLanguage;

			// Initialize the text
			OnChangeLanguage(languageManager);
		}
		
		void OnDestroy() {
			if (LanguageManager.HasInstance) {
				// Unregister from the OnChangeLanguage event
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		void OnChangeLanguage( LanguageManager languageManager ) {
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
