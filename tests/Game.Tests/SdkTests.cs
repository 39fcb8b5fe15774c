/*
 * Exercises the SDK glue against the local server and the account file under DataPath. It covers
 * init, login, token recovery and logout through SGUSDKCallback, and buying with order polling. It
 * also covers restore and treasure records while the server is unreachable, the settings dialog,
 * the Android util calls, and SGUCallback turning JSON messages into typed calls on an entity. The
 * static switches SGUtil.PayForTests and SignInSeconds change how the SDK side behaves and are put
 * back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sg.util;
using com.valrovo.sgandroidutil;
using Newtonsoft.Json.Linq;
using RENNOTIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SdkTests : TestBase
    {
        static SGUSDKCallback Sdk()
        {
            return SGSingleton<SGUSDKCallback>.Get;
        }

        public override void Dispose()
        {
            // Reset before base.Dispose, so a test that paid or delayed sign-in leaves no switch
            // on for the next one.
            SGUtil.PayForTests = false;
            SGUtil.SignInSeconds = 0;
            base.Dispose();
        }

        /// <summary>
        /// Reads the account file under DataPath. The tests compare its OpenID, Token and
        /// DeliveredOrders with what the game received.
        /// </summary>
        JObject Account() => JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "sgutil_account.json")));

        static string Scene() => SceneManager.GetActiveScene().name;

        [Fact]
        public void Job2_LoginRecoverAndLogoutBackToTheSplashScene()
        {
            StartServer();
            var sdk = Sdk();
            bool record = false;
            // Login runs inside init's callback, so it starts only once init is done. record turns
            // true when login's own callback fires.
            sdk.SGInit(() => sdk.SGLogin(() => record = true));
            Assert.True(RunUntil(() => record));
            var acc = Account();
            Assert.Equal((string)acc["Token"], PlayerPrefs.GetString(SGUSDKCallback.SGToken));
            Assert.True(SGData.IsLogin && SGData.SessionID != "");
            Assert.Equal(((string)acc["OpenID"], (string)acc["Token"], "Guest"), (SGData.OpenID, SGData.Token, SGData.KidName));
            Assert.True(RunUntil(() => server.Requests.Any(r => r.Path == "/restoredata")));
            // The restore request carries paydata as a JSON string, and its openid must match the
            // account's.
            Assert.Equal((string)acc["OpenID"], (string)JObject.Parse(server.Requests.First(r => r.Path == "/restoredata").Fields["paydata"])["openid"]);

            // With a saved token the SDK is asked to recover: a stale token signs nobody in.
            SGData.IsLogin = false;
            PlayerPrefs.SetString(SGUSDKCallback.SGToken, "stale");
            sdk.SGLogin();
            // One second is given to the stale token, and login must still be off afterwards.
            Player.Run(1);
            Assert.False(SGData.IsLogin);
            PlayerPrefs.SetString(SGUSDKCallback.SGToken, (string)acc["Token"]);
            sdk.SGLogin();
            Assert.True(RunUntil(() => SGData.IsLogin));

            sdk.StartCoroutine(sdk.NextSecne());
            Assert.True(RunUntil(() => Scene() == "MiffysDay"));
            // The game is unlocked before logout so the asserts can see logout clear it. Logout
            // also clears the saved token, login flag, OpenID and SessionID, and returns to the
            // splash scene.
            IAPManager.Instance.SetFreemiumUnlocked(true);
            sdk.SGLogout();
            Assert.True(RunUntil(() => Scene() == "00_Splash_Screen_Uoo"));
            Assert.Equal("", PlayerPrefs.GetString(SGUSDKCallback.SGToken));
            Assert.False(IAPManager.FreemiumUnlocked);
            Assert.False(SGData.IsLogin);
            Assert.Equal(("", ""), (SGData.OpenID, SGData.SessionID));

            sdk.StartCoroutine(sdk.NextSecne());
            Assert.True(RunUntil(() => Scene() == "MiffysDay"));
            // Back in the main scene with fresh objects, the day starts with the waking manager
            // still Sleeping.
            new GameObject("Character").AddComponent<CharacterBehaviour>();
            var waking = new GameObject("WakingUpManager").AddComponent<WakingUpManager>();
            var time = new GameObject("TimeController").AddComponent<TimeController>();
            Assert.True(RunUntil(() => time.IsDayStarted));
            Assert.Equal(WakingUpManager.SleepingState.Sleeping, waking.State);
        }

        /// <summary>
        /// Finds an active InformationDialogManager in the scene, or null.
        /// </summary>
        static InformationDialogManager Dialog() => UnityEngine.Object.FindObjectOfType<InformationDialogManager>();

        [Fact]
        public void Job3_CheckLoginAndBuyWarnsWhenUnpaidAndUnlocksWhenDelivered()
        {
            StartServer();
            var sdk = Sdk();
            // The player takes two seconds at the sign-in screen: init's product list (asked for two seconds after
            // init) is in before the buy that follows login by a second.
            SGUtil.SignInSeconds = 2;
            // Without PayForTests, the buy ends in a dialog with the cancelled text, yet init and
            // login have happened and nothing is unlocked.
            sdk.CheckLoginAndBuy();
            Assert.True(RunUntil(() => Dialog() != null));
            Assert.Contains(Dialog().GetComponentsInChildren<Text>(), t => t.text == "The purchase was cancelled.");
            Assert.True(SGData.IsInit && SGData.IsLogin);
            Assert.False(IAPManager.FreemiumUnlocked);

            var polls = new List<float>();
            // Every log line starting with checkOrderState records Time.time, giving the number
            // and spacing of order polls. The finally removes the hook and the payment switch even
            // if the wait fails.
            Application.LogCallback log = (m, s, t) => { if (m.StartsWith("checkOrderState")) polls.Add(Time.time); };
            Application.logMessageReceived += log;
            try
            {
                SGUtil.PayForTests = true;
                sdk.CheckLoginAndBuy();
                Assert.True(RunUntil(() => IAPManager.FreemiumUnlocked));
            }
            finally { Application.logMessageReceived -= log; SGUtil.PayForTests = false; }
            // Expects two polls 2 seconds apart within a 0.05 margin. The server then gets one
            // payment with this OpenID and the asserted product id.
            Assert.Equal(2, polls.Count);
            Assert.InRange(polls[1] - polls[0], 1.99f, 2.05f);
            Assert.True(RunUntil(() => server.Payments.Count == 1));
            Assert.Equal(SGData.OpenID, (string)server.Payments[0].PayData["openid"]);
            Assert.Equal("com.rennotia.game.unlockall", (string)server.Payments[0].PayData["productID"]);
        }

        static string HintText() => SGUIBase<SGHint>.Get.GetComponent<SGHintComponent>().Hint.text;

        [Fact]
        public void Job4_TreasureRecordAndRestoreUnlock()
        {
            // The game server is out of reach at first: its requests wait for a player id.
            var sdk = Sdk();
            bool record = false;
            sdk.SGInit(() => sdk.SGLogin(() => record = true));
            Assert.True(RunUntil(() => record && sdk.ProductList.Count > 0));
            Assert.False(IAPManager.FreemiumUnlocked);

            // A restore without IsClickRestore set shows no restore hint. With it set, the hint
            // appears and the flag is cleared.
            SGU.RunExtMethod("restore", "");
            Player.Run(0.2f);
            Assert.NotEqual(SGTextConst.S(2505), HintText());
            IAPView.GetInstance().IsClickRestore = true;
            SGU.RunExtMethod("restore", "");
            Assert.True(RunUntil(() => HintText() == SGTextConst.S(2505)));
            Assert.False(IAPView.GetInstance().IsClickRestore);

            SGUtil.PayForTests = true;
            sdk.Buy();
            Assert.True(RunUntil(() => IAPManager.FreemiumUnlocked));
            SGUtil.PayForTests = false;
            // With the unlock cleared locally, SGGameRecord brings it back, and so does a restore
            // call after clearing it again.
            IAPManager.Instance.SetFreemiumUnlocked(false);
            sdk.SGGameRecord();
            Assert.True(RunUntil(() => IAPManager.FreemiumUnlocked));

            IAPManager.Instance.SetFreemiumUnlocked(false);
            SGU.RunExtMethod("restore", "");
            Assert.True(RunUntil(() => IAPManager.FreemiumUnlocked));
            StartServer();
            // The server starts only now. The wait calls GetSGId on every pass until a restoredata
            // request includes the first delivered order as its receipt.
            string order = (string)Account()["DeliveredOrders"][0];
            // Back online, the next try for a player id sends what waited, the receipt among it.
            Assert.True(RunUntil(() => { SGServer.Get.GetSGId(); return server.Requests.Any(r => r.Path == "/restoredata" && r.Fields["paydata"].Contains("\"receipt\":\"" + order)); }));
        }

        [Fact]
        public void Job6_SettingsDialog()
        {
            var sdk = Sdk();
            var m = SettingsDialog();
            m.OpenDialog();
            // Opening the dialog pauses the game at timeScale 0, and the logout button stays
            // hidden while nobody is logged in.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(m.LogOutBtn.activeSelf);
            var items = m.langScrollContentRect.GetComponentsInChildren<Toggle>();
            // There is one toggle per supported locale in the same order, each labelled with its
            // language. Item 1 switches to ESGLanguage.CN.
            Assert.Equal(LocalisationManager.Instance.SupportedLocales.Select(l => l.Language), items.Select(i => i.GetComponentInChildren<Text>().text));
            Font font = null;
            // The handler captures the font sent on a language change, and the label must then use
            // that same instance.
            FontManager.Instance.FontChanged += f => font = f;
            items[1].isOn = true;
            Assert.Equal(ESGLanguage.CN, SGTextConst.Language);
            Assert.Equal("简体中文", m.selectedLanguageText.text);
            Assert.Equal("需要网络连接。", LocalisationManager.Instance.GetText("NoInternet"));
            Assert.NotNull(font);
            Assert.Same(font, m.selectedLanguageText.font);

            m.volumeSlider.value = 0;
            m.VolumeSliderEndDrag();
            // Dragging to zero saves 0 and leaves the mute toggle off. Turning it on through
            // MusicToggleClicked stores 0.7 and opens a dialog with the two localized texts
            // asserted.
            Assert.Equal((0f, false), (PlayerPrefs.GetFloat("VolumeMusic"), m.muteToggle.isOn));
            m.muteToggle.isOn = true;
            m.MusicToggleClicked();
            Assert.Equal(0.7f, PlayerPrefs.GetFloat("VolumeMusic"));
            var texts = Dialog().GetComponentsInChildren<Text>().Select(t => t.text);
            Assert.Equal(new[] { "CheckIfMute", "RENNOTIA/RedemptionConfirm" }.Select(LocalisationManager.Instance.GetText), texts);

            m.OnPrivacyPolicy();
            Assert.True(SGUIBase<UIParentalLock>.Visible);
            // The privacy page waits behind the gate: no URL is opened until the gate is passed.
            // Then it opens the _cn file under streamingAssetsPath, matching the language picked
            // above.
            Assert.DoesNotContain(SGAndroidUtilAgent.Urls, u => u.Contains("PrivacyPolicy"));
            PassGate();
            Assert.Equal(Application.streamingAssetsPath + "/PrivacyPolicy_cn.html", SGAndroidUtilAgent.LastUrl);

            // Escape closes the dialog on the next tick and undoes the pause: timeScale goes back
            // to 1 and audio is unpaused.
            Player.PressKey(KeyCode.Escape);
            Player.Tick(0.1f);
            Assert.False(m.gameObject.activeSelf);
            Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));

            sdk.SGInit(() => sdk.SGLogin());
            Assert.True(RunUntil(() => SGData.IsLogin));
            m.OpenDialog();
            Assert.True(m.LogOutBtn.activeSelf);
            m.LogOutBtn.GetComponent<Button>().onClick.Invoke();
            var box = SGUIBase<SGMessageBox>.Get.GetComponent<SGMessageBoxComponent>();
            Assert.Equal(SGTextConst.S(1319), box.Message.text);
            // Logout asks first: half a second without OK keeps the login, and OK ends it.
            Player.Run(0.5f);
            Assert.True(SGData.IsLogin);
            box.ButtonOk.onClick.Invoke();
            Assert.True(RunUntil(() => !SGData.IsLogin));
        }

        [Fact]
        public void Job26_AndroidUtilWebViewDialogAndLocale()
        {
            var sdk = Sdk();
            sdk.OpenWebView("https://a.example/");
            Assert.Equal("https://a.example/", SGAndroidUtilAgent.LastUrl);
            sdk.OpenWebViewWithBar("https://b.example/", "B");
            Assert.Equal("https://b.example/", SGAndroidUtilAgent.LastUrl);
            // Before init, the cross-promotion call opens nothing, so the last URL stays. After
            // init it opens the server's cross-promotion URL.
            sdk.OpenCrosspromotion();
            Assert.Equal("https://b.example/", SGAndroidUtilAgent.LastUrl);
            sdk.SGInit();
            Assert.True(RunUntil(() => SGData.IsInit));
            sdk.OpenCrosspromotion();
            Assert.Equal(SGServer.Get.GetCrossPromoUrl(), SGAndroidUtilAgent.LastUrl);

            var util = new SGAndroidUtil();
            var said = new List<string>();
            util.SetListener(s => said.Add(s));
            util.ShowDialog("Title", "Text", "Yes", "No");
            Assert.Equal(("Title", "Text"), (SGAndroidUtilAgent.ShownDialog.Title, SGAndroidUtilAgent.ShownDialog.Message));
            // The pressed button's label reaches the listener. An SDK call naming no known method
            // sends an error text starting with Unity SDK call error.
            SGAndroidUtilAgent.PressDialogButton("No");
            util.SDKCall("noSuchMethod");
            Assert.Equal("No", said[0]);
            Assert.StartsWith("Unity SDK call error", said[1]);

            Player.Settings.SystemLanguage = SystemLanguage.ChineseTraditional;
            // ChineseTraditional maps to zh and TW.
            Assert.Equal(("zh", "TW"), (util.GetLanguage(), util.GetCountry()));
        }

        // The entity SGUCallback hands its typed calls to, writing each down.
        class Rec : SGUCallbackEntity
        {
            /// <summary>
            /// Each callback appends a short string, some with the result and ids, so one list
            /// assert checks both which calls came and their order. Account holds the last login's
            /// account.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public SGUAccount Account;
            void Add(string s) => Calls.Add(s);
            public void OnDebugInfo(string info) => Add("Debug");
            public void OnState(SGUState state) => Add("State");
            public void OnOrderState(SGUResult r, SGUOrderState o) => Add("OrderState");
            public void OnInit(SGUResult r) => Add("Init " + r);
            public void OnLogin(SGUResult r, SGUAccount a) { Account = a; Add("Login " + r); }
            public void OnLogout(SGUResult r) => Add("Logout " + r);
            public void OnPlayerDetails(SGUResult r, SGUPlayerDetails d) => Add("Details");
            public void OnProduct(SGUResult r, SGUProduct p) => Add("Product " + r + " " + p.ProductID);
            public void OnPay(SGUResult r) => Add("Pay " + r);
            public void OnPayOrder(SGUResult r, SGUOrder o) => Add("PayOrder " + r + " " + o.OrderID + " " + o.Num);
            public void OnTreasureList(string record, SGUCallback.SGUCallbackJSON info = null) => Add("Treasure " + record + " " + (info == null));
            public void OnRemoteLog(SGUResult r) => Add("RemoteLog");
            public void OnRemoteLogValue(SGUResult r, string key, int value, string msg) => Add("RemoteLogValue");
            public void OnStartGame(SGUResult r) => Add("Start");
            public void OnStopGame(SGUResult r) => Add("Stop");
            public void OnExtMethod(SGUResult r, SGUExtMethodResult x) => Add("Ext " + r + " " + x.Cookie + " " + x.Code + " " + x.Message);
            public void OnUnlock() => Add("Unlock");
            public void OnShareScreen(SGUResult r, string path) => Add("Share");
            public void OnExitCancelled() => Add("ExitCancelled");
            public void OnFuncRequest(SGUResult r, string func, string id, string arg) => Add("Func");
        }

        static (SGUCallback, Rec) Callback()
        {
            // Gets the SDK singleton first, then creates a new GameObject with SGUCallback
            // initialised on a new recorder.
            Sdk();
            var rec = new Rec();
            var cb = new GameObject("cb").AddComponent<SGUCallback>();
            cb.initialize(rec);
            return (cb, rec);
        }

        /// <summary>
        /// Builds the envelope OnMessage reads: Code, Message and Data. A non-string message is
        /// serialized to JSON text, so Message is always a string here; Msg(101) sends the text
        /// null.
        /// </summary>
        static string Msg(int code, object message = null, object data = null) =>
            Newtonsoft.Json.JsonConvert.SerializeObject(new { Code = code, Message = message is string ? message : Newtonsoft.Json.JsonConvert.SerializeObject(message), Data = data });

        [Fact]
        public void SGUCallbackSessionMessages()
        {
            var (cb, rec) = Callback();
            var kids = new[] { new { Name = "Ann" }, new { Name = "Bob" } };
            cb.OnMessage(Msg(101));
            // KidIndex 1 picks the second child's name. The account handed to OnLogin carries the
            // login fields plus Application.version.
            cb.OnMessage(Msg(201, "", new { OpenID = "o", SessionID = "s", Token = "t", KidIndex = 1, KidFace = "f", Children = kids, Account = "acc", Phone = "p" }));
            Assert.Equal(("o", "s", "t", 1, "f", "Bob"), (SGData.OpenID, SGData.SessionID, SGData.Token, SGData.KidIndex, SGData.KidFace, SGData.KidName));
            Assert.Equal(("acc", "o", "s", "t", "p", Application.version), (rec.Account.Account, rec.Account.OpenID, rec.Account.SG_SessionID, rec.Account.RecoverToken, rec.Account.Phone, rec.Account.Version));
            // Seven messages give six calls in the list asserted below. The kid messages appear as
            // changeChildData extension calls with code 0.
            cb.OnMessage(Msg(201, ""));
            cb.OnMessage(Msg(801, "", new { KidIndex = 0, KidFace = "g", Children = kids }));
            Assert.Equal((0, "g", "Ann"), (SGData.KidIndex, SGData.KidFace, SGData.KidName));
            // An index of 5 with two children, and later -1, leaves the name at the first child's.
            cb.OnMessage(Msg(1501, "", new { KidIndex = 5, KidFace = "h", Children = kids }));
            Assert.Equal((5, "h", "Ann"), (SGData.KidIndex, SGData.KidFace, SGData.KidName));
            cb.OnMessage(Msg(201, "", new { OpenID = "o2", Token = "t", KidIndex = -1, Children = kids }));
            Assert.Equal(("o2", -1, "Ann"), (rec.Account.OpenID, SGData.KidIndex, SGData.KidName));
            cb.OnMessage(Msg(1601));
            // After the logout message, the ids, face and index are cleared, but the token and
            // name stay.
            Assert.Equal(("", "", "", 0, "t", "Ann"), (SGData.OpenID, SGData.SessionID, SGData.KidFace, SGData.KidIndex, SGData.Token, SGData.KidName));
            Assert.Equal(new[] { "Init RESULT_OK", "Login RESULT_OK",
                "Ext RESULT_OK changeChildData 0 ", "Ext RESULT_OK changeChildData 0 ", "Login RESULT_OK", "Logout RESULT_OK" }, rec.Calls);

            // OnLogin's text form: the session sits between ",session=" and ",uid=".
            cb.OnLogin(Newtonsoft.Json.JsonConvert.SerializeObject(new { Code = 0, Data = new { OpenID = "x", RecoverToken = "r", ChannelParam_SG_GameKey = "k", ChannelLoginExtention = "a=1,session=S1,uid=9" } }));
            Assert.Equal(("x", "r", "S1", "k"), (SGData.OpenID, SGData.Token, rec.Account.SG_SessionID, rec.Account.SG_GameKey));
            // Here session comes before uid, so no session is read: the account's session is empty
            // while SGData keeps S1.
            cb.OnLogin(Newtonsoft.Json.JsonConvert.SerializeObject(new { Code = 0, Data = new { ChannelParam_SG_GameKey = "k", ChannelLoginExtention = ",uid=9,session=S2" } }));
            Assert.Equal(("", "S1"), (rec.Account.SG_SessionID, SGData.SessionID));
            // A failing code leaves no account and records the login as RESULT_FAIL. The auth
            // response text given below makes the parse throw FormatException.
            cb.OnLogin("{\"Code\":2}");
            Assert.Null(rec.Account);
            Assert.Equal("Login RESULT_FAIL", rec.Calls.Last());
            Assert.Throws<FormatException>(() => cb.OnWeChatAuthResp("x,abc"));
        }

        [Fact]
        public void SGUCallbackPurchaseMessages()
        {
            var (cb, rec) = Callback();
            // The order fields reach OnPayOrder. The next message records a failed pay, and the
            // one after records an unlock.
            cb.OnMessage(Msg(1101, "", new { OrderID = "o1", ProductID = "p", Num = 2, State = "new" }));
            cb.OnMessage(Msg(1139));
            cb.OnMessage(Msg(2401));
            // The last product of a list is reported with RESULT_ITEM_END, and an empty list
            // reports nothing.
            cb.OnMessage(Msg(2501, new { products = new[] { new { ProductID = "a" }, new { ProductID = "b" }, new { ProductID = "c" } } }));
            cb.OnMessage(Msg(2501, new { products = new object[0] }));
            // A string message is passed through unchanged as the treasure record, with no JSON
            // info object.
            cb.OnMessage(Msg(2601, "{\"Name\":\"unlock\",\"Count\":1}"));
            string unknown = Msg(1140, "nothing");
            // An unknown code becomes an extension call with an empty cookie, the code and the
            // whole raw message. Text that is not JSON adds no call and does not throw.
            cb.OnMessage(unknown);
            cb.OnMessage("not json");
            Assert.Equal(new[] { "PayOrder RESULT_OK o1 2", "Pay RESULT_FAIL", "Unlock", "Product RESULT_OK a", "Product RESULT_OK b", "Product RESULT_ITEM_END c",
                "Treasure {\"Name\":\"unlock\",\"Count\":1} True", "Ext RESULT_OK  1140 " + unknown }, rec.Calls);
        }
}
}
