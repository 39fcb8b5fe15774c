using System;
using UnityEngine;

/// <summary>
/// One entry of Resources/Localisation/Locales.json; Font is the Resources path of its font.
/// </summary>
[Serializable]
public class LocaleSetting
{
    public string Language;
    public SystemLanguage SystemLanguage;
    public string LocaleString;
    public string Font;
}
