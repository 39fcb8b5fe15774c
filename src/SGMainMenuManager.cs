/*
 * Controls the main-menu activity entry. On Start it shows the activity button only if
 * SGActivityGameData allows it, and opens the panel when auto-show is on and the game data asks
 * for it. The panel prefab is loaded and set up the first time it is needed: it gets the button
 * and a link back to this manager, and is scaled to the canvas reference height. The panel calls
 * NotifyActivityNewTag when it closes so the new tag can be updated.
 */
using UnityEngine;
using RENNOTIA;
using UnityEngine.UI;

public class SGMainMenuManager : MonoBehaviour
{
    [HideInInspector]public SGActivityView sgActivityView;

    [SerializeField]
    public Canvas canvas;

    [SerializeField]
    public CanvasScaler canvasScaler;

    [SerializeField]
    private GameObject mActivityNewTag;

    [SerializeField]private GameObject SGActivityButton;

    /// <summary>
    /// The panel opens on Start only when this is set and the game data also asks for it.
    /// </summary>
    [SerializeField]private bool isAutoShow;

    /// <summary>
    /// A Resources path, so the prefab must be under a Resources folder.
    /// </summary>
    public string sgActivityViewPrefabName = "Prefabs/SGActivityPanel";

    void Start()
    {
        //檢查活動按鈕能不能啟用
        SGActivityButton.SetActive(Singleton<SGActivityGameData>.Instance.IsShowActivityButton());

        //活動需要自動開啟的話呈現出來
        if (isAutoShow == true && Singleton<SGActivityGameData>.Instance.IsAutoOpenActivity())
        {
            // The new tag is shown when the panel auto-opens; otherwise it starts hidden.
            mActivityNewTag.SetActive(true);
            TryShowSGActivityView();
        }
        else
            mActivityNewTag.SetActive(false);
    }

    public void TryShowSGActivityView()
    {
        //多點觸碰產生Ｂug
        if (Input.touchCount > 1)
            return;

        // An active panel is just refreshed. Otherwise InitializeSGActivityView creates it, or
        // returns early if it already exists but is hidden, and ShowView then opens it.
        if (sgActivityView != null && sgActivityView.gameObject.activeInHierarchy)
            sgActivityView.ShowView();
        else
        {
            InitializeSGActivityView();
            sgActivityView.ShowView();
        }
        // A click log is sent on every call that gets past the touch check.
        SGSingleton<SGServer>.Get.SendLog(LogSave.ACTBTNCLICK, null);
    }

    void InitializeSGActivityView()
    {
        if (sgActivityView != null)
            return;

        //生出活動UI
        var activityPanelPrefab = Resources.Load<GameObject>(sgActivityViewPrefabName);
        // The panel is created under the canvas so the canvas lays it out and scales it.
        var activityPanel = Instantiate(activityPanelPrefab, canvas.transform);
        activityPanel.name = "SGActivityPanel";
        sgActivityView = activityPanel.GetComponent<SGActivityView>();
        sgActivityView.SGActivityButton = SGActivityButton;
        sgActivityView._MainMenuManager = this;
        sgActivityView.transform.localPosition = Vector3.zero;
        sgActivityView.transform.localScale = Vector3.one;
        // The panel stays inactive until ShowView turns it on.
        sgActivityView.gameObject.SetActive(false);
        //根據裝置縮放
        sgActivityView.ScaleByRes(canvasScaler.referenceResolution.y);
        // Moving the button to the last sibling draws it on top of the new panel.
        SGActivityButton.transform.SetAsLastSibling();
    }

    //由SGActivityView Call過來
    public void NotifyActivityNewTag()
    {
        // The tag stays visible while the game data still reports that the activity should
        // auto-open.
        mActivityNewTag.SetActive(Singleton<SGActivityGameData>.Instance.IsAutoOpenActivity());
    }
}
