/*
 * Persistent singleton that holds a show and a hide callback supplied through SetNotification.
 * ShowUINotification and HideUINotification call them when set and do nothing before that. OnInit
 * keeps the object, and with it the callbacks, across scene loads.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RENNOTIA
{
    public class SGUINotification : UISingleton<SGUINotification>
    {
        private UnityAction mShowSDKUINotification;
        private UnityAction mHideSDKUINotification;

        protected override void OnInit()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void SetNotification(UnityAction show, UnityAction hide)
        {
            // Replaces any earlier pair; passing null disables that side.
            mShowSDKUINotification = show;
            mHideSDKUINotification = hide;
        }

        public void ShowUINotification()
        {
            if (mShowSDKUINotification != null)
            {
                mShowSDKUINotification();
            }
        }

        public void HideUINotification()
        {
            if (mHideSDKUINotification != null)
            {
                mHideSDKUINotification();
            }
        }
    }
}
