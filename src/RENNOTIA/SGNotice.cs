/*
 * A notice dialog with a single close button. ShowMessage shows the message and stores an optional
 * close action; closing runs that action, if there is one, and then hides the notice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RENNOTIA;

namespace RENNOTIA
{
    public class SGNotice : SGUIBase<SGNotice>
    {
        SGBulletinComponent mComponent;

        Action actionClose;

        protected override void InitComponent()
        {
            // The notice reads its message Text and close button from SGBulletinComponent.
            mComponent = gameObject.GetComponent<SGBulletinComponent>();
            SetCallback(mComponent.closeBtn, OnClose);
        }

        public void ShowMessage(string msg, Action close = null)
        {
            Visible = true;
            mComponent.Message.text = msg;

            // A null value clears any close action left from an earlier notice.
            actionClose = close;
        }


        public void OnClose()
        {
            if (actionClose != null)
                actionClose();

            Visible = false;
        }


        /// <summary>
        /// The back action behaves like Close after 0.2 seconds, and the IsInvoking check keeps it
        /// to one pending close.
        /// </summary>
        public void DoBack()
        {
            if (!IsInvoking("OnClose"))
                Invoke("OnClose", 0.2f);
        }
    }
}
