using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace RENNOTIA
{
    /// <summary>
    /// Web requests of the SDK layer: reachability, form posts and the news list.
    /// </summary>
    public class SGNetwork : SGSingleton<SGNetwork>
    {
        protected override void OnInit()
        {
            // Requests in flight survive scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public bool CheckNetwork()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Posts the form; the callback (if any) gets ok = the request had no error.
        /// </summary>
        public void CommamdUserData(string url, WWWForm form, UnityWebRequestAction action)
        {
            StartCoroutine(postForm(url, form, action));
        }

        IEnumerator postForm(string url, WWWForm form, UnityWebRequestAction action)
        {
            using (UnityWebRequest www = UnityWebRequest.Post(url, form))
            {
                yield return www.SendWebRequest();

                bool ok = !www.isNetworkError && !www.isHttpError && string.IsNullOrEmpty(www.error);
                if (!ok)
                {
                    SGDebugger.Debugger("SGNetwork: " + url + " - " + www.error);
                }
                if (action != null)
                {
                    action(ok, www);
                }
            }
        }

        /// <summary>
        /// Asks the SDK server for the news; the list goes to the user center's news page.
        /// </summary>
        public void SendNews(string gameKey)
        {
            WWWForm form = new WWWForm();
            form.AddField("gamekey", gameKey ?? string.Empty);
            form.AddField("language", SGData.Language);
            CommamdUserData(sdkServer + API_SDK.News, form, (ok, www) =>
            {
                SGNews news = ok ? JsonConvertWrapper.DeserializeObject<SGNews>(www.downloadHandler.text) : null;
                if (news != null && SGUIBase<UIUserCenter>.Visible)
                {
                    SGUIBase<UIUserCenter>.Get.ShowNews(news);
                }
            });
        }

        /// <summary>
        /// The SDK server SGUSDKCallback copied from the SGSDKConst asset, ending with "/".
        /// </summary>
        string sdkServer
        {
            get
            {
                string server = !SGData.IsChinaVersion ? global::SGSDKConst.GameServer
                    : SGData.IsRelease ? global::SGSDKConst.GameServer_China : global::SGSDKConst.GameServer_China_Debug;
                return (server ?? string.Empty).TrimEnd('/') + "/";
            }
        }
    }
}
