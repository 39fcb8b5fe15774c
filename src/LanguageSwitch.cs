/*
 * Shows a per-language picture on a renderer's material and/or a UI image, choosing an entry of
 * LanguagePic from the current locale. Awake subscribes to locale changes, OnDestroy unsubscribes,
 * and Start applies the current locale once.
 */
using UnityEngine;

public class LanguageSwitch : MonoBehaviour
{
    [SerializeField]
    Texture[] LanguagePic;

    [SerializeField]
    Renderer PicRenderer;

    [SerializeField]
    UnityEngine.UI.Image PicImage;

    /// <summary>
    /// zh-Hans maps to 0, zh-TW to 1 and every other locale to 2, so three entries cover all cases.
    /// </summary>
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
        // An index past the array end, e.g. 2 with two textures, leaves the previous picture
        // unchanged.
        if (LanguageIndex < LanguagePic.Length)
        {
            if (PicRenderer != null) PicRenderer.material.mainTexture = LanguagePic[LanguageIndex];
            if (PicImage != null)
            {
                Texture2D texture = (Texture2D)LanguagePic[LanguageIndex];
                if (texture != null)
                {
                    // The pivot is the sprite's centre, and SetNativeSize then resizes the image
                    // to the texture's pixel size.
                    PicImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    PicImage.SetNativeSize();
                }
            }
        }
    }
}
