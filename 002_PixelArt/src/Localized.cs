/*
 * Keeps a TextLabel filled with the current-language text for a key, optionally upper-cased. Start
 * and the key setter fill it at once. The first fill also subscribes to language changes, so later
 * switches refill the label, and OnDestroy unsubscribes.
 */
using UnityEngine;
using SmartLocalization;

public class Localized : MonoBehaviour 
{
    [SerializeField]
    public TextLabel _label;
    [SerializeField]
    private string _localizationKey;
    [SerializeField]
    public bool _toUpper;
    private bool _initialized;

    public string LocalizationKey
    {
        get { return _localizationKey; }
        set
        {
            _localizationKey = value;
            UpdateText();
        }
    }
    
    void Start () 
    {
        UpdateText();
    }

    /// <summary>
    /// Runs on the first fill rather than in Awake, so the label lookup and the subscription happen
    /// once, however the first update is reached.
    /// </summary>
    private void Initialize()
    {
        if (!_initialized)
        {
            if (_label == null)
            {
                _label = GetComponent<TextLabel>();
            }
            LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
            _initialized = true;
        }    
    }

    public void UpdateText()
    {
        OnChangeLanguage(LanguageManager.Instance);
    }

    private void OnChangeLanguage(LanguageManager languageManager)
    {
        Initialize();
        if (!string.IsNullOrEmpty(_localizationKey))
        {
            var s = languageManager.GetTextValue(_localizationKey);
            if (_toUpper)
            {
                s = s.ToUpper();
            }
            _label.Text = s;
            _label.Update();
        }
        else
        {
            // With no key, the label is blanked rather than left with stale text.
            _label.Text = string.Empty;
        }
    }

    private void OnDestroy() 
    {
        if (LanguageManager.HasInstance) 
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }
}
