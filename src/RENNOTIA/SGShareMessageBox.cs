/*
 * Asks whether to share before a capture and passes the answer to SGShare through its static
 * IsOpenSGShare flag. ShowMessage stores the key and callback, then shows the box; when
 * CheckShareKey reports the key as done, it runs the callback at once instead. While IsUseShare is
 * false, the callback always runs at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGShareMessageBox : SGUIBase<SGShareMessageBox>
    {
        private SGShareMessageBoxComponent mComponent;
        private static Action mCallback = null;
        private static EShareMessage mMessageKey;
        
        //------------------------------------
        #region init
        //覆寫 抽象 InitComponent
        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGShareMessageBoxComponent>();
            mComponent.ButtonCancel.SetCallback(onCancel);
            mComponent.ButtonShare.SetCallback(onShare);
        }
        #endregion init

        //------------------------------------
        #region static API

        public static void ShowMessage(EShareMessage key, Action callback)
        {
            mCallback = callback;
            mMessageKey = key;
            if (SGShare.CheckShareKey(mMessageKey) == false)
            {
                SGShareMessageBox.Visible = true;
            }
            else
            {
                if (mCallback != null)
                {
                    mCallback();
                }
            }
        }

        #endregion static API

        //------------------------------------
        #region callback
        private void onCancel()
        {
            // Clearing the flag before the callback means any DoScreenShot it triggers is skipped;
            // the key is still recorded as shared.
            SGShare.IsOpenSGShare = false;
            if (mCallback != null)
            {
                mCallback();
            }
            SGShare.CountShare(mMessageKey);
            SGShareMessageBox.Visible = false;
        }
        private void onShare()
        {
            // Setting the flag first lets the callback's capture and SGShare.OnShow go ahead;
            // SGShare.OnHide records the share later.
            SGShare.IsOpenSGShare = true;
            if (mCallback != null)
            {
                mCallback();
            }
            
            SGShareMessageBox.Visible = false;
        }

        #endregion callback

        //------------------------------------
        #region Protected/Private

        #endregion Protected/Private
        //------------------------------------

    }
}
