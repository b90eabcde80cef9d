// Stand-in for SmartLocalization's LanguageManager: the texts of one language at a time, read from
// Resources/Localization/Language.<code> (a JSON object of key to text). It starts in en-US;
// ChangeLanguage loads another language and raises OnChangeLanguage. A missing key logs an error
// and gives null.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public partial class LanguageManager
    {
        private const string DefaultLanguage = "en-US";

        private static LanguageManager _instance;

        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageManager();
                    _instance.Load(DefaultLanguage);
                }
                return _instance;
            }
        }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        public void ChangeLanguage(string languageCode)
        {
            if (Load(languageCode))
                OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key)
        {
            string text;
            if (key != null && _texts.TryGetValue(key, out text))
                return text;
            Debug.LogError("LanguageManager: no text for the key " + key);
            return null;
        }

        private bool Load(string languageCode)
        {
            var asset = Resources.Load<TextAsset>("Localization/Language." + languageCode);
            if (asset == null)
            {
                Debug.LogError("LanguageManager: no language file for " + languageCode);
                return false;
            }
            _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            return true;
        }
    }
}
