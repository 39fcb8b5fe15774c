using System;
using UnityEngine;

namespace RENNOTIA
{
    public class IDialogCallBack : AndroidJavaProxy
    {
        private DialogCallback mCallback;
        private DialogCallback mUICallback;

        public IDialogCallBack() : base("com.valrovo.sgandroidutil.IDialogCallBack") { }

        public void onDialogButtonClick(string result)
        {
            Debug.LogFormat("onDialogButtonClick, result is null?{0}", result == null);

            if (mCallback != null && result != null)
            {
                try
                {
                    if (mCallback != null)
                    {
                        mCallback(result);
                    }
                }
                catch (Exception)
                {
                    mCallback("Unity listener callback error ");
                }
            }
        }

        public void SetCallback(DialogCallback callback)
        {
            mCallback = callback;
        }

        public void SetUICallback(DialogCallback callback)
        {
            mUICallback = callback;
        }

        public void ShowMessage(string msg)
        {
            if (mCallback != null)
            {
                mCallback(msg);
            }

            if (mUICallback != null)
            {
                mUICallback(msg);
            }
        }
    }

    public class SGAndroidUtil
    {
#if UNITY_ANDROID
        private IDialogCallBack mListener;
        private AndroidJavaClass mDialogClass;
        private AndroidJavaObject mSGSDK;
        private AndroidJavaObject mMainActivity;
        private AndroidJavaObject mContext;
        private const string mNoSupport = "This platform does not support.";

        public SGAndroidUtil()
        {
            mListener = new IDialogCallBack();

            using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                mMainActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                mContext = mMainActivity.Call<AndroidJavaObject>("getApplicationContext");
            }
            
            mDialogClass = new AndroidJavaClass("com.valrovo.sgandroidutil.SGAndroidUtilAgent");

            Debug.LogFormat("Dialog Main Activity is null:{0}, Context is null:{1}, AD Class is null:{2}",
mMainActivity == null, mContext == null, mDialogClass == null);
        }

        public void ShowDialog(string title, string message,
            string positiveButtonText, string negativeButtonText = "", string neutralButtonText = "")
        {
            SDKCall("showAlertDialog", mMainActivity, title, message,
                positiveButtonText, negativeButtonText, neutralButtonText, mListener);
        }

        public void LaunchWebView(string url)
        {
            SDKCall("launchWebView", mMainActivity, url);
        }

        public void LaunchWebView(string url, string title)
        {
            SDKCall("launchWebView", mMainActivity, url, title);
        }

        public void SetListener(DialogCallback callback)
        {
            if (mListener != null)
            {
                mListener.SetCallback(callback);
            }
        }

        public string GetCountry()
        {
            return SDKCall<string>("getCountry");
        }

        public string GetLanguage()
        {
            return SDKCall<string>("getLanguage");
        }

        public void SDKCall(string method, params object[] param)
        {
            try
            {
                mDialogClass.CallStatic(method, param);
            }
            catch (Exception ex)
            {
                if(mListener != null)
                {
                    mListener.ShowMessage("Unity SDK call error " + ex.ToString());
                }
                Debug.LogFormat("Exception:{0}", ex.ToString());
            }
        }

        public T SDKCall<T>(string method, params object[] param)
        {
            try
            {
                return mDialogClass.CallStatic<T>(method, param);
            }
            catch(Exception ex)
            {
                Debug.LogError(ex);
            }
            return default(T);
        }
#endif
    }
}
