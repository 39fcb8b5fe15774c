/*
 * Routes game requests to four HTTP services (login, log, payment and relay), whose URLs switch
 * between test and formal hosts. Most requests need a player SGId. checkHasSGId sends a request at
 * once when the member already has one; otherwise it queues the request and starts a fast-login
 * fetch, whose callback drains the queue. Login logs made while offline are kept as timestamps in
 * an SGServer_OldLogs_Saved object, which can be saved to PlayerPrefs, reloaded by
 * Check_UnSend_Logs and posted later through PostOldLogSave. Response callbacks store flags and
 * versions in PlayerPrefs and report results to the SGServer singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    public class SGServerHandler
    {
        #region Fields

        SGLogInService logInService;
        SGLogService logService;
        SGPaymentService paymentService;
        SGRelayService relayService;

        /// <summary>
        /// Requests waiting for an SGId. checkHasSGId fills it, and Action_Execute drains it in
        /// FIFO order once the login callback fires.
        /// </summary>
        Queue<Action> sendLogServer_Actions = new Queue<Action>();

        /// <summary>
        /// Timestamps of login logs that could not be sent; null means nothing is pending.
        /// save_UnSend_Log or Check_UnSend_Logs sets it, and it is cleared after PostOldLogSave
        /// sends it.
        /// </summary>
        public SGServer_OldLogs_Saved oldLogs_saved;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Each handler creates its own service instances, so the in-flight login flag and the
        /// AfterGetSGId hook belong to this handler.
        /// </summary>
        public SGServerHandler()
        {
            logInService = new SGLogInService();
            logService = new SGLogService();
            paymentService = new SGPaymentService();
            relayService = new SGRelayService();
            SGDebugger.Debugger("SGServerHandler Init!");
        }      

        #endregion Constructor

        #region 連線相關

        /// <summary>
        /// 詢問是否有快速登入過
        /// </summary>
        /// <returns></returns>
        public void GetSGId(SGMemberInfo _info)
        {            
            // The timestamp is taken now. If a fast-login request is already in flight, the login
            // service ignores this call.
            logInService.GetSGId(_info, timeStampTrans());
        }

        public void PostLogSave(SGMemberInfo _info, LogSave _title, string[] _data = null)
        {
            // Captured before any queuing, so a log that waits for the SGId still carries the time
            // of this call.
            string time = timeStampTrans();

            if (SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                Action action = () => 
                {
                    logService.PostLogSave(_info, _title, time, _data);
                };

                checkHasSGId(_info, action);
            }
            else
            {
                // Offline, only LOGIN entries are kept, and only their time. The member info and
                // _data are not stored, and entries with any other title are dropped.
                if (_title == LogSave.LOGIN)
                    save_UnSend_Log(time);
            }
        }

        /// <summary>
        /// Does nothing when offline, and nothing for a service value other than PAYSAVE or
        /// RESTOREDATA.
        /// </summary>
        public void OnPayment(SGServer_PaymentService _PaymentService, SGMemberInfo _info, string _paydata)
        {
            if (SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                Action action = null;

                if (_PaymentService == SGServer_PaymentService.PAYSAVE)
                {
                    action = () => 
                    { 
                        paymentService.PostPaySave(_info, _paydata); 
                    };
                }
                else if (_PaymentService == SGServer_PaymentService.RESTOREDATA)
                {
                    action = () => 
                    { 
                        paymentService.GetRestoreData(_info, _paydata); 
                    };
                }

                if (action != null)
                {
                    checkHasSGId(_info, action);
                }
            }
        }

        /// <summary>
        /// Sends the stored announcement and activity versions along with these arguments.
        /// getVersionData_Callback handles the response, updating PlayerPrefs and versionData.
        /// </summary>
        public void GetVersionData(SGMemberInfo _info, string _country, string _language, string _version)
        {
            if (SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                Action action = () => 
                {
                    relayService.GetVersionData(_info, _country, _language, _version);
                };

                checkHasSGId(_info, action);
            }
        }

        public void CheckRedemptionCodeOpen(SGMemberInfo _info, string _ver)
        {
            if (SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                // Sent directly without waiting for an SGId; the form that CheckRedemptionCodeOpen
                // builds has no sgid field.
                relayService.CheckRedemptionCodeOpen(_info, _ver);
            }
        }

        public void CheckRedemptionCode(SGMemberInfo _info, string _code)
        {
            if (SGSingleton<SGNetwork>.Get.CheckNetwork())
            {
                Action action = () =>
                {
                    relayService.CheckRedemptionCode(_info, _code);
                };

                checkHasSGId(_info, action);
            }
        }

        public void CheckFreeForLimitedTimeData(SGMemberInfo _info)
        {
            // Unlike the other queued requests, this one is not gated on CheckNetwork; it is
            // queued or sent regardless.
            Action action = () =>
            {
                relayService.CheckFreeForLimitedTime(_info);
            };

            checkHasSGId(_info, action);
        }

        public void PostOldLogSave(SGMemberInfo _info)
        {
            // Skipped when nothing is pending, so no login fetch is started just to post an empty
            // list.
            if (SGSingleton<SGNetwork>.Get.CheckNetwork() && oldLogs_saved != null)
            {
                Action action = () =>
                {
                    // An earlier queued post has already sent the saved times.
                    if (oldLogs_saved == null)
                        return;
                    logService.PostOldLogSave(_info, oldLogs_saved.GetAllTime());
                    // Runs right after the post is issued. PostData registers no callback, so
                    // nothing here waits for the server's reply.
                    oldLogs_saved.CleanOldLogs();
                    oldLogs_saved = null;
                };

                checkHasSGId(_info, action);
            }
        }

        /// <summary>
        /// Reloads pending times only when none are in memory. The new object is kept only if
        /// CheckUnSendLogs returns true, so afterwards oldLogs_saved is non-null only in that case
        /// or if it was already set.
        /// </summary>
        public void Check_UnSend_Logs()
        {
            if (oldLogs_saved == null)
            {
                oldLogs_saved = new SGServer_OldLogs_Saved();
                bool result = oldLogs_saved.CheckUnSendLogs();
                SGDebugger.Debugger("SGServerHandler Check_UnSend_Logs! " + result);
                if (result == false)
                {
                    SGDebugger.Debugger("SGServerHandler CheckUnSendLogs == false!");
                    oldLogs_saved = null;
                }
            }            
        }

        /// <summary>
        /// Writes the pending times to PlayerPrefs, if any; nothing is written when oldLogs_saved
        /// is null.
        /// </summary>
        public void Save_Logs_In_PlayerPref()
        {
            if (oldLogs_saved != null)
            {
                oldLogs_saved.SaveToPlayerPref();
            }
        }

        /// <summary>
        /// Clears the persisted restore flag, so the next RESTOREDATA request is sent to the server
        /// again instead of being skipped.
        /// </summary>
        public void Reset_HasResored()
        {
            paymentService.HasPostRestored = false;
        }

        public string GetCrossPromoMainUrl()
        {
            return relayService.GetCrossPromoURL;
        }

        public string GetAnnouncementContent()
        {
            return relayService.Announcement_Content;
        }

        public string GetActivityVersion()
        {
            return relayService.Activity_Version;
        }

        /// <summary>
        /// Returns null until a version response has been parsed into versionData.
        /// </summary>
        public SGActContent GetActivityContents()
        {
            if (relayService.versionData != null)
            {
                return relayService.versionData.GetActInfo();
            }

            return null;
        }

        /// <summary>
        /// Returns the persisted notice flag, which getVersionData_Callback sets to false when new
        /// announcement content arrives.
        /// </summary>
        public bool ShowNewAnnouncementContent()
        {
            return relayService.HadShowNotice;
        }

        void Action_Execute()
        {
            if (sendLogServer_Actions != null && sendLogServer_Actions.Count > 0)
            {
                // The count is fixed before the loop, so actions enqueued while these run stay
                // queued for the next drain. Example: with three queued actions, all three run in
                // order and the queue is empty afterwards unless one of them enqueued more.
                var count = sendLogServer_Actions.Count;
                for (int i = 0; i < count; i++)
                {
                    SGDebugger.Debugger("SGServer: Action_Execute Action no." + (i + 1));
                    var action = sendLogServer_Actions.Dequeue();
                    action();
                }                
            }
        }

        /// <summary>
        /// Creates the holder on first use, so offline LOGIN times build up in one object until
        /// they are posted.
        /// </summary>
        void save_UnSend_Log(string _time)
        {
            if (oldLogs_saved == null)
            {
                oldLogs_saved = new SGServer_OldLogs_Saved();
            }
            oldLogs_saved.SaveTime(_time);
        }

        void checkHasSGId(SGMemberInfo _info, Action _action)
        {
            // With an SGId the action runs synchronously here; otherwise it waits in
            // sendLogServer_Actions.
            if (_info.HasSGId)
            {
                _action();
            }
            else
            {
                SGDebugger.Debugger("SGServerHandler: Add action to Queue.");
                sendLogServer_Actions.Enqueue(_action);
                // Reassigned on every queued call, always to the same drain method. The login
                // callback clears it after invoking it once.
                logInService.AfterGetSGId = Action_Execute;

                // Only one fetch is started while another is in flight; later actions join the
                // queue and are drained by the same callback. If the fetch fails, the hook stays
                // set and the queue waits for the next successful fetch.
                if (!logInService.IsProcessing)
                {
                    SGDebugger.Debugger("SGServerHandler: Wait to get SGId.");
                    SGSingleton<SGServer>.Get.GetSGId();
                }
            }
        }

        #endregion 連線相關
        

        #region timestamp

        /// <summary>
        /// (當前時間-1970/01/01)後的毫秒數，可使用於console: Day.js | new Date(1622626289095)檢查
        /// </summary>
        /// <returns></returns>
        string timeStampTrans()
        {
            // The epoch is converted to local time so both sides of the subtraction are local
            // times; their difference is the milliseconds elapsed since the epoch.
            DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); //子1970/01/01 00:00:00.000開始 

            long time_Stamp = (long)(DateTime.Now - start).TotalMilliseconds; // 相差總毫秒數

            //轉成台灣時間 UTC+8
            double timezone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;

            // Shifts the stamp to UTC+8. Example: at UTC+0, addtime = -8, so 8 × 3,600,000 =
            // 28,800,000 ms are added; a +5:30 offset gives addtime = -2.5.
            if (timezone != 8)
            {
                double addtime = timezone - 8;
                time_Stamp -= (long)(addtime * 60 * 60 * 1000);
            }

            // Returned as a decimal string of the shifted milliseconds. This is the value sent as
            // savetime and passed to the log service.
            return time_Stamp.ToString();
        }

        #endregion timestamp

        #region Server 通用

        /// <summary>
        /// Shared base for the four services. It picks the host from SGData flags and sends forms
        /// through the SGNetwork singleton, with or without a response callback.
        /// </summary>
        public class SGServerService
        {
            protected bool isFormalServer
            {
                get
                {
                    return SGData.IsRelease;
                }
            }

            protected string gameid
            {
                get { return SGServer.gameid; }
            }

            protected string serverURL
            {
                get
                {
                    if (isFormalServer)
                    {
                        return SGData.IsChinaVersion ? "playhub-cn.example" : "playhub.example";
                    }

                    return "playhub.example";
                }
            }

            public string GetURL(string _prefix, string _suffix)
            {
                return _prefix + serverURL + _suffix;
            }

            /// <summary>
            /// Passes no callback, so the response to a post is never examined.
            /// </summary>
            protected void PostData(string _url, WWWForm _form)
            {
                SGSingleton<SGNetwork>.Get.CommamdUserData(_url, _form, null);
            }

            protected void GetData(string _url, WWWForm _form, UnityWebRequestAction _action)
            {
                SGSingleton<SGNetwork>.Get.CommamdUserData(_url, _form, _action);
            }
        }

        #endregion Server 通用

        #region LogIn Server

        /// <summary>
        /// Fetches an SGId by fast login. isProcessing keeps at most one request in flight, and
        /// AfterGetSGId hands control back to the handler's queue.
        /// </summary>
        public class SGLogInService : SGServerService
        {
            public SGLogInService() { }

            #region Properties

            string urlPrefix
            {
                get
                {
                    if (isFormalServer)
                    {
                        return "https://login.";
                    }

                    return "https://testlogin.";
                }
            }

            string FastloginURL
            {
                get { return GetURL(urlPrefix, ":16886/fastsgidget"); }
            }

            bool isProcessing;
            public bool IsProcessing { get { return isProcessing; } }

            /// <summary>
            /// Invoked once after a successful SGId fetch and then cleared. The handler sets it to
            /// its queue drain.
            /// </summary>
            public Action AfterGetSGId;

            #endregion Properties

            #region Public Methods

            public void GetSGId(SGMemberInfo _info, string _time)
            {
                SGDebugger.Debugger("SGLogInService GetSGId! Time: " + _time + "; isProcessing" + isProcessing);
                // Calls made while a request is in flight are ignored, not queued; the caller's
                // work waits in the handler's queue instead.
                if (!isProcessing)
                {
                    isProcessing = true;
                    WWWForm form = setForm_fastsgidget(_info, _time);
                    GetData(FastloginURL, form, getSGId_Callback);
                }
            }

            #endregion Public Methods

            #region Private Methods

            WWWForm setForm_fastsgidget(SGMemberInfo _info, string _savetime)
            {
                //| gameid       | 32位整數   | 遊戲編號            |
                //| equiptype    | 不定位元   | android,ios,web... |
                //| channel      | 不定位元   | 渠道                |
                //| savetime     | 小數點     | 1402883673123       |

                WWWForm form = new WWWForm();
                form.AddField("gameid", gameid);
                form.AddField("equiptype", _info.Equiptype);
                form.AddField("channel", _info.Channel);
                form.AddField("savetime", _savetime);

                return form;
            }

            /// <summary>
            /// Sets the SGId only when the body is non-empty, contains "sgid" and parses to a
            /// dictionary with that key. The Contains check skips deserializing bodies that cannot
            /// hold the key.
            /// </summary>
            private void getSGId_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                if (ok && !string.IsNullOrEmpty(www.downloadHandler.text))
                {
                    if (www.downloadHandler.text.Contains("sgid"))
                    {
                        var dic = JsonConvertWrapper.DeserializeObject<Dictionary<string, string>>(www.downloadHandler.text);
                        if (dic.ContainsKey("sgid"))
                        {
                            SGSingleton<SGServer>.Get.SetSGId(dic["sgid"]);
                            Debug.LogWarning("SGServer: Fast Login sgid: " + dic["sgid"]);

                            if (AfterGetSGId != null)
                            {
                                AfterGetSGId();
                                AfterGetSGId = null; //避免OnCompleted多次執行，AfterGetSGId在voidServices呼叫很多次，造成sentLogServer_Actions執行action導致api呼叫很多次                                
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("SGServer: LoginService Callback Error(Doesn't connect key 'sgid') - " + www.downloadHandler.text);
                    }
                }
                else if (!ok)
                {
                    Debug.LogError("SGServer: LoginService Callback Error(Not ok) - " + www.downloadHandler.text);
                }

                // Reset on every path, including failures and an ok but empty body, so a later
                // GetSGId can retry.
                isProcessing = false;
            }
            #endregion Private Methods
        }

        #endregion LogIn Server

        #region LogSave Server

        /// <summary>
        /// Posts log entries to the log server. Both methods send title, gameid and a JSON data
        /// field, and neither reads the response.
        /// </summary>
        public class SGLogService : SGServerService
        {
            public SGLogService() { }

            #region Properties

            string urlPrefix
            {
                get
                {
                    if (isFormalServer)
                    {
                        return "https://log.";
                    }

                    return "https://testlog.";
                }
            }

            public string LogSaveURL
            {
                get { return GetURL(urlPrefix, ":16888/logsave"); }
            }

            #endregion Properties

            #region Public Methods

            public void PostLogSave(SGMemberInfo _info, LogSave _title, string _time, string[] _data = null)
            {
                // SGServer_LogData builds the payload from member info, the captured time and the
                // optional extra data; it is then serialized as JSON.
                Dictionary<string, object> dict = SGServer_LogData.GetDictionary(_info, _time, _data);
                string logdata = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
                SGDebugger.Debugger("SGLogInService PostLogSave! Time: " + _time + "; data: " + logdata);
                // The title is the enum name in lower case; for example, LogSave.LOGIN becomes
                // "login".
                WWWForm form = setForm_logsave(_title.ToString().ToLower(), logdata);

                PostData(LogSaveURL, form);
            }

            public void PostOldLogSave(SGMemberInfo _info, List<string> _times)
            {
                // A null list posts nothing; an empty list is still posted.
                if (_times != null)
                {
                    SGDebugger.Debugger("SGLogInService Post OldLog! Time: " + _times.Count);
                    SGServer_LogData data = new SGServer_LogData(_info, _times);
                    string logdata = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                    // Old logs are always posted under the login title, since only LOGIN entries
                    // are saved while offline.
                    WWWForm form = setForm_logsave(LogSave.LOGIN.ToString().ToLower(), logdata);

                    PostData(LogSaveURL, form);
                }
            }

            #endregion Public Methods

            #region Private Methods

            WWWForm setForm_logsave(string _title, string _data)
            {
                //| title | 不定位元 | login,user,segment,error,event   |
                //| gameid    | 32位整數 | 遊戲編號                          |
                //| data      | 不定位元 | Json(app見格式:20、web見格式:21) |
                WWWForm form = new WWWForm();
                form.AddField("title", _title);
                form.AddField("gameid", gameid);
                form.AddField("data", _data);

                return form;
            }

            #endregion Private Methods
        }

        #endregion LogSave Server

        #region Payment Server

        /// <summary>
        /// Posts purchase receipts and requests restore data. A PlayerPrefs flag makes the restore
        /// request go out once until the handler resets the flag.
        /// </summary>
        public class SGPaymentService : SGServerService
        {
            public SGPaymentService() { }

            #region Properties

            string urlPrefix
            {
                get
                {
                    if (isFormalServer)
                    {
                        return "https://payment.";
                    }

                    return "https://testpayment.";
                }
            }

            public string PaysaveURL
            {
                get { return GetURL(urlPrefix, ":16887/paysave"); }
            }

            public string RestoreURL
            {
                get { return GetURL(urlPrefix, ":16887/restoredata"); }
            }

            //紀錄已讀取過已還原
            const string PostRestored_Key = "RENNOTIA.MemberData.HasPostRestored";
            /// <summary>
            /// Stored as the int 1 or 0. A missing key reads as false, as does any stored value
            /// other than 1.
            /// </summary>
            public bool HasPostRestored
            {
                get
                {
                    if (PlayerPrefs.HasKey(PostRestored_Key))
                    {
                        return PlayerPrefs.GetInt(PostRestored_Key) == 1;
                    }

                    return false;
                }
                set
                {
                    int hasData = value ? 1 : 0;
                    PlayerPrefs.SetInt(PostRestored_Key, value: hasData);
                }
            }

            #endregion Properties

            #region Public Methods

            public void PostPaySave(SGMemberInfo _info, string _paydata)
            {
                SGDebugger.Debugger("SGPaymentService PostPaySave! Paydata: " + _paydata);
                WWWForm form = setForm_paysave(_info, _paydata);

                PostData(PaysaveURL, form);
            }

            /// <summary>
            /// Once a restore response has been handled, this sends nothing, so later RESTOREDATA
            /// requests only log.
            /// </summary>
            public void GetRestoreData(SGMemberInfo _info, string _paydata)
            {
                if (!HasPostRestored)
                {
                    SGDebugger.Debugger("SGPaymentService GetRestoreData! Paydata: " + _paydata);
                    WWWForm form = setForm_restoredata(_info, _paydata);

                    GetData(RestoreURL, form, restoreData_Callback);
                }
                else
                {
                    SGDebugger.Debugger("SGServer GetRestoreData Has Post Restored!");
                }
            }
            #endregion Public Methods

            #region Private Methods

            WWWForm setForm_paysave(SGMemberInfo _info, string _paydata)
            {
                //| sgid     | 32位整數 | 玩家系統編號 |
                //| gameid   | 不定位元 | 遊戲編號     |
                //| paydata  | 不定位元 | 支付憑證     |
                //| channel  | 不定位元 | 渠道         |

                WWWForm form = new WWWForm();
                form.AddField("sgid", _info.SGId);
                form.AddField("gameid", gameid);
                form.AddField("paydata", _paydata);
                form.AddField("channel", _info.Channel);

                return form;
            }

            WWWForm setForm_restoredata(SGMemberInfo _info, string _paydata)
            {
                //| gameid | 32位整數 | 遊戲編號                 |
                //| paydata| 不定位元 | Json(TransactionReceipt) |
                //| sgid   | 不定位元 | 舊的SG系統編號           |

                WWWForm form = new WWWForm();
                form.AddField("gameid", gameid);
                form.AddField("paydata", _paydata);
                form.AddField("sgid", _info.SGId);
                form.AddField("channel", _info.Channel);
                return form;
            }

            /// <summary>
            /// Any ok, non-empty response marks the restore as done, even one without sgid. A
            /// failed or empty response leaves the flag unset, so a later request tries again.
            /// </summary>
            private void restoreData_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                if (ok && !string.IsNullOrEmpty(www.downloadHandler.text))
                {                    
                    if (www.downloadHandler.text.Contains("sgid"))
                    {
                        var dic = JsonConvertWrapper.DeserializeObject<Dictionary<string, string>>(www.downloadHandler.text);
                        if (dic.ContainsKey("sgid"))
                        {
                            // The current SGId is cleared before the one in the response is set,
                            // so the member ends up with the returned value.
                            SGSingleton<SGServer>.Get.SGId_Clear();
                            SGSingleton<SGServer>.Get.SetSGId(dic["sgid"]);
                            SGDebugger.Debugger("SGPaymentService Set new SGId! New SGId: " + dic["sgid"]);
                        }
                    }
                    else
                    {
                        Debug.LogError("SGServer: PaymentService Callback Error(Doesn't connect key 'sgid') - " + www.downloadHandler.text);
                    }
                    
                    Debug.LogWarning("SGServer restore callback: " + www.downloadHandler.text);
                    HasPostRestored = true;
                }
                else if (!ok)
                {
                    Debug.LogError("SGServer: PaymentService Callback Error(Not ok) - " + www.downloadHandler.text);
                }
            }

            #endregion Private Methods
        }

        #endregion Payment Server

        #region Relay Server

        /// <summary>
        /// Fetches version, announcement, activity, redemption and limited-free data from the relay
        /// server. Announcement and activity versions and the notice flag are kept in PlayerPrefs,
        /// so they last across restarts and are sent back with the next version request.
        /// </summary>
        public class SGRelayService : SGServerService
        {
            #region Fields

            const string Announcement_Version_Key = "RENNOTIA.Announcement.Version";
            public const string Announcement_Content_Key = "RENNOTIA.Announcement.Content";
            const string SGShowNotice_Key = "SGShowNotice";
            const string Activity_Version_Key = "RENNOTIA.Activity.Version";
            const string CheckRedemptionCodeOpen_Key = "RENNOTIA.Redemption.Code";

            /// <summary>
            /// The last parsed version response; null until the first successful callback, and
            /// replaced by each later one.
            /// </summary>
            public SGVersionData versionData;

            #endregion Fields

            #region Constructor

            public SGRelayService() { }

            #endregion Constructor

            #region Properties

            string urlPrefix
            {
                get
                {
                    if (isFormalServer)
                    {
                        return "https://relay.";
                    }

                    return "https://testrelay.";
                }
            }

            public string GetVersionURL
            {
                get { return GetURL(urlPrefix, ":16889/versionget"); }
            }

            public string GetCrossPromoURL
            {
                get { return GetURL(urlPrefix, ":16889/promotion"); }
            }

            public string GetCheckRedemptionCodeOpenURL
            {
                get { return GetURL(urlPrefix, ":16889/redemptioncodeopen"); }
            }

            public string GetCheckRedemptionCodeURL
            {
                get { return GetURL(urlPrefix, ":16889/redemptioncode"); }
            }

            public string GetFreeForLimitedTimeData
            {
                get { return GetURL(urlPrefix, ":16889/limitfree"); }
            }

            /// <summary>
            /// Stored as 1 or 0; reads false when the key is missing.
            /// </summary>
            public bool HadShowNotice
            {
                get
                {
                    int isShow = PlayerPrefs.GetInt(SGShowNotice_Key, 0);
                    return isShow == 1;
                }
                set
                {
                    int v = value ? 1 : 0;
                    PlayerPrefs.SetInt(SGShowNotice_Key, v);
                }
            }

            /// <summary>
            /// Reads PlayerPrefs' default when nothing has been stored yet, and that value is what
            /// the first request sends as annver.
            /// </summary>
            string Announcement_Version
            {
                get { return PlayerPrefs.GetString(Announcement_Version_Key); }
                set { PlayerPrefs.SetString(Announcement_Version_Key, value); }
            }

            public string Announcement_Content
            {
                get { return PlayerPrefs.GetString(Announcement_Content_Key, string.Empty); }
                set { PlayerPrefs.SetString(Announcement_Content_Key, value); }
            }

            public string Activity_Version
            {
                get { return PlayerPrefs.GetString(Activity_Version_Key); }
                set { PlayerPrefs.SetString(Activity_Version_Key, value); }
            }
            #endregion Properties

            #region Public Methods            

            /// <summary>
            /// Adds the stored announcement and activity versions as annver and actver, next to the
            /// caller's country, language and resource version.
            /// </summary>
            WWWForm setForm_versionGet(SGMemberInfo _info, string _country, string _language, string _version)
            {
                /**
                 * | sgId    | 32位整數 | 在mips上面申請到的系統編號                          |
                 * | gameid   | 32位整數 | 遊戲編號(可以用來檢查伺服器號碼設定對不對)                 |
                 * | country  | 不定位元  | 玩家國家(越南是vi-VN、台灣，也可能是zh-HK  或 zh-TW,...)  |
                 * | channel   | 不定位元 | 渠道（android→google版、ios→appstore版）             |
                 * | annver    | 不定位元 | 公告的版本號(年月日時分)(如果不為0，且與最新版不同則會回傳公告) |
                 * | language  | 不定位元 | 語言文字檔版本號(看語言檔有沒有更新，會強制更新，如果不為0)       |
                 * | ver       | 不定位元 | 資源檔版本號(看資源檔有沒有更新，會強制更新，如果不為0)          |
                 * 
                 * | serverurl  | 不定位元 | 連線的伺服器url(如果是資源伺服器會提供)                * |
                 * | accurl     | 不定位元 | 廣告的連結url                                       * |
                 * | animgurl   | 不定位元 | 遊戲圖示的動態圖的連結url                              * |
                 * | annInfo    | json,"" | 公告內容json(version代表後端的版本號(此為年月日時分，annver顯示相同者不需顯示)最多三筆([{公告內容}])(包含version、title、body三個欄位,title中文長度最多15字，body長度最多240字，一行長度最多30字，在Client端加上斷行符號來決定這行結束);如果沒有內容則為空陣列[])                                         |
                 * | actInfo    | json,"" | 活動內容json({ver：版本號,act：[]})
                */
                WWWForm form = new WWWForm();
                form.AddField("sgid", _info.SGId);
                form.AddField("gameid", gameid);
                form.AddField("country", _country);
                form.AddField("channel", _info.Channel);
                form.AddField("annver", Announcement_Version);
                form.AddField("actver", Activity_Version);
                form.AddField("language", _language);
                form.AddField("ver", _version);

                return form;
            }

            public void GetVersionData(SGMemberInfo _info, string _country, string _language, string _version)
            {
                SGDebugger.Debugger("SGRelayService GetVersionData - country: " + _country + "; language: " + _language + "; version: " + _version);
                WWWForm form = setForm_versionGet(_info, _country, _language, _version);
                GetData(GetVersionURL, form, getVersionData_Callback); //結果於callback處理
            }

            #endregion Public Methods

            #region Private Method

            private void getVersionData_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                Debug.LogWarning("SGServer Get Version call back: " + www.downloadHandler.text);

                if (ok && !string.IsNullOrEmpty(www.downloadHandler.text))
                {
                    // Only bodies mentioning annver or actver are parsed; any other body is only
                    // logged.
                    if (www.downloadHandler.text.Contains("annver") || www.downloadHandler.text.Contains("actver"))
                    {
                        var jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SGVersionData>(www.downloadHandler.text);
                        if (jsonObj != null)
                        {
                            // When the announcement version is unchanged, the stored content and
                            // the notice flag are left as they are.
                            if (Announcement_Version == jsonObj.annver)
                            {
                                Debug.Log("SGServer Get Version: Same annver - " + Announcement_Version);
                            }
                            else
                            {
                                Announcement_Version = jsonObj.annver;
                                // A new version with null annInfo stores the version but keeps the
                                // previous content.
                                if (jsonObj.annInfo != null)
                                {
                                    var anninfo = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj.annInfo);
                                    Announcement_Content = anninfo;
                                    // The notice flag is reset to false only when the serialized
                                    // content has no ":null," substring; the content is stored
                                    // either way.
                                    if (!anninfo.Contains(":null,") && !string.IsNullOrEmpty(anninfo))
                                    {
                                        HadShowNotice = false;
                                    }
                                    Debug.LogWarning("SGServer: annver " + Announcement_Version);
                                }
                            }

                            // Compared and stored in serialized JSON form, so the value kept in
                            // PlayerPrefs and sent as actver is exactly what SerializeObject
                            // produced from the response.
                            if (Activity_Version == Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj.actver))
                            {
                                Debug.Log("SGServer Get Version: Same actver - " + Activity_Version);
                            }
                            else
                            {
                                Activity_Version = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj.actver);
                            }
                            // Assigned before GetActivityInfo runs, so GetActivityContents already
                            // returns the new activity data when that callback is invoked.
                            versionData = jsonObj;                                

                            if (SGSingleton<SGServer>.Get.GetActivityInfo != null)
                            {
                                SGSingleton<SGServer>.Get.GetActivityInfo();
                            }
                        }
                    }
                }

                Debug.LogWarning("SGServer get version call back! ok - " + ok + "; " + www.error);
            }

            public void CheckRedemptionCodeOpen(SGMemberInfo _info, string _ver)
            {
                WWWForm form = new WWWForm();
                form.AddField("gameid", gameid);                
                form.AddField("channel", _info.Channel);
                form.AddField("ver", _ver);

                GetData(GetCheckRedemptionCodeOpenURL, form, CheckRedemptionCodeOpen_Callback);
            }

            private void CheckRedemptionCodeOpen_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                Debug.Log("SGServer Check Redemption Code Open call back: " + www.downloadHandler.text);

                if (ok && !string.IsNullOrEmpty(www.downloadHandler.text))
                {
                    // Opens redemption only when the "open" field equals the string "1"; any other
                    // value, or a missing field, does nothing.
                    if (Newtonsoft.Json.Linq.JObject.Parse(www.downloadHandler.text).Value<string>("open") == "1")
                    {
                        SGSingleton<SGServer>.Get.OpenRedemptionCode();
                    }
                }
                else
                {
                    Debug.LogError("SGServer Check Redemption Code Open_Callback call back! ok - " + ok + "; error: " + www.error);
                }
            }


            public void CheckRedemptionCode(SGMemberInfo _info, string _code)
            {
                WWWForm form = new WWWForm();
                form.AddField("gameid", gameid);
                form.AddField("sgid", _info.SGId);
                form.AddField("channel", _info.Channel);
                form.AddField("code", _code);

                GetData(GetCheckRedemptionCodeURL, form, CheckRedemptionCode_Callback);
            }

            private void CheckRedemptionCode_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                Debug.Log("SGServer Check Redemption Code call back: " + www.downloadHandler.text);

                if (!ok)
                {
                    Debug.LogError("SGServer Check Redemption Code Open_Callback call back! ok - " + ok + "; error: " + www.error);
                }

                // The receiver gets a single string either way: the response body on success, or
                // the request's error text on failure.
                string result = ok ? www.downloadHandler.text : www.error;
                SGSingleton<SGServer>.Get.RedemptionCodeCallback(result);
            }

            public void CheckFreeForLimitedTime(SGMemberInfo _info)
            {
                WWWForm form = new WWWForm();
                form.AddField("gameid", gameid);
                form.AddField("sgid", _info.SGId);
                form.AddField("channel", _info.Channel);
                // Ispaid is always sent as "0".
                form.AddField("Ispaid", "0");

                GetData(GetFreeForLimitedTimeData, form, CheckCheckFreeForLimitedTime_Callback);
            }

            private void CheckCheckFreeForLimitedTime_Callback(bool ok, UnityEngine.Networking.UnityWebRequest www)
            {
                Debug.Log("SGServer Check Free For Limited Time call back: " + www.downloadHandler.text);

                if (!ok)
                {
                    Debug.LogError("SGServer Check RFree For Limited Time call back! ok - " + ok + "; error: " + www.error);
                }

                // Same pattern as the redemption callback: the body on success, the error text
                // otherwise, passed on as one string.
                string result = ok ? www.downloadHandler.text : www.error;
                SGSingleton<SGServer>.Get.FreeForLimitedTimeCallback(result);
            }

            #endregion Private Method
        }

        #endregion Relay Server
    }
}
