using System;
using UnityEngine;

/// <summary>
/// Loads a locale's font from Resources and announces the new font when the locale changes.
/// </summary>
public class FontManager : Singleton<FontManager>
{
    public event Action<Font> FontChanged;

    private LocalisationManager localisation;

    void Awake()
    {
        localisation = LocalisationManager.Instance;
        localisation.LocaleChanged += OnLocaleChanged;
    }

    void OnDestroy()
    {
        if (localisation != null)
            localisation.LocaleChanged -= OnLocaleChanged;
    }

    public Font GetFont(LocaleSetting locale)
    {
        if (locale == null || string.IsNullOrEmpty(locale.Font))
            return null;
        return Resources.Load<Font>(locale.Font);
    }

    void OnLocaleChanged(LocaleSetting locale)
    {
        if (FontChanged != null)
            FontChanged(GetFont(locale));
    }
}
