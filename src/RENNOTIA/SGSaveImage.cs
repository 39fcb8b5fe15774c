/*
 * Shows a given texture in a framed panel, then a coroutine sizes the frame and captures the
 * screen to a PNG. It waits for that file to appear under the persistent data path and hands it to
 * the SnapShot component to move into the camera roll. It then sets the text language from the
 * current locale, sends two logs and shows a hint. Capture results only reach the log, through
 * static event handlers that are added in InitComponent and removed in Destroy.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RENNOTIA
{
    public class SGSaveImage : SGUIBase<SGSaveImage>
    {
        private SGSaveImageComponent mComponent;

        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGSaveImageComponent>();
            mComponent.ButtonClose.SetCallback(OnClose);

            // These are static events, so every add here is paired with the removal in Destroy;
            // without it a destroyed panel's handlers would stay attached.
            CaptureAndSaveEventListener.onError += onError;
            CaptureAndSaveEventListener.onSuccess += onSuccess;
        }

        protected override void Destroy()
        {
            CaptureAndSaveEventListener.onError -= onError;
            CaptureAndSaveEventListener.onSuccess -= onSuccess;
            base.Destroy();
        }

        private void onError(string error)
        {
            Debug.Log("Error : " + error);
        }

        private void onSuccess(string msg)
        {
            Debug.Log("Success : " + msg);
        }

        /// <summary>
        /// Started only from ShowImage. The first short wait means the sizes read below come after
        /// the texture and SetNativeSize from that call.
        /// </summary>
        IEnumerator saveImageToGarrery()
        {
            yield return new WaitForSeconds(0.1f);

            //  修改尺寸
            RectTransform picrect = mComponent.Picture.GetComponent<RectTransform>();
            RectTransform mainrect = this.gameObject.GetComponent<RectTransform>();

            // The frame is the picture plus a 500 wide and 400 tall margin; a 1000x800 picture
            // gives a 1500x1200 frame.
            mComponent.RealFrame.sizeDelta = new Vector2(picrect.sizeDelta.x + 500, picrect.sizeDelta.y + 400);

            // A 1200-tall frame on a 1080-tall panel shrinks the whole framed picture to 0.66.
            // Otherwise the scale is reset to 1, so a shrink from an earlier picture does not
            // carry over.
            if (mComponent.RealFrame.sizeDelta.y >= mainrect.sizeDelta.y)
            {
                mComponent.PictureFrame.localScale = Vector3.one * 0.66f;
            }
            else
            {
                mComponent.PictureFrame.localScale = Vector3.one;
            }

            //  生成照片并且保存
            DateTime now = DateTime.Now;
            string file = string.Format("Miffy{0}{1}{2}{3}.png", now.Day, now.Hour, now.Minute, now.Second);
            Debug.LogFormat("ShowImage:{0}", file);
            // The capture is written after this call returns, which is why the code waits and then
            // polls for the file under the persistent data path.
            ScreenCapture.CaptureScreenshot(file);

            yield return new WaitForSeconds(0.2f);

            file = System.IO.Path.Combine(Application.persistentDataPath, file);
            // Polls every half second; the move to the camera roll and everything after it run
            // only once the file exists.
            while (!System.IO.File.Exists(file))
            {
                Debug.LogFormat("save image: file {0} not exists, wait 0.5 seconds....", file);
                yield return new WaitForSeconds(0.5f);
            }

            mComponent.SnapShot.MoveImageToCameraRoll(file);

            //  更新语言id
            switch (Singleton<LocalisationManager>.Instance.CurrentLocale.LocaleString)
            {
                case "zh-TW":
                    SGTextConst.Language = ESGLanguage.TW;
                    break;
                case "zh-Hans":
                    SGTextConst.Language = ESGLanguage.CN;
                    break;
                default:
                    SGTextConst.Language = ESGLanguage.EN;
                    break;
            }

            //  统计日志
            SGSingleton<SGServer>.Get.SendLog(LogSave.ACTDRAWOK, Singleton<SGActivityGameData>.Instance.CurrentActivityID + SGSingleton<SGServer>.Get.SpliteContent + Singleton<SGActivityGameData>.Instance.DrawID);
            SGSingleton<SGServer>.Get.SendLog(LogSave.ACTDRAWDOWNLOAD, Singleton<SGActivityGameData>.Instance.CurrentActivityID + SGSingleton<SGServer>.Get.SpliteContent + Singleton<SGActivityGameData>.Instance.DrawID);

            SGUIBase<SGHint>.Get.ShowHint(3000, 2f);
        }

        public void ShowImage(Texture2D texture2D)
        {
            mComponent.Picture.texture = texture2D;
            mComponent.Picture.SetNativeSize();

            // The panel is made active before the coroutine starts, since Unity cannot start a
            // coroutine on an inactive object.
            Visible = true;

            StartCoroutine(saveImageToGarrery());
        }

        public void OnClose()
        {
            // With the default DestroyWhenHide, hiding destroys the panel, which also stops a
            // coroutine still running and triggers the handler removal in Destroy.
            Visible = false;
        }
    }
}
