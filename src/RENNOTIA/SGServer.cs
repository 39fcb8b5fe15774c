/*
 * Sets up and persists one scene-surviving server client that loads the game id and release flag
 * from a config asset, then builds the member record and the request handler and runs the startup
 * requests in order: clear a stored id whose prefix does not match the environment, resend pending
 * logs, fetch an id, check the redemption-code switch, fetch version data and post old logs. Game
 * code then reaches the handler through this class to send logs, forward payments, build promo and
 * share URLs and read announcements and activities. The handler reports back through public
 * callback methods that raise events. A shared timer measures the seconds between SetTimer and a
 * shop or activity time log. Methods that dereference memberInfo or serverHandler without a null
 * check need serverInit to have run first.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

namespace RENNOTIA
{
    public class SGServer : SGSingleton<SGServer>
    {

        /// <summary>
        /// Static so any code can read it; set from the config asset and inserted into the
        /// cross-promo and share URLs.
        /// </summary>
        public static string gameid;

        /// <summary>
        /// Separator for activity draw log data: "12&lt;::&gt;3" splits into actid "12" and drawid
        /// "3"; none of its characters are regex metacharacters, so Regex.Split treats it
        /// literally.
        /// </summary>
        [HideInInspector]
        public string SpliteContent = "<::>";

        /// <summary>
        /// Becomes true only inside serverInit, so a config without a game id leaves it false and a
        /// later OnInit tries the setup again.
        /// </summary>
        private bool isInit = false;

        [SerializeField]
        private SGMemberInfo memberInfo;
        /// <summary>
        /// Created in serverInit alongside memberInfo and handed that record on most calls.
        /// </summary>
        private SGServerHandler serverHandler;

        // server時間用
        private bool isTiming = false;
        /// <summary>
        /// Seconds accumulated while isTiming is true; reset by SetTimer and read by the shop and
        /// activity time logs.
        /// </summary>
        private float time = 0f;

        // 是否已经发送过登录log
        private bool sendlogin = false;

        // store在活動列表前測試用 過幾個update後觸發 請求活動后再觸發Action事件開始活動
        public Action GetActivityInfo;

        /// <summary>
        /// Only OpenRedemptionCode sets this to true; nothing here sets it back to false.
        /// </summary>
        public bool IsRedemptionCodeOpen { get; private set; }
        public event Action<string> GetRedemptionCodeCallBack;
        public event Action<string> GetFreeForLimitedTimeCallBack;

        void Awake()
        {
            // Keeps the object across scene loads so the timer, the login-sent flag and the
            // handler survive.
            DontDestroyOnLoad(this.gameObject);
        }

        private void Update()
        {
            if (isTiming)
            {
                // Unscaled delta keeps the view timer running even when Time.timeScale is zero.
                time += Time.unscaledDeltaTime;
            }
            
        }

        protected override void OnInit()
        {
            if (isInit == false)
            {
                // The China flag is set before SetGameId because serverInit calls
                // checkSGIdCorrectness, which reads it.
                SetIsChinaVersion();
                SetGameId();
            }
        }

        public void SetGameId()
        {
            // Resources.Load returns null when the asset is missing, and then nothing is set up
            // and nothing is logged.
            SGSDKConst sgSDKConst = Resources.Load<SGSDKConst>("SGSDKConst");

            if (sgSDKConst)
            {
                if (!string.IsNullOrEmpty(sgSDKConst.GameId))
                {
                    gameid = sgSDKConst.GameId;
                    // The config can only switch release mode on: if SGData.IsRelease is already
                    // true, it stays true whatever the asset says.
                    if (SGData.IsRelease == false)
                    {
                        SGData.IsRelease = sgSDKConst.IsRelease;
                    }

                    SGDebugger.Debugger("SGServer: InitializeSGServer, connect to formal server(是否連接到正式服): " + SGData.IsRelease);
                    if (SGData.IsRelease == false)
                    {
                        SGUIBase<SGHint>.Get.ShowHint("Staging!", 2);
                    }
                    // Startup requests run only when a game id was found.
                    serverInit();
                }
                else
                {
                    Debug.LogError("SGBuildConfig didn't set GameId for SGServer!!");
                }
            }
        }

        public void SetIsChinaVersion()
        {
            SGData.IsChinaVersion = true;
        }

        private void serverInit()
        {
            memberInfo = new SGMemberInfo();
            serverHandler = new SGServerHandler();

            isInit = true;

            // Runs before GetSGId so that an id from the wrong environment is cleared first, and
            // GetSGId then asks for a new one instead of keeping it.
            checkSGIdCorrectness(memberInfo.SGId);

            serverHandler.Check_UnSend_Logs();

            // Get SGID
            GetSGId();

            // Get RedemptionCode
            CheckRedemptionCodeOpen();

            // 檢查版本資料
            GetSGVersionInfo();

            serverHandler.PostOldLogSave(memberInfo);
        }

        private void OnApplicationFocus(bool focus)
        {
            SGDebugger.Debugger("SGServer OnApplicationFocus!");

            if (focus)
            {
                // Posting only happens when the handler has old logs loaded.
                if (serverHandler != null && serverHandler.oldLogs_saved != null)
                {
                    SGDebugger.Debugger("SGServer OnApplicationFocus and Old log class != null.");
                    serverHandler.PostOldLogSave(memberInfo);
                }
            }
        }

        private void OnApplicationQuit()
        {
            if(serverHandler != null)
            {
                // Gives the handler a final chance to store its logs as the app exits; skipped if
                // init never ran.
                serverHandler.Save_Logs_In_PlayerPref();
            }
        }

        public void GetSGId()
        {
            SGDebugger.Debugger("SGServer GetSGId Start!");

            // A request goes out only when no id is stored yet.
            if (!memberInfo.HasSGId)
            {
                serverHandler.GetSGId(memberInfo);
            }
            else
            {
                SGDebugger.Debugger("SGServer GetSGId: SGServer: Already has SGId: " + memberInfo.SGId);
            }
        }

        public void SetSGId(string _sgid)
        {
            Debug.LogWarning("SGServer SetSGId Start! " + _sgid);

            // An id that is already stored is kept; clear it with SGId_Clear before setting
            // another.
            if (!memberInfo.HasSGId)
            {
                memberInfo.SetSGId(_sgid);
            }
            else
            {
                SGDebugger.Debugger("SGServer SetSGId: SGServer: Already has SGId!");
            }
        }

        /// <summary>
        /// Turns each log kind into a flat key/value string array, for example {"productid", "p1"},
        /// or null for kinds without data. Every early return skips the post entirely.
        /// </summary>
        public void SendLog(LogSave _title, string _data = null)
        {
            string[] _parameter = null;
            switch (_title)
            {
                case LogSave.LOGIN:
                    // The flag lives only in memory, so the login log goes out once per app run.
                    if(sendlogin == false)
                    {
                        if (_data != null)
                        {
                            _parameter = new string[] { "productid", _data };
                        }
                        sendlogin = true;
                    }
                    else
                    {
                        Debug.LogWarning(this.name + " already send login log!");
                        return;
                    }
                    break;
                case LogSave.INSTALL:
                    // The data goes into the array unchecked, so a null argument becomes a null
                    // value.
                    _parameter = new string[] { "wsgid", _data };
                    break;
                case LogSave.SHOPCLICK:
                    // The shop-click log starts the view timer and is posted with no parameters.
                    SetTimer();
                    break;
                case LogSave.SHOPTIME:
                case LogSave.ACTTIME:
                    // Stops the timer but keeps its value: after SetTimer and 12.5 seconds,
                    // viewtime is sent as "12.5".
                    isTiming = false;

                    if (time == 0)
                    {
                        Debug.LogError("SGServer can't get shop time!");
                        return;
                    }
                    _parameter = new string[] { "viewtime", time.ToString() };
                    break;
                case LogSave.FREEPAYCHECK:
                    int _check;
                    try
                    {
                        // Text that is not a number makes this return without posting.
                        _check = Int32.Parse(_data);
                    }
                    catch (FormatException)
                    {
                        Debug.LogError("SGServer Unable to parse " + _data);
                        return;
                    }

                    // Zero is rejected; "2" is sent as checktype "2".
                    if (_check != 0)
                    {
                        _parameter = new string[] { "checktype", _data };
                    }
                    else
                    {
                        Debug.LogError("SGServer can't get correct free check type!");
                        return;
                    }
                    break;
                case LogSave.SHOPITEMCLICK:
                    _parameter = new string[] { "productid", _data };
                    break;
                case LogSave.ACTENTER:
                    _parameter = new string[] { "actid", _data };
                    break;
                case LogSave.ACTDRAWOK:
                case LogSave.ACTDRAWDOWNLOAD:
                    if (_data.Contains(SpliteContent) == false)
                    {
                        Debug.LogError(this.name + ": Send Log with title {" + _title + "} miss data. actid or drawid. ");
                        return;
                    }
                    else
                    {
                        string[] act_draw = Regex.Split(_data, SpliteContent);
                        // Exactly one separator is required: "1<::>2<::>3" gives three parts and
                        // is rejected.
                        if (act_draw.Length == 2)
                        {
                            _parameter = new string[] { "actid", act_draw[0], "drawid", act_draw[1] };
                        }
                        else
                        {
                            Debug.LogError(this.name + ": Send Log with title {" + _title + "} miss data. actid or drawid. ");
                            return;
                        }
                    }
                    break;
                case LogSave.ADClick:
                    // Null or empty click game id means no log is sent.
                    if (string.IsNullOrEmpty(_data))
                    {
                        // 非找加密的廣告游戏, 不予發送log
                        return;
                    }
                    else
                    {
                        _parameter = new string[] { "clickgameid", _data };
                    }
                    break;
            }
            SGDebugger.Debugger("SGServer log title: " + _title + ", data: " + _data);
            // Every path that gets here posts, including kinds that leave _parameter null.
            serverHandler.PostLogSave(memberInfo, _title, _parameter);
        }

        public void OnPayment(SGServer_PaymentService _PaymentService, string _paydata)
        {
            // An empty or null pay string is only logged and never reaches the handler.
            if (string.IsNullOrEmpty(_paydata) == false)
            {
                SGDebugger.Debugger("SGServer OnPayment Start! SGServer_PaymentService: " + _PaymentService.ToString() + "; PayData: " + _paydata);
                serverHandler.OnPayment(_PaymentService, memberInfo, _paydata);
            }
            else
            {
                SGDebugger.Debugger("SGServer OnPayment - Can't get paydata!");
            }
        }

        private string getVersionString()
        {
            // Encodes the app version as the first part followed by each later part zero-padded to
            // two digits: "1.2.3" gives "1", "02", "03", so "10203". Any non-numeric part after
            // the first makes Convert.ToInt32 throw.
            string[] thisVer = Application.version.Split('.');

            string versionStr = thisVer[0];

            for (int i = 1; i < thisVer.Length; i++)
            {
                int versionPart = System.Convert.ToInt32(thisVer[i]);
                versionStr += versionPart.ToString("D2");
            }

            return versionStr;
        }

        /// <summary>
        /// 两个参数lg和cn未区分
        /// </summary>
        public void GetSGVersionInfo()
        {
            string lg = "tw";
            string cn = "zh-Hant-TW";//繁体 zh-Hant-TW, 简体
            // Uses the same encoding as CheckRedemptionCodeOpen, so both requests carry the same
            // version value.
            string gameVersion = getVersionString();

            SGAndroidUtil sgAndroidUtil = new SGAndroidUtil();
            cn = sgAndroidUtil.GetLanguage();
            lg = "cn";//关于对接v8的v号校验问题,lg需要区分简体与繁体,这个手动写死
            cn = "zh-Hans-CN";//繁体 zh-Hant-TW, 简体

            // 两个参数lg和cn未区分
            serverHandler.GetVersionData(memberInfo, lg, cn, gameVersion);
        }

        /// <summary>
        /// Clears only local state and does not request a new id; call GetSGId afterwards to
        /// register again.
        /// </summary>
        public void SGId_Clear()
        {
            SGDebugger.Debugger("SGServer SGId_Clear Start!");
            if (memberInfo != null)
            {
                memberInfo.Clear_SGId();
            }
            else
            {
                SGDebugger.Debugger("SGServer memberInfo == null");
            }
            if (serverHandler != null)
            {
                serverHandler.Reset_HasResored();
            }
            else
            {
                SGDebugger.Debugger("SGServer serverHandler == null");
            }
        }

        public string GetCrossPromoUrl()
        {
            // Query values are joined as they are: game id, member channel, member id and system
            // language string.
            string l_url = serverHandler.GetCrossPromoMainUrl() + string.Format("?gameid={0}&channel={1}&sgid={2}&language={3}",
                SGServer.gameid,
                memberInfo.Channel,
                memberInfo.SGId,
                SGSystemLanguage.GetSystemLanguageToString());

            Debug.Log("Get CrossPormo URL : " + l_url);
            return l_url;
        }

        /// <summary>
        /// 这个方法在外部调用，调用后，会更新公告面板里的公告内容
        /// </summary>
        /// <returns></returns>
        public bool ShowNewAnnouncement()
        {
            //保存本地显示的状态
            if (serverHandler != null)
            {
                // Returns the handler's answer about whether a new announcement should be shown.
                return serverHandler.ShowNewAnnouncementContent();
            }
            return true;//容错处理，因为不因该默认显示的，这里操作有问题
        }

        /// <summary>
        /// 这个方法在SGAnnouncePanel.cs类里调用，用脚本显示公告内容
        /// </summary>
        /// <returns></returns>
        public string GetAnnouncementContent()
        {
            if (serverHandler != null)
            {
                return serverHandler.GetAnnouncementContent();
            }
            return string.Empty;
        }

        public string GetActivityVersion()
        {
            // Needs serverInit to have run, because serverHandler is used without a null check.
            return serverHandler.GetActivityVersion();
        }

        public SGActContent GetActivityContents()
        {
            return serverHandler.GetActivityContents();
        }

        public string GetSGServerInfoForActivityURL()
        {
            if (memberInfo != null)
            {
                // Ends with "actid=" so the caller appends the activity id directly.
                return "sgid=" + memberInfo.SGId + "&channel=" + memberInfo.Channel + "&actid=";
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 拿取分享现在url
        /// 需要自己传入四个参数拼接 gameid sgid channel shareid
        /// </summary>
        /// <returns></returns>
        public string GetSGServerInfoForShareURL()
        {
            string _shareUrl = string.Empty;
            // The template depends on release mode and, in release only, on the China flag;
            // staging always uses the test relay.
            if (SGData.IsRelease)
            {
                if (SGData.IsChinaVersion)
                {
                    _shareUrl = "https://relay.appnet-cn.example:16889/sharedownload?gameid={0}&sgid={1}&channel={2}";
                }
                else
                {
                    _shareUrl = "https://relay.appnet.example:16889/sharedownload?gameid={0}&sgid={1}&channel={2}";
                }
            }
            else
            {
                _shareUrl = "https://testrelay.appnet.example:16889/sharedownload?gameid={0}&sgid={1}&channel={2}";
            }

            // The placeholders are filled in order {0} game id, {1} member id, {2} channel.
            if (memberInfo != null)
                _shareUrl = string.Format(_shareUrl, gameid, memberInfo.SGId, memberInfo.Channel);
            else
                _shareUrl = string.Empty;

            return _shareUrl;
        }

        /// <summary>
        /// check limit payment
        /// </summary>
        public void GetFreeForLimitTimeData()
        {
            if (serverHandler != null)
            {
                // Does nothing before init; otherwise the handler later reports through
                // FreeForLimitedTimeCallback.
                serverHandler.CheckFreeForLimitedTimeData(memberInfo);
            }
        }

        /// <summary>
        ///  初始化时，向服务器发送请求并检查服务器是否打开
        /// </summary>
        public void CheckRedemptionCodeOpen()
        {
            string _gameVersion = getVersionString();
            SGDebugger.Debugger("SGServer: version to server - " + _gameVersion);
            // The handler's reply is expected to reach OpenRedemptionCode, which sets
            // IsRedemptionCodeOpen.
            serverHandler.CheckRedemptionCodeOpen(memberInfo, _gameVersion);
        }

        /// <summary>
        /// 猜你是否在输入兑换码阶段
        /// </summary>
        /// <param name="_code"></param>
        public void CheckRedemptionCode(string _code)
        {
            // The result comes back through RedemptionCodeCallback, which raises
            // GetRedemptionCodeCallBack.
            serverHandler.CheckRedemptionCode(memberInfo, _code);
        }

        public void OpenRedemptionCode()
        {
            IsRedemptionCodeOpen = true;
        }

        public void RedemptionCodeCallback(string _message)
        {
            // Checking for null avoids an exception when no listener has subscribed.
            if (GetRedemptionCodeCallBack != null)
            {
                GetRedemptionCodeCallBack.Invoke(_message);
            }
        }

        public void FreeForLimitedTimeCallback(string _message)
        {
            if(GetFreeForLimitedTimeCallBack != null)
            {
                GetFreeForLimitedTimeCallBack.Invoke(_message);
            }
        }

        public void SetTimer()
        {
            isTiming = true;
            // Restarts from zero, so a second shop click drops the time counted before it.
            time = 0;
        }

        /// <summary>
        /// 当本地SGID还有效且有效时，首先检查一遍SgId携带的环境信息是否正确。
        /// 比如_sgid = "ttdikfh5858566"中t代表测试环境，a代表正式环境，此时_sgid的环境信息为t，和IsRelease状态不一致，属于本地储存错误
        /// 需要清除数据重新注册。
        /// </summary>
        /// <param name="_sgid"></param>
        private void checkSGIdCorrectness(string _sgid)
        {
            if (!string.IsNullOrEmpty(_sgid))
            {
                // Only the first character is compared: release China ids must start with "c",
                // other release ids with "a", staging ids with "t". For example, "t123" in a
                // release China build is cleared.
                string _test_release = _sgid.Substring(0, 1);
                //Release letter was 'a' & test's letter was 't'.
                if (SGData.IsRelease)
                {
                    if (SGData.IsChinaVersion)
                    {
                        if (_test_release != "c")
                        {
                            Debug.LogWarning("SGServer check SGID: Remove SGId - " + _sgid + " IsChinaVersion: " + SGData.IsChinaVersion);
                            // Only the stored id is cleared here, unlike SGId_Clear, which also
                            // resets the handler.
                            memberInfo.Clear_SGId();
                        }
                    }
                    else
                    {
                        if (_test_release != "a")
                        {
                            Debug.LogWarning("SGServer check SGID: Remove SGId - " + _sgid + " IsChinaVersion: " + SGData.IsChinaVersion);
                            memberInfo.Clear_SGId();
                        }
                    }
               
                }
                else
                {
                    if (_test_release != "t")
                    {
                        Debug.LogWarning("SGServer check SGID: Remove SGId - " + _sgid + " IsChinaVersion: " + SGData.IsChinaVersion + " Test Version.");
                        memberInfo.Clear_SGId();
                    }
                }
            }
        }
    }

}
