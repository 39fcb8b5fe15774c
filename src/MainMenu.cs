/*
 * Runs the pause and settings menu. Opening it freezes game time, pauses audio and disables the
 * input handler; closing restores them, and the Opened and Closed events are raised around these
 * changes. Awake builds one language toggle per supported locale. Picking a locale updates the SG
 * text language, the label and the shared current locale, and asks a bookshelf loader object to
 * refetch its assets. The drop-down opens and closes through coroutines that share a counter, so
 * only the newest animation runs. The menu also handles music volume with a mute warning, logout,
 * policy pages and the redemption-code panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RENNOTIA;

public class MainMenu : MonoBehaviour
{
    public RectMask2D langDropDownMask;
    public RectTransform langDropDownRect;
    public RectTransform langScrollContentRect;
    public VerticalLayoutGroup langVertLayoutGroup;
    public GameObject langItemPrefab;
    public RectTransform langChevronRect;

    public ToggleGroup dropDownToggleGroup;

    public Slider volumeSlider;
    public Toggle langSelectToggle;
    public Toggle muteToggle;

    public Text selectedLanguageText;
    public Text moreFromText;

    public GameObject checkIfMutePanelPrefab;

    public RectTransform UnderLine;

    public GameObject MainMenuPanel;
    public RedemptionHandler RedemptionHandler;
    public GameObject LogOutBtn;
    public ButtomLayer ButtomLayer;
    public GameObject ContactLayer;

    private Canvas canvas;
    private Camera uiCamera;
    private float fullDropDownHeight;

    /// <summary>
    /// Locale last picked from the drop-down in this menu; it stays null until the first pick.
    /// </summary>
    private LocaleSetting currLocaleSetting;
    /// <summary>
    /// Last music volume seen by VolumeSet, used to detect a change from silent to audible.
    /// </summary>
    private float prevVolume;

    /// <summary>
    /// Each drop-down coroutine increments this when it starts. A running coroutine stops as soon
    /// as the value no longer matches the one it captured, so a newer open or close takes over.
    /// </summary>
    private int dropDownCoroutineID;

    /// <summary>
    /// Fallback row height. Awake replaces it with the item prefab's preferred layout height, and
    /// OpenDropDownCoroutine multiplies it by the row count.
    /// </summary>
    private float langItemHeight = 64.0f;

    public event Action Opened;
    public event Action Closed;

    void Awake()
    {
        Debug.Log("MainMenu::Awake");

        canvas = GetComponentInParent<Canvas>();
        uiCamera = GetComponentInParent<Camera>();
        LayoutElement langItemLayoutElement = langItemPrefab.GetComponent<LayoutElement>();
        langItemHeight = langItemLayoutElement.preferredHeight;

        foreach (LocaleSetting locale in LocalisationManager.Instance.SupportedLocales)
        {
            GameObject newLangItem = Instantiate(langItemPrefab);
            newLangItem.transform.SetParent(langScrollContentRect, false);

            Toggle newLangItemToggle = newLangItem.GetComponent<Toggle>();
            newLangItemToggle.group = dropDownToggleGroup;

            // Only the row for the current locale starts on; the shared ToggleGroup turns the
            // other rows off when one is switched on.
            if (locale == LocalisationManager.Instance.CurrentLocale)
                newLangItemToggle.isOn = true;

            // The locale is copied into a loop-local variable so each listener passes its own
            // row's locale. The new toggle value is ignored, so the call fires whether the row
            // turns on or off, and LangItemToggleValueChanged filters out repeats.
            LocaleSetting tempLocaleSetting = locale;
            newLangItemToggle.onValueChanged.AddListener((value) =>
            {
                LangItemToggleValueChanged(tempLocaleSetting);
            });

            Text newLangItemTextField = newLangItem.GetComponentInChildren<Text>();
            newLangItemTextField.text = locale.Language;
            newLangItemTextField.font = FontManager.Instance.GetFont(locale);
        }

        setUnderlineWidth(LocalisationManager.Instance.CurrentLocale.SystemLanguage);
        selectedLanguageText.font = FontManager.Instance.GetFont(LocalisationManager.Instance.CurrentLocale);
        selectedLanguageText.text = LocalisationManager.Instance.CurrentLocale.Language;
        prevVolume = AudioProperties.Instance.MusicVolume;

        // This subscription lasts for the object's lifetime and is removed only in OnDestroy, so
        // locale changes made elsewhere also reach this menu while it is hidden.
        LocalisationManager.Instance.LocaleChanged += LocalizationChanged;

        if (null != this.ButtomLayer)
            this.setButtomLayer();
    }

    /// <summary>
    /// The logout button shows only when the SDK reports logout support, a user is logged in and
    /// the network check passes. The bottom layer is then hidden if neither of its buttons is
    /// active.
    /// </summary>
    void setupLogoutButton()
    {
        Debug.LogFormat("isSupport logout:{0}", SGU.IsSupport("logout"));

        if (SGU.IsSupport("logout"))
        {
            if (SGData.IsLogin == true && SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                LogOutBtn.SetActive(true);
            }
            else
            {
                LogOutBtn.SetActive(false);
            }
        }
        else if (LogOutBtn != null)
        {
            LogOutBtn.SetActive(false);
        }

        if (null != this.ButtomLayer)
        {
            if (!this.ButtomLayer.RedemptionButton.gameObject.activeSelf && !this.ButtomLayer.LogOutButton.gameObject.activeSelf)
                this.ButtomLayer.gameObject.SetActive(false);
        }
    }

    void setUnderlineWidth(SystemLanguage language)
    {
    }

    void LocalizationChanged(LocaleSetting localeSetting)
    {
        // A null locale does nothing. This happens when CloseDropDownCoroutine runs before any
        // locale was picked here.
        if (localeSetting == null)
            return;

        Debug.LogFormat("MainMenu::LocalisationChanged - Changed to '{0}'", localeSetting.SystemLanguage);
        // Chinese and ChineseSimplified map to CN, ChineseTraditional maps to TW, and every other
        // language falls back to EN.
        switch( localeSetting.SystemLanguage )
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                SGTextConst.Language = ESGLanguage.CN;
                break;
            case SystemLanguage.ChineseTraditional:
                SGTextConst.Language = ESGLanguage.TW;
                break;
            default:
                SGTextConst.Language = ESGLanguage.EN;
                break;
        }
        selectedLanguageText.font = FontManager.Instance.GetFont(localeSetting);
        // The label text comes from the manager's current locale, while the font comes from the
        // argument.
        selectedLanguageText.text = LocalisationManager.Instance.CurrentLocale.Language;
        setUnderlineWidth(localeSetting.SystemLanguage);
        Debug.LogFormat("MainMenu::LocalisationChanged - SelectedLanguage Text: '{0}'. Font: '{1}'.", selectedLanguageText.text, selectedLanguageText.font.name);
        
        // The loader is looked up by name on each call. If it exists it receives a fetchAssets
        // message; if not, nothing happens.
        GameObject bookShelfAssetLoader = GameObject.Find("BookShelfAssetLoader");
        if (bookShelfAssetLoader != null)
            bookShelfAssetLoader.SendMessage("fetchAssets");
    }

    void setButtomLayer()
    {
        // The contact layer is always shown. The redemption button follows the server flag, and
        // the whole bottom layer hides when neither button ends up active.
        this.ContactLayer.SetActive(true);

        //ボタン群
        if (SGSingleton<SGServer>.Get.IsRedemptionCodeOpen)
        {
            this.ButtomLayer.RedemptionButton.gameObject.SetActive(true);
        }
        else
        {
            this.ButtomLayer.RedemptionButton.gameObject.SetActive(false);
        }

        if (this.ButtomLayer.RedemptionButton.gameObject.activeSelf || this.ButtomLayer.LogOutButton.gameObject.activeSelf)
        {
        }
        else
        {
            this.ButtomLayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void CloseDialog()
    {
        Dismiss();
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void OpenDialog()
    {
        // Opening is refused while a drag is in progress. Activating the object runs OnEnable,
        // which pauses the game before Opened is raised.
        DragManager dragManager = DragManager.GetInstance();
        if (dragManager != null && dragManager.IsDragging)
            return;

        gameObject.SetActive(true);

        if (this.Opened != null)
        {
            this.Opened();
        }
    }

    public void SendToBack()
    {
        DragManager dragManager = DragManager.GetInstance();
        if (dragManager != null && dragManager.IsDragging)
            return;
        
        // Becoming the last sibling makes UGUI draw this menu after, and so over, its siblings.
        // Like OpenDialog, this is ignored during a drag.
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        if (rectTransform != null)
            rectTransform.SetAsLastSibling();
    }

    void OnEnable()
    {
        Debug.Log("MainMenu::OnEnable");
        // Pausing the listener and setting the time scale to zero freezes the game while the menu
        // is open. This is why the drop-down animations measure real time.
        AudioListener.pause = true;

        // With a zero duration the animation loop is skipped, so the drop-down snaps shut at once
        // and the chevron resets.
        CloseDropDownMenu(0.0f);
        langSelectToggle.isOn = false;

        setupLogoutButton();

        volumeSlider.value = AudioProperties.Instance.MusicVolume;

        Time.timeScale = 0.0f;

        // Escape closes the menu through Dismiss. OnDisable removes this handler and re-enables
        // input, pairing each enable with a disable.
        UIGlobalInteractions.Instance.OnPressedEscape += Dismiss;

        InputHandler inputHandler = InputHandler.GetInstance();
        if (inputHandler != null)
            inputHandler.enabled = false;

        // Refreshes the SG text language and the label from the current locale each time the menu
        // opens.
        LocalizationChanged(LocalisationManager.Instance.CurrentLocale);
    }

    void Dismiss()
    {
        // Deactivating the object runs OnDisable, which unpauses audio and time, before Closed is
        // raised.
        gameObject.SetActive(false);

        if (this.Closed != null)
        {
            this.Closed();
        }
    }

    void OnDisable()
    {
        Debug.Log("MainMenu::OnDisable");
        AudioListener.pause = false;

        Time.timeScale = 1.0f;

        UIGlobalInteractions.Instance.OnPressedEscape -= Dismiss;

        InputHandler inputHandler = InputHandler.GetInstance();
        if (inputHandler != null)
            inputHandler.enabled = true;
    }

    void OnDestroy()
    {
        Debug.Log("MainMenu::OnDestroy");
        LocalisationManager.Instance.LocaleChanged -= LocalizationChanged;
    }

    public void LangSelectToggleValueChanged(bool isOn)
    {
        if (isOn)
            OpenDropDownMenu(0.5f);
        else
            CloseDropDownMenu(0.3f);
    }

    public void LangItemToggleValueChanged(LocaleSetting localeSetting)
    {
        Debug.LogFormat("MainMenu::LangItemToggleValueChanged - Language Changed: '{0}'.", localeSetting.Language);

        // Calls with the locale already chosen do nothing. For a new locale, the drop-down toggle
        // is switched off, the choice is recorded and the UI refreshed, all before the shared
        // current locale is set.
        if (currLocaleSetting != localeSetting)
        {
            langSelectToggle.isOn = false;
            currLocaleSetting = localeSetting;
            LocalizationChanged(currLocaleSetting);
            LocalisationManager.Instance.CurrentLocale = localeSetting;
        }
    }

    public void MusicToggleClicked()
    {
        // Here an on mute toggle means sound is on: on restores volume 0.7, and off sets it to 0.
        volumeSlider.value = muteToggle.isOn ? 0.7f : 0f;
        VolumeSet();
    }

    public void VolumeSliderValueChanged(float v)
    {
        // Keeps the toggle in step with the slider, on for any volume above zero, and applies the
        // volume immediately while dragging.
        muteToggle.isOn = v > 0;
        AudioProperties.Instance.MusicVolume = v;
    }

    public void VolumeSliderEndDrag()
    {
        // The mute-warning check runs only when a drag ends, not on every value change.
        VolumeSet();
    }

    public void OnLogout()
    {
        // Shows a confirmation with text 1319 and passes the SDK's logout as the message box
        // action.
        RENNOTIA.SGUIBase<SGMessageBox>.Get.ShowMessage(SGTextConst.S(1319), SGSingleton<SGUSDKCallback>.Get.SGLogout, null);
    }

    public void OnPrivacyPolicy()
    {
        // The page opens only after the parental lock passes. The URL template is filled with cn
        // or en, and the title is chosen by the China-version flag.
        IAPView.GetInstance().OpenURLParentLock(() =>
        {
            string lLanguage = SGData.IsChinaVersion ? "cn" : "en";
            string lURL = string.Format(SGPrivacyPolicy.LOCAL_PRIVACY_POLICY, lLanguage);

            string lTitle = SGData.IsChinaVersion ? "隐私政策" : "Privacy Policy";
            SGSingleton<SGUSDKCallback>.Get.OpenWebViewWithBar(lURL, lTitle);
        });
    }

    public void OnUserServices()
    {
        IAPView.GetInstance().OpenURLParentLock(() =>
        {

            string lLanguage = SGData.IsChinaVersion ? "cn" : "en";
            string lURL = string.Format(SGPrivacyPolicy.LOCAL_USERSERVICE, lLanguage);

            string lTitle = SGData.IsChinaVersion ? "用户服务协议" : "Terms of Use";
            SGSingleton<SGUSDKCallback>.Get.OpenWebViewWithBar(lURL, lTitle);
        });
    }

    public void OnRedemptionCode()
    {
        RedemptionHandler.OpenPanel(true);
        MainMenuPanel.SetActive(false);
        // Removing the handler before adding it keeps at most one OnFade subscription, however
        // often the panel is opened.
        IAPManager.Instance.OnUnlockedFreemium -= OnFade;
        IAPManager.Instance.OnUnlockedFreemium += OnFade;
    }

    /// <summary>
    /// リデンプションの作用するとき
    /// </summary>
    public void OnFade()
    {
        // When the redemption panel is showing, the main panel is restored, the redemption panel
        // is hidden and the handler is removed. In either case the whole menu closes, which runs
        // OnDisable.
        if (RedemptionHandler.gameObject.activeInHierarchy == true)
        {
            gameObject.SetActive(false);
            MainMenuPanel.SetActive(true);
            RedemptionHandler.OpenPanel(false);
            IAPManager.Instance.OnUnlockedFreemium -= OnFade;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void VolumeSet()
    {
        Debug.Log("VolumeSet: " + AudioProperties.Instance.MusicVolume);

        // Warns only on a change from silent to audible. Going from 0 to 0.7 opens the dialog;
        // going from 0.3 to 0.7 does not.
        if (prevVolume == 0 && AudioProperties.Instance.MusicVolume > 0)
        {
            DisplayMuteSettingsWarning();
        }

        prevVolume = AudioProperties.Instance.MusicVolume;
    }

    private void DisplayMuteSettingsWarning()
    {
        InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("CheckIfMute"), true);
    }

    private void OpenDropDownMenu(float duration)
    {
        StartCoroutine(OpenDropDownCoroutine(duration));
    }

    private void CloseDropDownMenu(float duration)
    {
        StartCoroutine(CloseDropDownCoroutine(duration));
    }

    private System.Collections.IEnumerator OpenDropDownCoroutine(float duration)
    {
        dropDownCoroutineID++;
        int internalID = dropDownCoroutineID;

        const float menuPadding = 15.0f;
        const float maskPadding = 15.0f;

        // The menu grows at most to the mask's canvas-space height plus 15. Example: 5 rows of 64
        // give 388; with the mask at y 300 the limit is 315, so the mask targets 315-30 = 285.
        float maxMenuHeight = GetCanvasPos(langDropDownMask.rectTransform).y + menuPadding;
        float menuHeight = Mathf.Min(langScrollContentRect.childCount * langItemHeight + 68, maxMenuHeight);
        langDropDownRect.sizeDelta = new Vector2(0.0f, menuHeight);

        float startDropDownHeight = langDropDownMask.rectTransform.sizeDelta.y;
        float targetDropDownHeight = menuHeight - maskPadding * 2;
        
        float time = 0.0f;
        float startAngle = langChevronRect.localEulerAngles.z;
        float targetAngle = 180.0f;

        // Elapsed time uses realtimeSinceStartup because the time scale is zero while the menu is
        // open.
        float initTime = Time.realtimeSinceStartup;
        while(time < duration && dropDownCoroutineID == internalID)
        {
            float t = QuadOut(time, 0, 1, duration);
            langDropDownMask.rectTransform.sizeDelta = new Vector2(0.0f, Mathf.Lerp(startDropDownHeight, targetDropDownHeight, t));
            langChevronRect.localEulerAngles = Vector3.back * Mathf.Lerp(startAngle, targetAngle, t);

            yield return null;
            time = Time.realtimeSinceStartup - initTime;
        }

        // A superseded coroutine skips the final snap, so it does not overwrite the newer
        // animation.
        if (dropDownCoroutineID == internalID)
        {
            langDropDownMask.rectTransform.sizeDelta = new Vector2(0.0f, targetDropDownHeight);
            langChevronRect.localEulerAngles = Vector3.back * targetAngle;
        }
    }

    private System.Collections.IEnumerator CloseDropDownCoroutine(float duration)
    {
        dropDownCoroutineID++;
        int internalID = dropDownCoroutineID;
        
        float startDropDownHeight = langDropDownMask.rectTransform.sizeDelta.y;
        float targetDropDownHeight = 0.0f;
        
        float time = 0.0f;
        float startAngle = langChevronRect.localEulerAngles.z;
        float targetAngle = 0.0f;

        float initTime = Time.realtimeSinceStartup;
        while (time < duration && dropDownCoroutineID == internalID)
        {
            time += Time.deltaTime;
            float t = QuadOut(time, 0, 1, duration);
            langDropDownMask.rectTransform.sizeDelta = new Vector2(0.0f, Mathf.Lerp(startDropDownHeight, targetDropDownHeight, t));
            langChevronRect.localEulerAngles = Vector3.back * Mathf.Lerp(startAngle, targetAngle, t);

            yield return null;
            time = Time.realtimeSinceStartup - initTime;
        }

        if (dropDownCoroutineID == internalID)
        {
            langDropDownMask.rectTransform.sizeDelta = new Vector2(0.0f, targetDropDownHeight);
            langChevronRect.localEulerAngles = Vector3.back * targetAngle;
        }

        // This runs even when the close was superseded; with no locale picked yet it returns at
        // once.
        LocalizationChanged(currLocaleSetting);
    }

    private Vector2 GetCanvasPos(RectTransform rect)
    {
        Vector2 vec = RectTransformUtility.WorldToScreenPoint(uiCamera, rect.transform.position);
        // Dividing by the canvas scale factor turns a screen point into canvas units.
        return vec / canvas.scaleFactor;
    }

    private float QuadOut(float t, float startValue, float changeInValue, float d)
    {
        // Quadratic ease-out: t is normalised, then -c*t*(t-2)+b is returned. With c 1 and b 0,
        // halfway gives 0.75 and the end gives 1, so the motion slows near the finish.
        t /= d;
        return -changeInValue * t * (t - 2) + startValue;
    }
}
