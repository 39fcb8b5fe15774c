/*
 * Shows a three-button dialog whose save and share actions come from the caller. ShowMessage
 * stores the two actions in static fields and makes the box visible, and InitComponent binds the
 * buttons to handlers that run the stored action, if any, and then hide the box.
 */
namespace RENNOTIA
{
    using UnityEngine;
    using UnityEngine.UI;
    using System;

    public class SGSaveAndShareMessageBox : SGUIBase<SGSaveAndShareMessageBox>
    {
        private SGSaveAndShareMessageBoxComponent mComponent;
        private static Action mSaveCallback = null;
        private static Action mShareCallback = null;

        //------------------------------------
        #region init
        //覆寫 抽象 InitComponent
        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGSaveAndShareMessageBoxComponent>();

            mComponent.ButtonCancel.SetCallback(onCancel);
            mComponent.ButtonSave.SetCallback(onSave);
            mComponent.ButtonShare.SetCallback(onShare);

        }
        #endregion init

        //------------------------------------
        #region static API
        public static void ShowMessage(Action save, Action share)
        {
            // Because these fields are static, a later ShowMessage replaces the actions of an
            // earlier one, and closing the box does not clear them.
            mSaveCallback = save;
            mShareCallback = share;
            SGSaveAndShareMessageBox.Visible = true;
        }
        #endregion static API

        //------------------------------------
        #region callback
        private void onCancel()
        {
            // Cancel hides the box without running either action.
            SGSaveAndShareMessageBox.Visible = false;
        }
        private void onSave()
        {
            if (mSaveCallback != null)
            {
                mSaveCallback();
            }
            SGSaveAndShareMessageBox.Visible = false;
        }
        private void onShare()
        {
            if (mShareCallback != null)
            {
                mShareCallback();
            }
            // Sharing always records the Painting share flag, whatever action was passed in.
            SGShare.CountShare(EShareMessage.Painting);
            SGSaveAndShareMessageBox.Visible = false;
        }

        #endregion callback

        //------------------------------------
        #region Protected/Private

        #endregion Protected/Private
        //------------------------------------

    }
}
