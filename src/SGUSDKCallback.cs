/*
 * Receives the SDK's callbacks after SGU.initialize(this) and drives init, login, product listing,
 * purchase and logout. Init leads through OnInit to handleGetProductList, which sets the SDK
 * language and requests products; OnProduct collects these into mProductList. Login ends in
 * OnLogin, which stores the recover token and asks for the treasure list. OnTreasureList then
 * applies the unlock and runs the pending after-login action. A purchase goes from Buy to OnPay,
 * then to checkOrderState polling every two seconds until OnOrderState reports delivery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

using RENNOTIA;

using UnityEngine;
using UnityEngine.SceneManagement;

public class SGUSDKCallback : SGSingleton<SGUSDKCallback>, SGUCallbackEntity
{
    /// <summary>
    /// Raised at the end of every OnProduct call that is not async or failed, so listeners are
    /// notified once per product rather than once per list.
    /// </summary>
    public event Action GetProductListCallback;

    public const string SGToken = "SGToken";

    /// <summary>
    /// Argument for SGU.GetTreasureList in SGGameRecord; the answer comes back through
    /// OnTreasureList.
    /// </summary>
    private const string GETTREASURELIST_PARA = "FILTER_RAW_DATA";
    private SGAndroidUtil mAndroidUtil;
    /// <summary>
    /// Filled one product at a time by OnProduct and cleared on each successful init. Buy only ever
    /// purchases the first entry.
    /// </summary>
    private List<SGUProduct> mProductList = new List<SGUProduct>();

    /// <summary>
    /// Poll counter, -1 when idle. checkOrderState increments before testing, so polls run with
    /// counts 0 to 9, and the call that reaches 10 stops polling.
    /// </summary>
    private int mGetOrderStateTries = -1;
    /// <summary>
    /// Base name of the screenshot copied in OnFuncRequest; .png is appended there.
    /// </summary>
    private const string SCREENSHOT_FILENAME = "ScreenShot";

    /// <summary>
    /// Only when this scene finishes loading does OnLevelFinishedLoading open the share view.
    /// </summary>
    private const string MAIN_SCENE = "MiffysDay";
    /// <summary>
    /// Method name used with InvokeRepeating, IsInvoking and CancelInvoke. It must match
    /// checkOrderState exactly, or the repeating poll will not find the method.
    /// </summary>
    private const string CHECKORDERSTATE_FUN = "checkOrderState";

    /// <summary>
    /// Build index that NextSecne skips when moving to the next scene.
    /// </summary>
    private const int SPLASH_OPG = 1;

    private bool mExecuted = false;

    /// <summary>
    /// One-shot actions. SGInit and SGLogin store one only while its slot is empty, and the
    /// matching callback runs and clears it. OnLogout clears both.
    /// </summary>
    private System.Action mAfterLogin;
    private System.Action mAfterInit;

    public List<SGUProduct> ProductList
    {
        get
        {
            return mProductList;
        }
    }

    /// <summary>
    /// Order being polled; set when OnOrderState reports accepted.
    /// </summary>
    private string mOrderID = string.Empty;

    /// <summary>
    /// Subscribing here pairs with the unsubscribe in OnDisable, so a disabled object stops
    /// reacting to scene loads.
    /// </summary>
    void OnEnable()
    {
        SGShare.IsOpenSGShare = false;

        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Waits half a second and drops to quality level 1 on devices reporting under 480 MB of
    /// graphics memory. It then waits again and loads the next build index. From index 0 the next
    /// is 1, which equals SPLASH_OPG, so index 2 loads.
    /// </summary>
    public IEnumerator NextSecne()
    {
        yield return new WaitForSeconds(0.5f);

        if (SystemInfo.graphicsMemorySize < 480)
        {
            QualitySettings.SetQualityLevel(1, true);
        }

        yield return new WaitForSeconds(0.5f);

        int nextSceneIdx = SceneManager.GetActiveScene().buildIndex + 1;

        if (nextSceneIdx == SPLASH_OPG) nextSceneIdx += 1;

        SceneManager.LoadScene(nextSceneIdx);
    }

    /// <summary>
    /// Singleton setup, separate from the SDK callback OnInit(SGUResult). DontDestroyOnLoad keeps
    /// this registered callback target alive across scene loads.
    /// </summary>
    protected override void OnInit()
    {
        DontDestroyOnLoad(gameObject);

        SGU.initialize(this);
        SGData.IsChinaVersion = true;
        mAndroidUtil = new SGAndroidUtil();

        // Copies settings from a Resources asset into the static SGSDKConst fields. If the asset
        // is missing, an error is logged and the statics are left unchanged.
        RENNOTIA.SGSDKConst sgSDKConst = Resources.Load<RENNOTIA.SGSDKConst>("SGSDKConst");

        if (sgSDKConst != null)
        {
            SGSDKConst.GameKey = sgSDKConst.GameKey;
            SGSDKConst.GameSecret = sgSDKConst.GameSecret;
            SGSDKConst.GameServer = sgSDKConst.GameServer;
            SGSDKConst.GameServer_China = sgSDKConst.GameServer_China;
            SGSDKConst.GameServer_China_Debug = sgSDKConst.GameServer_China_Debug;

            Debug.LogFormat("key:{0}", SGSDKConst.GameKey);
        }
        else
        {
            Debug.LogError("SGSDKConst not found!");
        }
    }

    /// <summary>
    /// With the local flag false, a redemption unlock marks freemium as unlocked before SDK init
    /// starts. The init result arrives in OnInit(SGUResult), which runs mAfterInit.
    /// </summary>
    public void SGInit(Action afterInit = null)
    {
        if (mAfterInit == null)
        {
            mAfterInit = afterInit;
        }

        bool forceUnlockValue = false;
        if (IAPManager.RedemptionUnlocked && !forceUnlockValue)
        {
            Debug.Log("SGUSDKCallback - SGInit Unlock by RedemptionUnlocked");
            IAPManager.Instance.SetFreemiumUnlocked(true);
        }
        string config = "gameServerClass=com.sg.util.SGGameServerPeep&game=Miffy&localtion=beijing&widget=hidden";

        SGU.Init(config, false);
    }

    public void SGLogin(Action afterLogin = null)
    {
        if (mAfterLogin == null)
        {
            mAfterLogin = afterLogin;
        }

        string recoverToken = PlayerPrefs.GetString(SGToken, string.Empty);

        Debug.LogFormat("SGLogin, has RecoverToken:{0}", !string.IsNullOrEmpty(recoverToken));

        // Falls back to a full login when no recover token is saved or the SDK lacks recover
        // support. Either way, the answer comes to OnLogin.
        if (string.IsNullOrEmpty(recoverToken) || !SGU.IsSupport("recover"))
        {
            SGU.Login();
        }
        else
        {
            SGU.Recover(recoverToken);
        }
    }

    public void SGLogout()
    {
        // The context is set before asking the SDK to log out; the scene change itself happens in
        // OnLogout on success.
        Singleton<SceneTransitionManager>.Instance.SetContext(new WakeUpSceneContext());
        SGU.Logout();
    }

    public void SGGameRecord()
    {
        SGU.GetTreasureList(GETTREASURELIST_PARA);
    }

    public void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        Debug.LogFormat("OnLevelFinishedLoading, name:{0}, is open share:{1}", scene.name, SGShare.IsOpenSGShare);
        if (SGShare.IsOpenSGShare && scene.name == MAIN_SCENE)
        {
            SGShare.ShowShare();
        }
    }

    /// <summary>
    /// Does nothing when offline. Depending on state, it runs waitLogin at once, after login, or
    /// after init and login, showing the loading view for two seconds. An action already waiting in
    /// the one-shot slots takes precedence over these.
    /// </summary>
    public void CheckLoginAndBuy()
    {
        if (SGNetwork.Get.CheckNetwork())
        {
            if (SGData.IsInit)
            {
                if (SGData.IsLogin)
                {
                    Debug.Log("checkLogin, is login");
                    StartCoroutine(waitLogin());
                }
                else
                {
                    Debug.Log("checkLogin, not login");

                    SGLogin(() =>
                    {
                        StartCoroutine(waitLogin());
                    });

                    SGLoading.Visible = true;
                    SGLoading.Get.SetAliveTime(2f);
                }
            }
            else
            {
                Debug.Log("checkLogin, not init");

                SGInit(() =>
                {
                    SGLogin(() =>
                    {
                        StartCoroutine(waitLogin());
                    });
                });

                SGLoading.Visible = true;
                SGLoading.Get.SetAliveTime(2f);
            }
        }
    }

    /// <summary>
    /// Waits one second, then starts a purchase only if the freemium unlock is still off, for
    /// example when OnTreasureList did not set it.
    /// </summary>
    private IEnumerator waitLogin()
    {
        yield return new WaitForSeconds(1f);
        if (!IAPManager.FreemiumUnlocked)
        {
            Buy();
        }
    }

    /// <summary>
    /// Buys only the first listed product. A null list, an empty list or a null first entry just
    /// logs and returns, and exceptions are logged and swallowed. The payment outcome arrives in
    /// OnPay.
    /// </summary>
    public void Buy()
    {
        try
        {
            if (mProductList == null)
            {
                Debug.Log("mProductList == null");
                return;
            }

            if (mProductList.Count == 0)
            {
                Debug.Log("Buy, ProductList count == 0");
                return;
            }

            if (mProductList[0] == null)
            {
                Debug.Log("Buy, mProductList[0] == null");
                return;
            }

            SGUProduct product = mProductList[0];

            if (product != null)
            {
                Debug.LogFormat("Buy, ProductID:{0}", product.ProductID);
                SGU.Buy(product.ProductID);
            }
        }
        catch (Exception e)
        {
            Debug.LogFormat("Buy, Exception:{0}", e.Message);
        }
    }

    #region SGUCallbackEntity

    public void OnDebugInfo(string info)
    {
    }

    /// <summary>
    /// Only successful results act. Code 1131 runs the restore ext method, and 1140 shows hint 2505
    /// only if the player tapped restore, then clears that flag. A Restore cookie sends the receipt
    /// as restore data and completes the purchase with false; the code and cookie switches run
    /// independently.
    /// </summary>
    public void OnExtMethod(SGUResult resultCode, SGUExtMethodResult result)
    {
        Debug.LogFormat("OnExtMethod, result:{0}", resultCode);

        if (resultCode == SGUResult.RESULT_SUCCESS)
        {
            switch (result.Code)
            {
                case 1131:
                    SGU.RunExtMethod("restore", string.Empty);
                    break;

                case 1140:

                    Debug.LogFormat("iOSNothingRestore, IsClickRestore:{0}", IAPView.GetInstance().IsClickRestore);

                    if (IAPView.GetInstance().IsClickRestore)
                    {
                        SGHint.Get.ShowHint(2505, 0f);
                        IAPView.GetInstance().IsClickRestore = false;
                    }

                    break;
            }

            switch (result.Cookie)
            {
                case "Restore":
                    SGServer.Get.OnPayment(SGServer_PaymentService.RESTOREDATA, SGU.GetReceipt());
                    IAPManager.Instance.DoPurchaseSuccess(false);
                    break;
            }
        }
    }

    /// <summary>
    /// IsInit is cleared first, so a failed init leaves it false. The list is cleared before
    /// requesting products so a repeated init does not duplicate entries, and mAfterInit is nulled
    /// after running so it fires once.
    /// </summary>
    public void OnInit(SGUResult resultCode)
    {
        Debug.LogFormat("OnInit, result:{0}", resultCode);

        SGLoading.Visible = false;

        SGData.IsInit = false;

        if (resultCode == SGUResult.RESULT_SUCCESS)
        {
            SGData.IsInit = true;
            mProductList.Clear();
            StartCoroutine(handleGetProductList(1f));

            if (mAfterInit != null)
            {
                mAfterInit();
                mAfterInit = null;
            }
        }



    }

    private IEnumerator handleGetProductList(float second)
    {
        // Scaled WaitForSeconds never elapses at time scale 0. The scale is therefore raised to
        // 0.00001 and the wait shrunk to match: 1 s becomes 0.00001 scaled seconds, still about
        // one real second.
        if (Time.timeScale <= 0f)
        {
            Time.timeScale = 0.00001f;
            second = 0.00001f * second;
        }

        yield return new WaitForSeconds(second);

        Singleton<LocalisationManager>.Instance.Initialize();
        string lang = Singleton<LocalisationManager>.Instance.CurrentLocale.LocaleString.ToLower();

        // zh-hans becomes zh-cn, and anything other than zh-tw, zh-cn or en becomes en. For
        // example, fr-FR is lowered to fr-fr and ends as en.
        if (lang == "zh-hans")
        {
            Debug.LogWarning("SG OnInit lang: " + lang);
            lang = "zh-cn";
        }
        Debug.LogWarning("SG OnInit lang: " + lang);
        if (lang != "zh-tw" && lang != "zh-cn" && lang != "en") { lang = "en"; }

        SGU.RunExtMethod("changeLanguage", lang);

        yield return new WaitForSeconds(second);

        SGU.GetProductList(string.Empty);



        // Any time scale below 1 at this point is set to 0, including the temporary 0.00001 set
        // above.
        if (Time.timeScale < 1f)
        {
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Called from OnProduct, which has already checked recover support; an empty token still falls
    /// back to a full login.
    /// </summary>
    private IEnumerator handleLogin()
    {
        yield return new WaitForSeconds(0.1f);

        string token = PlayerPrefs.GetString(SGToken, string.Empty);

        if (string.IsNullOrEmpty(token))
        {
            SGU.Login();
        }
        else
        {
            SGU.Recover(token);
        }


    }

    /// <summary>
    /// Each RESULT_FAIL in OnLogin schedules this, so failed logins are retried one second apart
    /// for as long as they keep failing.
    /// </summary>
    private IEnumerator loginAgain()
    {
        yield return new WaitForSeconds(1f);

        SGU.Login();
    }

    public void OnLogin(SGUResult resultCode, SGUAccount account)
    {
        SGLoading.Visible = false;
        Debug.LogFormat("OnLogin, result:{0}, account is null:{1}", resultCode, account == null);

        if (resultCode == SGUResult.RESULT_FAIL)
        {
            StartCoroutine(loginAgain());
            return;
        }

        // Results other than success and failure end here with no retry.
        if (resultCode != SGUResult.RESULT_SUCCESS)
        {
            return;
        }

        // A saved token lets later SGLogin and handleLogin calls recover the session instead of
        // doing a full login.
        if (account != null && !string.IsNullOrEmpty(account.RecoverToken))
        {
            Debug.Log("OnLogin, RecoverToken received");
            PlayerPrefs.SetString(SGToken, account.RecoverToken);
        }

        SGData.IsLogin = true;

        // When an OpenID is known, requests restore data using a payload with state NONE and no
        // product or order.
        if (!string.IsNullOrEmpty(SGData.OpenID))
        {
            SGPayData payData = new SGPayData(SGData.OpenID, OrderState.NONE, null, null);
            string payDataStr = JsonConvert.SerializeObject(payData);
            SGServer.Get.OnPayment(SGServer_PaymentService.RESTOREDATA, payDataStr);
        }

        // mAfterLogin is not run here; it fires from OnTreasureList once the treasure record
        // arrives.
        SGGameRecord();
    }

    public void OnLogout(SGUResult resultCode)
    {
        Debug.LogFormat("OnLogout, result:{0}", resultCode);

        if (resultCode != SGUResult.RESULT_SUCCESS)
        {
            return;
        }

        SGServer.Get.SGId_Clear();

        // An empty token makes the next SGLogin do a full login.
        PlayerPrefs.SetString(SGToken, string.Empty);
        IAPManager.Instance.SetFreemiumUnlocked(false);

        mAfterInit = null;
        mAfterLogin = null;

        SGData.IsLogin = false;

        // Each persistent object is destroyed before the splash scene reloads; when one is absent,
        // only a log line is written.
        if (null != TimeController.Instance.gameObject)
        {
            Destroy(TimeController.Instance.gameObject);
        }
        else
        {
            Debug.Log("OnLogout, Time Controller is null");
        }

        if (null != STRemoteConfig.instance)
        {
            Destroy(STRemoteConfig.instance.gameObject);
        }
        else
        {
            Debug.Log("OnLogout, STRemoteConfig is null");
        }

        if (null != ScreenTransitionManager.Instance.gameObject)
        {
            Destroy(ScreenTransitionManager.Instance.gameObject);
        }
        else
        {
            Debug.Log("OnLogout, Screen Transition Manager is null");
        }

        SceneManager.LoadScene("00_Splash_Screen_Uoo");
    }

    public void OnOrderInfo(SGUResult resultCode, SGUOrder order)
    {
    }

    /// <summary>
    /// Runs every two seconds through InvokeRepeating with no initial delay. It polls at about 0,
    /// 2, ..., 18 seconds for counts 0 to 9. The eleventh call, at about 20 seconds, cancels the
    /// repeat, resets the counter and logs.
    /// </summary>
    private void checkOrderState()
    {
        mGetOrderStateTries++;

        if (mGetOrderStateTries < 10)
        {
            Debug.LogFormat("checkOrderState, try count:{0}, order ID:{1}", mGetOrderStateTries, mOrderID);
            SGU.GetOrderState(mOrderID);
        }
        else
        {
            if (IsInvoking(CHECKORDERSTATE_FUN))
            {
                CancelInvoke(CHECKORDERSTATE_FUN);
            }

            mGetOrderStateTries = -1;
            Debug.Log("show_msgbox_for_cannot_deliver_within_10_tries");
        }
    }

    /// <summary>
    /// Handles only RESULT_ITEM reports. Accepted records the order ID and starts polling, and
    /// succeeded starts polling if it is not already running. Confirming and delivering wait;
    /// failed and cheated reset the counter and log.
    /// </summary>
    public void OnOrderState(SGUResult resultCode, SGUOrderState order_state)
    {
        Debug.LogFormat("OnOrderState, resultCode:{0}, state:{1}, orderid:{2}",
            resultCode, order_state.State, order_state.OrderID);

        if (resultCode == SGUResult.RESULT_ITEM)
        {
            if (order_state.State == "accepted")
            {
                mOrderID = order_state.OrderID;

                if (!IsInvoking(CHECKORDERSTATE_FUN))
                {
                    InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
                }
            }
            else if ((order_state.State == "confirming") ||
                (order_state.State == "delivering"))
            {
                // do nothing
            }
            else if (order_state.State == "succeeded")
            {
                if (!IsInvoking(CHECKORDERSTATE_FUN))
                {
                    InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
                }
            }
            else if (order_state.State == "failed")
            {
                mGetOrderStateTries = -1;
                Debug.Log("show_msgbox_for_payment_failure");
            }
            else if (order_state.State == "cheated")
            {
                mGetOrderStateTries = -1;
                Debug.Log("show_msgbox_for_not_fully_paid");
            }
            else if (order_state.State == "delivered")
            {
                // Delivery stops polling and records the purchase on the server when an OpenID is
                // known. It then resets the counter and reports success to IAPManager.
                if (IsInvoking(CHECKORDERSTATE_FUN))
                {
                    CancelInvoke(CHECKORDERSTATE_FUN);
                }

                if (!string.IsNullOrEmpty(SGData.OpenID))
                {
                    SGPayData payData = new SGPayData(SGData.OpenID, OrderState.NORMAL, order_state.ProductID, order_state.OrderID);
                    string payDataStr = JsonConvert.SerializeObject(payData);
                    SGServer.Get.OnPayment(SGServer_PaymentService.PAYSAVE, payDataStr);
                }
                else
                {
                    Debug.Log("SGServer payData can't find SGData.OpenID.");
                }

                mGetOrderStateTries = -1;

                IAPManager.Instance.DoPurchaseSuccess(true); ;
            }
        }
    }

    /// <summary>
    /// Success starts order polling; failure and cancellation show the same cancelled message;
    /// other results do nothing.
    /// </summary>
    public void OnPay(SGUResult resultCode)
    {
        Debug.LogFormat("#### OnPay: resultCode={0} ####", resultCode);

        if (resultCode == SGUResult.RESULT_SUCCESS)
        {
            if (!IsInvoking(CHECKORDERSTATE_FUN))
            {
                InvokeRepeating(CHECKORDERSTATE_FUN, 0f, 2f);
            }
        }
        else if (resultCode == SGUResult.RESULT_FAIL)
        {
            IAPView.GetInstance().WarningDialog(Singleton<LocalisationManager>.Instance.GetText("IAP/TRANSACTION_CANCELLED_MESSAGE"));
        }
        else if (resultCode == SGUResult.RESULT_CANCELLED)
        {
            IAPView.GetInstance().WarningDialog(Singleton<LocalisationManager>.Instance.GetText("IAP/TRANSACTION_CANCELLED_MESSAGE"));
        }
    }

    public void OnPlayerDetails(SGUResult resultCode, SGUPlayerDetails details)
    {
    }

    public void OnProduct(SGUResult resultCode, SGUProduct product)
    {
        Debug.LogFormat("OnProduct, result:{0}, product.ID:{1}, product.ProductID:{2}", resultCode,
            product != null ? product.ID : null, product != null ? product.ProductID : null);

        // Async and failed results return before the list or GetProductListCallback is touched.
        if (resultCode == SGUResult.RESULT_ASYNC || resultCode == SGUResult.RESULT_FAIL)
        {
            return;
        }

        try
        {
            if (product != null)
            {
                mProductList.Add(product);

                // On the last item, if init has finished, a token is saved and recover is
                // supported, handleLogin is started to recover the session.
                if (resultCode == SGUResult.RESULT_ITEM_END)
                {
                    string token = PlayerPrefs.GetString(SGToken, string.Empty);
                    Debug.LogFormat("SGSDKHandler, has sgToken:{0}, is supoort recover:{1}", !string.IsNullOrEmpty(token), SGU.IsSupport("recover"));

                    if (SGData.IsInit && !string.IsNullOrEmpty(token) && SGU.IsSupport("recover"))
                    {
                        StartCoroutine(handleLogin());
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogFormat("OnProduct Exception:{0}", e.Message);
        }

        // Raised even when adding the product threw, since that exception is caught above.
        if (GetProductListCallback != null)
        {
            GetProductListCallback();
        }
    }

    public void OnRemoteLog(SGUResult resultCode)
    {
    }

    public void OnRemoteLogValue(SGUResult resultCode, string key, int value, string msg)
    {
    }

    public void OnStartGame(SGUResult resultCode)
    {
    }

    public void OnState(SGUState state)
    {
    }

    public void OnStopGame(SGUResult resultCode)
    {
    }

    public void OnTreasureList(string record, SGUCallback.SGUCallbackJSON info = null)
    {
        Debug.LogFormat("OnTreasureList: {0}", record);

        try
        {
            // Each data entry's value is cast to a list, and its first element replaces record, so
            // the last entry wins. Any exception returns before the unlock and before mAfterLogin
            // runs.
            if (info != null && info.Code == SGUResult.RESULT_ITEM && info.Data != null)
            {
                string record2 = string.Empty;

                foreach (KeyValuePair<string, object> innerInfo in info.Data)
                {
                    Debug.LogFormat("OnTreasureList, Data:{0}", innerInfo.Value);
                    IList list = (IList)innerInfo.Value;
                    Debug.LogFormat("OnTreasureList, list[0]:{0}", list[0]);
                    record = list[0].ToString();
                }

                Debug.LogFormat("OnTreasureList record: {0}", record);
            }
        }
        catch (Exception e)
        {
            Debug.LogFormat("OnTreasureList, Exception:{0}", e.Message);
            return;
        }

        if (!string.IsNullOrEmpty(record))
        {
            SGUTreasure treasure = JsonConvertWrapper.DeserializeObject<SGUTreasure>(record);

            Debug.LogFormat("OnTreasureList, Treasure Name:{0}, Count:{1}", treasure.Name, treasure.Count);

            // Unlocks when the name is unlock in any letter case and the count converts to true,
            // for example a numeric count of 1 but not 0.
            if (treasure.Name.ToLower().Equals("unlock") && Convert.ToBoolean(treasure.Count))
            {
                IAPManager.Instance.SetFreemiumUnlocked(true);
            }

            // Runs only when a record was found, so an empty record leaves mAfterLogin pending.
            if (mAfterLogin != null)
            {
                mAfterLogin();
                mAfterLogin = null;
            }
        }
    }

    #endregion

    private void waitBuyMiffy(bool ok, WWW www)
    {
        Debug.LogFormat("waitBuyMiffy, ok:{0}, text:{1}", ok, www.text);
    }

    /// <summary>
    /// Unlocks when the parsed JSON object has an Unlock entry whose text is true in any letter
    /// case; other results only log.
    /// </summary>
    private void waitGameRecord(bool ok, WWW www)
    {
        Debug.LogFormat("waitGameRecord, ok:{0}, text:{1}", ok, www.text);

        if (ok && !string.IsNullOrEmpty(www.text))
        {
            object o = MiniJSON.Json.Deserialize(www.text);

            if (o != null)
            {
                Dictionary<string, object> result = o as Dictionary<string, object>;

                if (result.ContainsKey("Unlock"))
                {
                    string t = result["Unlock"].ToString();

                    if (t.ToLower() == "true")
                    {
                        IAPManager.Instance.SetFreemiumUnlocked(true);
                    }
                }
            }
        }
    }

    public void OnExitCancelled()
    {
    }

    /// <summary>
    /// On success, hides the share view if it is showing.
    /// </summary>
    public void OnShareScreen(SGUResult resultCode, string path)
    {
        Debug.LogFormat("OnShareScreen, result:{0}", resultCode);

        if (resultCode != SGUResult.RESULT_SUCCESS)
        {
            return;
        }

        if (SGShare.Visible)
        {
            SGShare.Visible = false;
        }
    }

    public void OnFuncRequest(SGUResult resultCode, string func, string id, string arg)
    {
        if (resultCode == SGUResult.RESULT_FAIL)
        {
            return;
        }

        switch (func)
        {
            // After the screenshot action finishes, copies ScreenShot.png from the persistent data
            // path into the folder named by arg, creating it if needed, and notifies the SDK. A
            // copy error is only logged, so no notification is sent.
            case "screenshot":

                StartCoroutine(
                    SGShare.DoScreenShotAction(EShareMessage.Painting, null, () =>
                {
                    string fromPath = Path.Combine(Application.persistentDataPath, string.Format("{0}.png", SCREENSHOT_FILENAME));
                    string toPath = Path.Combine(arg, string.Format("{0}.png", SCREENSHOT_FILENAME));

                    try
                    {
                        if (!Directory.Exists(arg))
                        {
                            Directory.CreateDirectory(arg);
                        }
                        File.Copy(fromPath, toPath, true);
                        SGU.NotifyFuncRequestResult(func, id, resultCode.ToString());
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("OnFuncRequest screenshot error:{0}", e.Message);
                    }
                }));

                break;
            // Logout requests end in OnLogout; other func names are ignored.
            case "logout":
                SGU.Logout();
                break;
        }
    }

    public void OnPayOrder(SGUResult resultCode, SGUOrder order)
    {
    }

    public void OnUnlock()
    {
    }

    /// <summary>
    /// Does nothing until the SDK has initialized; the URL comes from the server object.
    /// </summary>
    public void OpenCrosspromotion()
    {
        if (!SGData.IsInit)
        {
            return;
        }

        string url = SGServer.Get.GetCrossPromoUrl();

        Debug.Log("CrossPromotion url : " + url);
        mAndroidUtil.LaunchWebView(url);
    }

    public void OpenWebView(string url)
    {
        Debug.Log("OpenWebView url : " + url);
        mAndroidUtil.LaunchWebView(url);
    }

    /// <summary>
    /// Opens the same web view as OpenWebView; the title is not passed on.
    /// </summary>
    public void OpenWebViewWithBar(string url, string title)
    {
        Debug.Log("OpenWebViewWithBar url : " + url);
        mAndroidUtil.LaunchWebView(url);
    }
}
