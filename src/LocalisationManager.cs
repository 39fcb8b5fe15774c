using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads Localisation/Locales and one Localisation/&lt;LocaleString&gt; text table per locale from
/// Resources once. The current locale is the saved one, else the system language's, else "en".
/// </summary>
public class LocalisationManager : Singleton<LocalisationManager>
{
    private const string SavedLocaleKey = "LocalisationManager.Locale";

    private List<LocaleSetting> locales;
    private readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();
    private LocaleSetting currentLocale;

    public event Action<LocaleSetting> LocaleChanged;

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (locales != null)
            return;

        TextAsset list = Resources.Load<TextAsset>("Localisation/Locales");
        locales = list != null ? JsonConvert.DeserializeObject<List<LocaleSetting>>(list.text) : new List<LocaleSetting>();
        foreach (LocaleSetting locale in locales)
        {
            TextAsset table = Resources.Load<TextAsset>("Localisation/" + locale.LocaleString);
            texts[locale.LocaleString] = table != null
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(table.text)
                : new Dictionary<string, string>();
        }

        SystemLanguage system = Application.systemLanguage;
        if (system == SystemLanguage.Chinese)
            system = SystemLanguage.ChineseSimplified;
        currentLocale = ConvertToLocale(PlayerPrefs.GetString(SavedLocaleKey, string.Empty))
            ?? locales.Find(l => l.SystemLanguage == system)
            ?? ConvertToLocale("en");
    }

    public List<LocaleSetting> SupportedLocales
    {
        get { return locales; }
    }

    public LocaleSetting CurrentLocale
    {
        get { return currentLocale; }
        set
        {
            currentLocale = value;
            PlayerPrefs.SetString(SavedLocaleKey, value.LocaleString);
            PlayerPrefs.Save();
            if (LocaleChanged != null)
                LocaleChanged(value);
        }
    }

    /// <summary>
    /// The text of key in the current locale; a missing key gives the key itself.
    /// </summary>
    public string GetText(string key)
    {
        Dictionary<string, string> table;
        string text;
        if (key != null && currentLocale != null && texts.TryGetValue(currentLocale.LocaleString, out table) && table.TryGetValue(key, out text))
            return text;
        return key;
    }

    /// <summary>
    /// The supported locale with this locale string (case ignored), or null.
    /// </summary>
    public LocaleSetting ConvertToLocale(string localeString)
    {
        return locales.Find(l => string.Equals(l.LocaleString, localeString, StringComparison.OrdinalIgnoreCase));
    }
}
