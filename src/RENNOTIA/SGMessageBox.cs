/*
 * A two-button confirmation dialog. ShowMessage shows the message and stores the OK and Cancel
 * actions; pressing either button runs the matching action, if one was given, and then hides the
 * dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RENNOTIA;

namespace RENNOTIA
{
    public class SGMessageBox : SGUIBase<SGMessageBox>
    {
        SGMessageBoxComponent mComponent;

        Action ActionOk;
        Action ActionCancel;

        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGMessageBoxComponent>();

            // The button handlers are wired once, when the component is initialized; each later
            // ShowMessage only swaps the stored actions.
            SetCallback(mComponent.ButtonOk, OnOk);
            SetCallback(mComponent.ButtonCancel, OnCancel);
        }

        public void ShowMessage(string msg, Action yes, Action no = null)
        {
            Visible = true;
            mComponent.Message.text = msg;

            // Actions from an earlier message that has not been answered are replaced, so only the
            // latest caller is notified.
            ActionOk = yes;
            ActionCancel = no;
        }

        public void OnOk()
        {
            if (ActionOk != null)
                ActionOk();

            // The action runs before the dialog hides, so it may open another message box.
            Visible = false;
        }

        public void OnCancel()
        {
            if (ActionCancel != null)
                ActionCancel();

            Visible = false;
        }

        /// <summary>
        /// The back action behaves like Cancel after 0.2 seconds, and the IsInvoking check stops
        /// repeated back presses from queuing more than one cancel.
        /// </summary>
        public void DoBack()
        {
            if (!IsInvoking("OnCancel"))
                Invoke("OnCancel", 0.2f);
        }
    }
}
