/*
 * Keeps a UI Text showing the localized string for localisationKey in the matching font, and
 * refreshes it on each LocaleChanged and FontChanged event.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGConstText : MonoBehaviour {

	Text textBlock;

	public string localisationKey;

	// Use this for initialization
	void Awake () {
		textBlock = GetComponent<Text>();

        // Simplified Chinese is the default, and only a Traditional Chinese system language
        // selects zh-TW.
        string locale = "zh-Hans";
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            locale = "zh-TW";
        }
		LocaleChanged(LocalisationManager.Instance.ConvertToLocale(locale));
		LocalisationManager.Instance.LocaleChanged += LocaleChanged;

		UpdateFont(FontManager.Instance.GetFont(LocalisationManager.Instance.ConvertToLocale(locale)));
		FontManager.Instance.FontChanged += UpdateFont;
	}

	void LocaleChanged(LocaleSetting locale) {
		textBlock.text = LocalisationManager.Instance.GetText(localisationKey);
	}


	void UpdateFont(Font font) {
		textBlock.font = font;
	}

	void OnDestroy() {
		// Unsubscribing stops the managers from calling into a destroyed component.
		LocalisationManager.Instance.LocaleChanged -= LocaleChanged;
		FontManager.Instance.FontChanged -= UpdateFont;
	}
}
