/*
 * Lets the player pick a share channel for the clean capture that SGShare writes. Each share
 * button maps its index to a channel kind, then starts polling every half second until
 * ScreenShot2.png exists in persistentDataPath. The first poll that finds the file stops the
 * polling, passes the path to FBShareImage or SGU.ShareScreen, closes the menu and sends an
 * activity log.
 */
using System.IO;
using UnityEngine;
namespace RENNOTIA
{
    public class SGShareMenu : SGUIBase<SGShareMenu>
    {
        SGShareMenuComponent mComponent;
        string mKind;
        public bool IsUseScreenShot = false;

        //------------------------------------
        #region init
        //覆寫 抽象 InitComponent
        protected override void InitComponent()
        {
            mComponent = GetComponent<SGShareMenuComponent>();

            mComponent.ButtonExit.SetCallback(OnExit);
            for (int i = 0; i < mComponent.ButtonShares.Length; i++)
            {
                // Copying i gives each delegate its own index; capturing the loop variable
                // directly would leave every button with ButtonShares.Length.
                int index = i;
                mComponent.ButtonShares[i].SetCallback(delegate () { OnShare(index); });
            }

            //隱藏有 App store 和 Google play 的按鈕
            mComponent.ShareGroups[0].SetActive(false);
            mComponent.ShareGroups[1].SetActive(false);
            mComponent.ShareGroups[2].SetActive(false);
            mComponent.ShareGroups[3].SetActive(false);
            mComponent.ShareGroups[4].SetActive(true);  //fb 分享
        }

        public void OnShare(int index)
        {
            // For example, index 1 selects "timeline", and any index above 3 falls back to
            // "share".
            switch (index)
            {
                case 0:         // wchat friend
                    mKind = "session";
                    break;
                case 1:         // wchat friendcircle
                    mKind = "timeline";
                    break;
                case 2:         // wchat collextion
                    mKind = "favorite";
                    break;
                case 3:         // fb
                    mKind = "fbshare";
                    break;
                default:
                    mKind = "share";
                    break;
            }
            // If the file never appears, polling keeps running; calling OnShare again adds another
            // repeat, and the single CancelInvoke stops them all.
            InvokeRepeating("onWaitGetFile", 0.5f, 0.5f);
        }
        private void onWaitGetFile()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, string.Format("{0}2.png", SGShare.SCREENSHOT_FILENAME));
            Debug.LogFormat("OnShare: image path:{0}", path);
            if (File.Exists(path))
            {
                CancelInvoke("onWaitGetFile");
                if (mKind == "fbshare")
                {
                    SGU.RunExtMethod("FBShareImage", path);
                }
                else
                {
                    SGU.ShareScreen(path, string.Empty, string.Empty, mKind);
                }
                OnExit();
                // The log joins the current activity ID and draw ID with SGServer's separator.
                SGSingleton<SGServer>.Get.SendLog(LogSave.ACTDRAWOK, Singleton<SGActivityGameData>.Instance.CurrentActivityID + SGSingleton<SGServer>.Get.SpliteContent + Singleton<SGActivityGameData>.Instance.DrawID);
            }
            else
            {
                Debug.LogFormat("OnShare: file {0} not exists, wait 0.5 seconds....", path);
            }
        }

        /// exit
        public void OnExit()
        {
            SGShareMenu.Visible = false;
        }

        #endregion init

        //------------------------------------
        #region static API

        #endregion static API
    }
}
