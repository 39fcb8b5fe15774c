/*
 * Sets a SpriteRenderer's sprite to the LanguageSprite entry for the current locale, using the
 * same 0/1/2 mapping as LanguageSwitch. After Awake, locale-change events drive updates, and Start
 * applies the current locale once.
 */
using UnityEngine;

public class LanguageSwitch_SpriteRenderer : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer PicRenderer;

    [SerializeField]
    Sprite[] LanguageSprite;

    public static int LanguageIndex
    {
        get
        {
            switch (Singleton<LocalisationManager>.Instance.CurrentLocale.LocaleString)
            {
                case "zh-Hans":
                    return 0;
                case "zh-TW":
                    return 1;
                default:
                    return 2;
            }
        }
    }

    private void Awake()
    {
        Singleton<LocalisationManager>.Instance.LocaleChanged += LocalizationChanged;
    }

    private void OnDestroy()
    {
        Singleton<LocalisationManager>.Instance.LocaleChanged -= LocalizationChanged;
    }

    private void Start()
    {
        LocalizationChanged(Singleton<LocalisationManager>.Instance.CurrentLocale);
    }

    void LocalizationChanged(LocaleSetting localeSetting)
    {
        // With no entry for the index or no renderer, the current sprite stays in place.
        if (LanguageIndex < LanguageSprite.Length && null != PicRenderer && LanguageSprite.Length > 0)
        {
            PicRenderer.sprite = LanguageSprite[LanguageIndex];
        }
    }

    /// <summary>
    /// Only swaps the array; the new sprites appear on the next locale change.
    /// </summary>
    public void ChangePicture(Sprite[] pictures)
    {
        LanguageSprite = pictures;
    }
}
