/*
 * Presents a captured screenshot with a per-activity message and lets the player capture a clean
 * copy for sharing. DoScreenShot writes a capture only while the static IsOpenSGShare flag is set,
 * and OnShow fills the panel only under that flag, reading ScreenShot.png back from
 * persistentDataPath. The static mMessageKey picks which message image is shown and which
 * PlayerPrefs share flag OnHide records. Pressing share captures ScreenShot2.png and opens
 * SGShareMenu, which waits for that file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{

    public class SGShare : SGUIBase<SGShare>
    {
        public const string SCREENSHOT_FILENAME = "ScreenShot";
        SGShareComponent mComponent;
        static GameObject mMenuButton = null;
        static GameObject mIAPButton = null;

        Dictionary<EShareMessage, int> mMessageKeyDic; //訊息對照
        static EShareMessage mMessageKey; //訊息
        
        public static GameObject MenuButton
        {
            get
            {
                // Found by name on first use and cached; Unity's null check re-runs the search
                // once the cached object is destroyed, and GameObject.Find returns only active
                // objects.
                if (mMenuButton == null)
                {
                    mMenuButton = GameObject.Find("MenuButton");
                }
                return mMenuButton;
            }
        }

        public static GameObject IAPButton
        {
            get
            {
                if (mIAPButton == null)
                {
                    mIAPButton = GameObject.Find("IAPButton");
                }
                return mIAPButton;
            }
        }

        public static bool IsUseShare
        {
            get {
                // Hard-wired to false, so CheckShareKey is true for every key, and
                // DoScreenShotAction, DoScreenShotEx and ShowShare exit without effect.
                return false;
            }
        }

        /// <summary>
        /// Gates both DoScreenShot and OnShow; callers set it just before capturing or showing the
        /// panel.
        /// </summary>
        public static bool IsOpenSGShare
        {
            get;
            set;
        }

        //------------------------------------
        #region init
        //覆寫 抽象 InitComponent
        protected override void InitComponent()
        {
            mComponent = GetComponent<SGShareComponent>();

            mComponent.ButtonExit.SetCallback(OnExit);
            mComponent.ButtonShare.SetCallback(OnShare);
            mMenuButton = GameObject.Find("MenuButton");
            mIAPButton = GameObject.Find("IAPButton");


            // Maps each message key to its index in ImageMessage; a key missing here makes OnShow
            // throw when it looks the key up.
            mMessageKeyDic = new Dictionary<EShareMessage, int>();
            mMessageKeyDic.Add(EShareMessage.Painting, 0);
            mMessageKeyDic.Add(EShareMessage.Story, 1);
            mMessageKeyDic.Add(EShareMessage.Baking, 2);
            mMessageKeyDic.Add(EShareMessage.Buildingblocks, 3);

            mComponent.ImageLogo.gameObject.SetActive(false);
            mComponent.ImageLogo_TW.gameObject.SetActive(true);

			mComponent.ImageMiffyLogo.sprite = mComponent.SpriteMiffy_Org;

        }
        protected override void OnShow()
        {
            if(IsOpenSGShare)
            {//開啟分享
                // Input stays disabled while the panel is up and is restored in OnHide; the flag
                // is cleared, so a later show without a new capture leaves the panel unchanged.
                if (null != InputHandler.GetInstance()) InputHandler.GetInstance().enabled = false;
                IsOpenSGShare = false;
                SetViewMode(true);
                mComponent.ScreenShot.texture = getScreenShot();
                mComponent.ScreenShot.SetNativeSize();


                // For example, mMessageKey Baking gives 2, so only ImageMessage[2] stays active.
                int sindex = mMessageKeyDic[mMessageKey];
                for (int i = 0; i < mComponent.ImageMessage.Length; i++)
                {
                    mComponent.ImageMessage[i].gameObject.SetActive(sindex == i);
                }
                StartCoroutine(resizePicture());

            }
            
        }

        IEnumerator resizePicture()
        {
            // After 0.3 seconds the screenshot is stretched to this panel's rect, replacing the
            // native size set in OnShow.
            yield return new WaitForSeconds(0.3f);
            RectTransform picrect = mComponent.ScreenShot.GetComponent<RectTransform>();
            RectTransform mainrect = this.gameObject.GetComponent<RectTransform>();
            picrect.sizeDelta = mainrect.rect.size;
        }

        protected override void OnHide()
        {
            if (null != InputHandler.GetInstance()) InputHandler.GetInstance().enabled = true;
            // Every hide records the current key as shared, whether or not the player pressed
            // share.
            CountShare(mMessageKey);
            base.OnHide();
        }

        #endregion init
        void SetViewMode(bool isView)
        {
            mComponent.ButtonExit.gameObject.SetActive(isView);
            mComponent.ButtonShare.gameObject.SetActive(isView);
            mComponent.ImageQRCode.gameObject.SetActive(false);
        }

        //取得 某項分享 key
        static string getShareKey(EShareMessage key)
        {
            // For example, EShareMessage.Story becomes the PlayerPrefs key "shareStory";
            // CountShare stores 1 there, and repeat shares just overwrite it.
            return string.Format("share{0}", key.ToString());
        }
        
        public static bool CheckShareKey(EShareMessage key)
        {
            //不開放成就分享功能
            if(!SGShare.IsUseShare)
            {
                return true;
            }
            return false;
        }

        public static void CountShare(EShareMessage key)
        {
            string shareKey = getShareKey(key);
            PlayerPrefs.SetInt(shareKey, 1);
        }

        Texture2D getScreenShot()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, string.Format("{0}.png", SCREENSHOT_FILENAME));
            byte[] bytedata = System.IO.File.ReadAllBytes(path);
            // The screen-sized RGB24 size is provisional, since LoadImage resizes the texture to
            // the PNG; a missing file throws from ReadAllBytes.
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.LoadImage(bytedata);
            texture.Apply();
            return texture;
        }
        
        public static IEnumerator DoScreenShotAction(EShareMessage key, Action before, Action after)
        {
            Debug.LogFormat("DoScreenShotAction, key:{0}", key);
            if (SGShare.IsUseShare)
            {
                mMessageKey = key;
                if (CheckShareKey(key) == false)
                {
                    if (before != null)
                    {
                        before();
                    }

                    // DoScreenShot captures only if IsOpenSGShare was already set, for example by
                    // SGShareMessageBox.onShare; the after action runs at the end of the frame.
                    DoScreenShot();
                    
                    yield return new WaitForEndOfFrame();

                    if (after != null)
                    {
                        after();
                    }
                }
            }
        }

        public static IEnumerator DoScreenShotEx(EShareMessage key, Action before, Action after)
        {
            if (SGShare.IsUseShare)
            {
                mMessageKey = key;
                if (before != null)
                {
                    before();
                }

                // Clearing the flag right after the call is enough, because DoScreenShot checks it
                // synchronously.
                IsOpenSGShare = true;
                DoScreenShot();
                IsOpenSGShare = false;

                yield return new WaitForEndOfFrame();

                if (after != null)
                {
                    after();
                }
            }
        }

        public static void DoScreenShot(string no = "")
        {
            if (IsOpenSGShare == false)
            {
                return;
            }

            // An empty no gives "ScreenShot.png", which getScreenShot reads; "2" gives
            // "ScreenShot2.png", which SGShareMenu waits for.
            string iName = string.Format("{0}{1}.png", SCREENSHOT_FILENAME, no);

            Debug.Log(iName);
            ScreenCapture.CaptureScreenshot(iName);
        }

        public static void ShowShare()
        {
            if (SGShare.IsUseShare == false)
            {
                return;
            }
            if (CheckShareKey(mMessageKey) == true)
            {
                return;
            }
            SGShare.Visible = true;
        }

        public void OnExit()
        {
            SGShare.Visible = false;
        }

        public void OnShare()
        {
            StartCoroutine(OnShareScreenShot());
        }
        IEnumerator OnShareScreenShot()
        {
            // The buttons are hidden so they stay out of the capture, which Unity takes at the end
            // of the frame; that is why they return only after WaitForEndOfFrame.
            SetViewMode(false);

            IsOpenSGShare = true;
            DoScreenShot("2");
            yield return new WaitForEndOfFrame();
            IsOpenSGShare = false;

            SetViewMode(true);

            SGShareMenu.Visible = true;
        }

    }
}
