/*
 * An activity panel driven by SGActivityGameData's activity list, with one toggle tab per
 * activity. ShowView hides the launcher button, wires the tabs on its first call, and then selects
 * the last unseen activity, or the first one if all have been seen. Selecting a tab marks its
 * activity as seen, records CurrentActivityID and mCurrentIndex, and fills in the title, content,
 * poster and enter button. The back methods close the panel, refresh the main menu's new tag and
 * save the seen flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RENNOTIA;

public class SGActivityView : MonoBehaviour
{
    /// <summary>
    /// SGMainMenuManager sets this when it creates the panel; the back methods call it.
    /// </summary>
    [HideInInspector]public SGMainMenuManager _MainMenuManager;
    [SerializeField]public GameObject SGActivityButton;

    //SGActivityToggle.cs
    [SerializeField]
    private SGActivityToggle[] mActivityToggles;

    //Title
    [SerializeField]
    private Text mTitle;
    //Content
    [SerializeField]
    private Text mContent;
    //Poster
    [SerializeField]
    private Image mPoster;
    //Enter
    [SerializeField]
    private GameObject[] mEnterBtn;
    //垂直畫面
    [SerializeField]
    private GameObject mVerticlePanel;


    //第一次Show這介面，初使化資料
    private bool mIsInitial = false;
    /// <summary>
    /// The index of the selected tab, which OnView uses to pick the activity URL.
    /// </summary>
    private int mCurrentIndex = 0;
    /// <summary>
    /// A poster cache keyed by picture number. Only posters that were found are stored, so a
    /// missing poster is looked up again on every request.
    /// </summary>
    Dictionary<int, Sprite> mPosterDic = new Dictionary<int, Sprite>();
    /// <summary>
    /// This reads the live list count each time.
    /// </summary>
    private int ACTIVITY_COUNT
    {
        get { return Singleton<SGActivityGameData>.Instance.ActivityList.Count; }
    }

    public void ShowView()
    {
        SGActivityButton.SetActive(false);
        gameObject.SetActive(true);

        // Tabs and listeners are set up on the first ShowView only, so each later show does not
        // add another listener.
        if (mIsInitial == false)
        {
            mIsInitial = true;

            //初始化顯示需要的按鈕和顯示時的內容
            for (int i = 0; i < mActivityToggles.Length; ++i)
                mActivityToggles[i].gameObject.SetActive(i < ACTIVITY_COUNT);
            // With a single activity, its tab is hidden as well and that activity is simply shown.
            if (ACTIVITY_COUNT == 1)
            {
                mActivityToggles[0].gameObject.SetActive(false);
            }

            //Toggle
            for (int i = 0; i < ACTIVITY_COUNT; ++i)
            {
                var toggle = mActivityToggles[i];
                toggle.OnChangeState(Singleton<SGActivityGameData>.Instance.ActivityList[i].LookActivity);

                // Copying i into index gives each listener its own index instead of the loop
                // variable's final value.
                int index = i;
                toggle.SGToggle.onValueChanged.AddListener((isSelect) =>
                {
                    OnSelect(isSelect, index, toggle);
                });


            }
        }


        //toggle按照開啟順序，先把Tab調到沒看過按過的活動的狀態
        //如果活動都按過沒有沒看過的，顯示第一個活動能狀態
        bool isHasUnLook = false;
        // The search runs from the end, so with unseen activities at 1 and 3, tab 3 is opened.
        for (int i = ACTIVITY_COUNT - 1; i >= 0; --i)
        {
            if (Singleton<SGActivityGameData>.Instance.ActivityList[i].LookActivity == false)
            {
                isHasUnLook = true;
                SGActivityToggle unseenToggle = mActivityToggles[i];
                unseenToggle.OnChangeState(true);
                // Setting isOn fires the tab's listener when the value changes, which runs
                // OnSelect and marks the activity as seen.
                unseenToggle.SGToggle.isOn = true;
                setActivity(i);
                break;
            }
        }

        // If every activity has been seen, falls back to tab 0; this needs at least one toggle
        // assigned. An empty list leaves the panel without an activity shown.
        if (isHasUnLook == false && ACTIVITY_COUNT > 0)
        {
            SGActivityToggle firstToggle = mActivityToggles[0];
            firstToggle.OnChangeState(true);
            firstToggle.SGToggle.isOn = true;
            setActivity(0);
        }

    }

    public void BackButton()
    {
        CloseView();

        // The new tag is refreshed after closing, so it reflects the seen flags set while the
        // panel was open.
        _MainMenuManager.NotifyActivityNewTag();
        // Saving stores the LookActivity flags changed by OnSelect.
        Singleton<SGActivityGameData>.Instance.Save();
    }

    public void ButtonBackPressed()
    {
        CloseView();

        _MainMenuManager.NotifyActivityNewTag();
        Singleton<SGActivityGameData>.Instance.Save();
    }

    public void CloseView()
    {
        gameObject.SetActive(false);
        SGActivityButton.SetActive(true);
    }

    public void SGActivityBackButtonPressed()
    {
        ButtonBackPressed();
    }


    //設定參加活動的按鈕
    void setEnterButton(int index)
    {
        // mEnterBtn needs two entries: index 0 is shown for Game activities, index 1 for Intro,
        // and Easy or any other kind hides both.
        if (index < Singleton<SGActivityGameData>.Instance.ActivityList.Count && mEnterBtn != null)
        {
            switch (Singleton<SGActivityGameData>.Instance.ActivityList[index].Kind)
            {
                case EActivity.Game:
                    mEnterBtn[0].SetActive(true);
                    mEnterBtn[1].SetActive(false);
                    break;
                case EActivity.Intro:
                    mEnterBtn[0].SetActive(false);
                    mEnterBtn[1].SetActive(true);
                    break;
                case EActivity.Easy:
                default:
                    mEnterBtn[0].SetActive(false);
                    mEnterBtn[1].SetActive(false);
                    break;
            }
        }

    }

    //設定標題和內容
    void setText(int index)
    {
        mTitle.text = Singleton<SGActivityGameData>.Instance.ActivityList[index].Title;
        mContent.text = Singleton<SGActivityGameData>.Instance.ActivityList[index].Content;
    }

    void setActivity(int index)
    {
        setEnterButton(index);
        setText(index);

        // If no poster is found, the previous sprite stays in place.
        Sprite sp = getPoster(Singleton<SGActivityGameData>.Instance.ActivityList[index].PictureNo);
        if (null != sp)
            mPoster.sprite = sp;
    }


    //取活動海報
    Sprite getPoster(int pictureNo)
    {
        if (mPosterDic.ContainsKey(pictureNo) == false)
        {
            // Example: picture number 3 loads "Textures/Activity/ActivityPoster03".
            Sprite sprite = Resources.Load<Sprite>(string.Format("Textures/Activity/ActivityPoster{0:00}", pictureNo));
            if (null != sprite)
                mPosterDic.Add(pictureNo, sprite);
            else
                return null;
        }

        return mPosterDic[pictureNo];
    }

    /// <summary>
    /// Deselect events are ignored; only the newly selected tab updates the state.
    /// </summary>
    public void OnSelect(bool isSelect, int index, SGActivityToggle toggle)
    {
        Debug.LogFormat("OnSelect, isSelct:{0}, index:{1}", isSelect, index);
        if (isSelect)
        {
            toggle.OnChangeState(true);

            mCurrentIndex = index;
            Singleton<SGActivityGameData>.Instance.CurrentActivityID = Singleton<SGActivityGameData>.Instance.ActivityList[index].ID;

            Singleton<SGActivityGameData>.Instance.ActivityList[index].LookActivity = true;
            setActivity(index);

        }
    }

    public void OnJoin()
    {

    }

    public void OnView()
    {
        if(SGNetwork.Get.CheckNetwork())
        {
            // The opened URL is the activity URL, then "?", then the server info string, then the
            // current activity ID.
            SGUSDKCallback.Get.OpenWebViewWithBar(Singleton<SGActivityGameData>.Instance.ActivityList[mCurrentIndex].URL 
                + "?" + SGServer.Get.GetSGServerInfoForActivityURL() 
                + Singleton<SGActivityGameData>.Instance.CurrentActivityID, string.Empty);
        }
        else
        {
            Debug.Log("Not Network");
        }
    }

    /// <summary>
    /// Example: a res of 1536 against the 768 design height scales the vertical panel by 2 in x and
    /// y, keeping z at 1.
    /// </summary>
    public void ScaleByRes(float res)
    {
        float designRes = 768f;
        float changeScale = res / designRes;
        mVerticlePanel.transform.localScale = new Vector3(changeScale,changeScale,1);
    }
}
