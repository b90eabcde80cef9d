/*
 * Spreads one localized text over several TextLabels, one piece per label, and refills them when
 * the language changes. The text is fetched for the key, passed through PrepareText if set, then
 * cut at each <next> marker, and the pieces go to Labels in order. Subscription to language
 * changes happens on the first fill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SmartLocalization;


public class MultiplyLocalized : MonoBehaviour
{
    public List<TextLabel> Labels;
    public Func<string, string> PrepareText;
    [SerializeField]
    private string _localizationKey;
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
    
    private void Start()
    {
        UpdateText();
    }

    private void Initialize()
    {
        if (!_initialized)
        {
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
        if (Labels == null)
        {
            return;
        }

        // A missing list or an empty key leaves the labels with whatever text they already had.
        if (string.IsNullOrEmpty(_localizationKey))
        {
            return;
        }

        var text = languageManager.GetTextValue(_localizationKey);
        if (PrepareText != null)
        {
            text = PrepareText(text);
        }
        // Markers become ¼ before splitting, so a ¼ already in the text also starts a new piece;
        // for example, "A<next>B" yields "A" and "B".
        text = text.Replace("<next>", "¼");
        var lines = text.Split(new [] { "¼" },
            StringSplitOptions.None);
        // The number of pieces must equal Labels.Count exactly; otherwise an error is logged and
        // no label is changed.
        if (lines == null || lines.Length != Labels.Count)
        {
            Debug.LogError("MultiplyLocalized not found");
            return;
        }

        for (var i = 0; i < Labels.Count; i++)
        {
            var textLabel = Labels[i];
            // A null entry still uses up its piece, so later pieces keep their positions.
            if (textLabel != null)
            {
                textLabel.Text = lines[i];
            }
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
