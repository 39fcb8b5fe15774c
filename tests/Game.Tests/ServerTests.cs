/*
 * Drives the program's server layer end to end against an in-process game server that the
 * constructor starts. Each test advances engine frames through RunUntil until the server's
 * recorded requests, logs, payments and issued sgids reach the expected state. Boot gets the
 * server singleton and waits until an sgid is stored and the version request has been seen, so
 * tests that need an sgid call it first. Logs and Extra pick logs by title and strip the fields
 * every log carries, so each log's own parameters can be compared as short key/value sets. Scene
 * and the reflection helpers build scene objects the way a scene file would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.valrovo.sgandroidutil;
using GameServer;
using Newtonsoft.Json.Linq;
using RENNOTIA;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 5, 10-14 and 24: the program's server layer against the in-process stand-in server.</summary>
    public class ServerTests : TestBase
    {
        /// <summary>
        /// PlayerPrefs key holding the program's sgid; Sgid reads it with an empty default, so an
        /// empty string means none has been stored yet.
        /// </summary>
        const string SgidKey = "RENNOTIA.MemberData.GarviBexID";

        public ServerTests()
        {
            // Runs after the base constructor has reset the player and statics, so the server
            // starts on a fresh world; StartServer also redirects every request to it.
            StartServer();
            // Fixed to English so the localised texts asserted below match their English strings.
            SGTextConst.Language = ESGLanguage.EN;
        }

        static string Sgid => PlayerPrefs.GetString(SgidKey, string.Empty);
        /// <summary>Adds T to a new inactive object, lets wire set its serialized fields, then activates it (Awake).</summary>
        static T Scene<T>(string name, Action<T> wire) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            wire(c);
            go.SetActive(true);
            return c;
        }

        SGServer Boot()
        {
            var s = SGSingleton<SGServer>.Get;
            // Both conditions are required because an sgid can already sit in PlayerPrefs before
            // the version info is requested; if 600 frames pass without both, the assertion fails
            // the test.
            Assert.True(RunUntil(() => Sgid != string.Empty && server.Requests.Any(r => r.Path == "/versionget")));
            return s;
        }

        /// <summary>
        /// Builds a new list on each call, so counts reflect the logs received up to that moment.
        /// </summary>
        List<LogEntry> Logs(string title) => server.Logs.Where(l => l.Title == title).ToList();
        /// <summary>
        /// Drops null-valued properties and the four fields every log carries, leaving only
        /// title-specific ones; a login log sent with productid p1 gives {productid: p1}, and a
        /// shareclick log gives an empty set.
        /// </summary>
        static Dictionary<string, string> Extra(LogEntry l) => l.Data.Properties()
            .Where(p => p.Value.Type != JTokenType.Null && !new[] { "sgid", "equiptype", "channel", "savetime" }.Contains(p.Name)).ToDictionary(p => p.Name, p => (string)p.Value);
        /// <summary>
        /// Channel the program sent in its /fastsgidget request, used to build expected URLs; First
        /// throws if no such request was made.
        /// </summary>
        string Channel => server.Requests.First(r => r.Path == "/fastsgidget").Fields["channel"];
        /// <summary>
        /// Message text of the information dialog, read through its MessageText field by
        /// reflection.
        /// </summary>
        static string DialogText => Get<Text>(InformationDialogManager.GetInstance(), "MessageText").text;

        [Fact]
        public void Job10_LogsQueuedUntilSgidThenSentWithEachTitlesParameters()
        {
            var posted = new List<string>();
            // Collects the program's own messages announcing each posted log, so the order in
            // which queued logs leave can be checked.
            Application.LogCallback onLog = (m, _, _) => { if (m.StartsWith("SGLogInService PostLogSave!")) posted.Add(m); };
            Application.logMessageReceived += onLog;
            var s = SGSingleton<SGServer>.Get;
            // No sgid yet, so every SendLog below has to be held back until one arrives.
            Assert.Equal(string.Empty, Sgid);
            // Sixteen calls with repeated titles, null, empty and non-numeric data; the asserts
            // below expect one log per sent title, with login keeping p1, freepaycheck ending with
            // checktype 2 and adclick with clickgameid g9.
            var calls = new (LogSave t, string d)[] {
                (LogSave.LOGIN, "p1"), (LogSave.LOGIN, "p2"), (LogSave.INSTALL, "w1"), (LogSave.FREEPAYCHECK, "x"),
                (LogSave.FREEPAYCHECK, "0"), (LogSave.FREEPAYCHECK, "2"), (LogSave.SHOPTIME, null), (LogSave.SHOPITEMCLICK, "p3"),
                (LogSave.ACTBTNCLICK, null), (LogSave.ACTENTER, "1001"), (LogSave.ACTDRAWOK, "1001"), (LogSave.ACTDRAWOK, "1<::>2<::>3"),
                (LogSave.ADClick, ""), (LogSave.ADClick, "g9"), (LogSave.ParentCenterClick, null), (LogSave.ShareClick, null) };
            foreach (var c in calls) s.SendLog(c.t, c.d);
            // Nine titles expected at the server from this batch; shoptime, shopclick and
            // actdrawok are not among them.
            var sent = new[] { "login", "install", "freepaycheck", "shopitemclick", "actbtnclick", "actenter", "adclick", "parentcenterclick", "shareclick" };
            Assert.True(RunUntil(() => server.Logs.Count == sent.Length));
            Application.logMessageReceived -= onLog;
            // Compared sorted, because arrival order at the server is not checked here; the
            // posting order is checked through the captured messages instead.
            Assert.Equal(sent.OrderBy(t => t), server.Logs.Select(l => l.Title).OrderBy(t => t));
            // Each mark occurs only in the message for one of the six logs that carry parameters.
            var marks = new[] { "\"productid\":\"p1\"", "\"wsgid\"", "\"checktype\"", "\"productid\":\"p3\"", "\"actid\"", "\"clickgameid\"" };
            // Mapping each posted message to the mark it contains and dropping the rest must give
            // 0 to 5, so the queued logs were posted in SendLog order.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, posted.Select(m => Array.FindIndex(marks, m.Contains)).Where(i => i >= 0));
            Assert.All(server.Logs, l => Assert.Equal(Sgid, (string)l.Data["sgid"]));
            // Only one sgid was issued, and every log carries it.
            Assert.Equal(server.IssuedSgids, new[] { Sgid });
            var expected = new Dictionary<string, string> { ["login"] = "productid=p1", ["install"] = "wsgid=w1", ["freepaycheck"] = "checktype=2",
                ["shopitemclick"] = "productid=p3", ["actenter"] = "actid=1001", ["adclick"] = "clickgameid=g9" };
            // Titles missing from the map must have no extra fields, which joins to an empty
            // string.
            foreach (var l in server.Logs)
                Assert.Equal(expected.TryGetValue(l.Title, out var e) ? e : "", string.Join("&", Extra(l).Select(p => p.Key + "=" + p.Value)));

            // One second of play between the shop click and SHOPTIME; the viewtime check below
            // expects about that span, within 0.9 to 1.1.
            s.SendLog(LogSave.SHOPCLICK);
            Player.Run(1f);
            s.SendLog(LogSave.SHOPTIME);
            // A second login after boot; the final assertion expects the server to still hold a
            // single login log.
            s.SendLog(LogSave.LOGIN);
            var data = Singleton<SGActivityGameData>.Instance;
            data.CurrentActivityID = "1001";
            data.DrawID = "7";
            // Saving an image is expected to post actdrawdownload carrying the activity and draw
            // ids set just above.
            SGUIBase<SGSaveImage>.Get.ShowImage(new Texture2D(4, 4));
            Assert.True(RunUntil(() => Logs("actdrawdownload").Count == 1 && Logs("shoptime").Count == 1 && Logs("shopclick").Count == 1));
            Assert.InRange(float.Parse(Extra(Logs("shoptime")[0])["viewtime"]), 0.9f, 1.1f);
            // Both titles must appear exactly once and carry actid and drawid from the activity
            // data, not the strings passed to SendLog earlier.
            foreach (var t in new[] { "actdrawok", "actdrawdownload" })
                Assert.Equal(new Dictionary<string, string> { ["actid"] = "1001", ["drawid"] = "7" }, Extra(Logs(t).Single()));
            Assert.Single(Logs("login"));
        }

        /// <summary>Starts offline, logs in (and installs), quits and restarts the engine.</summary>
        static void OfflineStartAndQuit()
        {
            // While offline no request reaches the server, so the login and install logs can only
            // be kept locally.
            Player.Settings.Online = false;
            SGSingleton<SGServer>.Get.SendLog(LogSave.LOGIN);
            SGSingleton<SGServer>.Get.SendLog(LogSave.INSTALL, "w");
            // Quit then Reset acts as closing and relaunching the app; what the program saved on
            // quit has to survive for the next launch to post it.
            Player.Quit();
            Player.Reset();
        }

        void AssertOneLoginLogOfSavedTimes(int times)
        {
            Assert.True(RunUntil(() => server.Logs.Count == 1));
            var log = server.Logs.Single();
            // One login log whose savetime array holds one entry per saved login, and no
            // title-specific fields.
            Assert.Equal(("login", times, 0), (log.Title, log.Data["savetime"].Count(), Extra(log).Count));
            // After posting, the saved-log PlayerPrefs entry must be emptied so the same times are
            // not sent twice.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("RENNOTIA.MemberData.LogSave"));
        }

        [Fact]
        public void Job10_OfflineLoginTimesSavedOnQuitAndPostedOnNextStart()
        {
            OfflineStartAndQuit();
            Player.Settings.Online = true;
            // Going online alone sends nothing; requests only start once the server singleton is
            // used again.
            Assert.Empty(server.Requests);
            var errors = new List<string>();
            // Records exceptions logged by the engine; gaining focus before an sgid exists must
            // not raise any.
            Application.LogCallback onLog = (m, _, t) => { if (t == LogType.Exception) errors.Add(m); };
            Application.logMessageReceived += onLog;
            _ = SGSingleton<SGServer>.Get;
            Player.Tick(1f / 30);
            Player.Focus(true); // gains focus before its sgid arrives
            Boot();
            AssertOneLoginLogOfSavedTimes(1);
            Application.logMessageReceived -= onLog;
            Assert.Empty(errors);
        }

        [Fact]
        public void Job10_OfflineLoginTimesPostedWhenTheGameRegainsFocusOnline()
        {
            OfflineStartAndQuit();
            // Two offline launches plus the login below give three saved login times.
            OfflineStartAndQuit();
            SGSingleton<SGServer>.Get.SendLog(LogSave.LOGIN);
            Player.Run(0.5f);
            Player.Settings.Online = true;
            Assert.Empty(server.Requests);
            // Regaining focus while online is what posts the saved times here, without a Boot
            // call.
            Player.Focus(true);
            AssertOneLoginLogOfSavedTimes(3);
            // After posting, the handler's oldLogs_saved field is expected to be null.
            Assert.Null(Get<SGServerHandler>(SGSingleton<SGServer>.Get, "serverHandler").oldLogs_saved);
        }

        [Fact]
        public void Job11_PaySaveThenRestoreReplacesSgidOncePerClear()
        {
            var s = Boot();
            string first = Sgid;
            SGData.OpenID = "openid-t5";
            var sdk = SGSingleton<SGUSDKCallback>.Get;
            // A delivered order reported by the SDK is expected to produce exactly one payment
            // record at the server.
            sdk.OnOrderState(SGUResult.RESULT_ITEM, new SGUOrderState { State = "delivered", ProductID = "gift101", OrderID = "o1" });
            Assert.True(RunUntil(() => server.Payments.Count == 1));
            var pay = server.Payments[0];
            Assert.Equal((first, "0000", Channel), (pay.Sgid, pay.GameId, pay.Channel));
            // The pay data must carry the open id set above, the product and order ids, and
            // orderState "normal" rather than the "delivered" state passed in.
            Assert.Equal(("openid-t5", "gift101", "o1", "normal"), ((string)pay.PayData["openid"], (string)pay.PayData["productID"], (string)pay.PayData["orderID"], (string)pay.PayData["orderState"]));

            // Clearing the sgid and logging in makes the program get a second sgid, then call
            // /restoredata with it, after which the stored sgid is the first one again.
            s.SGId_Clear();
            sdk.OnLogin(SGUResult.RESULT_SUCCESS, new SGUAccount());
            Func<List<RequestEntry>> restores = () => server.Requests.Where(r => r.Path == "/restoredata").ToList();
            Assert.True(RunUntil(() => restores().Count == 1 && Sgid == first));
            Assert.Equal(2, server.IssuedSgids.Count);
            Assert.Equal(server.IssuedSgids[1], restores()[0].Fields["sgid"]);

            // A further login without a clear must not restore again; waiting for the shareclick
            // log lets enough frames pass before counting restores.
            sdk.OnLogin(SGUResult.RESULT_SUCCESS, new SGUAccount());
            s.SendLog(LogSave.ShareClick);
            Assert.True(RunUntil(() => server.Logs.Count == 1));
            Assert.Single(restores());
            s.SGId_Clear();
            // A new clear followed by a login restores once more.
            sdk.OnLogin(SGUResult.RESULT_SUCCESS, new SGUAccount());
            Assert.True(RunUntil(() => restores().Count == 2 && Sgid == first));
        }

        /// <summary>The events panel made from its prefab and shown from its entry button.</summary>
        static SGActivityView ShownActivityPanel()
        {
            var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/SGActivityPanel")).GetComponent<SGActivityView>();
            // Gives the view an entry button object before ShowView runs.
            view.SGActivityButton = new GameObject("ActivityButton");
            view.ShowView();
            return view;
        }

        [Fact]
        public void Job12_VersionInfoFillsActivitiesEventsPanelPosterAndPaintingPicture()
        {
            // Presets an sgid; the asserts after Boot expect the stored sgid to be replaced by one
            // issued by the server.
            PlayerPrefs.SetString(SgidKey, "a000000042");
            PlayerPrefs.SetInt("SGShowNotice", 1);
            var data = Singleton<SGActivityGameData>.Instance;
            var empty = ShownActivityPanel();
            // The panel can be shown before any version info arrives; it starts with no
            // activities.
            Assert.True(empty.gameObject.activeSelf && data.ActivityList.Count == 0);
            var s = Boot();
            Assert.StartsWith("t", Sgid);
            Assert.Equal(server.IssuedSgids, new[] { Sgid });
            Assert.True(RunUntil(() => data.ActivityList.Count == 2));
            Assert.Contains("Welcome to the painting house", PlayerPrefs.GetString(SGServerHandler.SGRelayService.Announcement_Content_Key));
            Assert.Equal(PlayerPrefs.GetString(SGServerHandler.SGRelayService.Announcement_Content_Key), s.GetAnnouncementContent());
            Assert.False(s.ShowNewAnnouncement());
            // Version info yields two activities with their ids, kinds and picture numbers, in
            // this order.
            Assert.Equal(new[] { ("1001", EActivity.Game, 1), ("1002", EActivity.Easy, 2) }, data.ActivityList.Select(a => (a.ID, a.Kind, a.PictureNo)));

            var canvas = Make<Canvas>("Canvas");
            var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(1024, 1536);
            var button = new GameObject("ActivityButton");
            var tag = new GameObject("NewTag");
            // The menu is built with auto-show on, so after one frame it is expected to open the
            // activity view itself, show the new tag and hide the entry button.
            var menu = Scene<SGMainMenuManager>("MainMenuManager", m =>
            {
                m.canvas = canvas; m.canvasScaler = scaler;
                Set(m, "mActivityNewTag", tag); Set(m, "SGActivityButton", button); Set(m, "isAutoShow", true);
            });
            Player.Tick(1f / 30);
            var view = menu.sgActivityView;
            Assert.True(view.gameObject.activeSelf && tag.activeSelf && !button.activeSelf);
            var toggles = Get<SGActivityToggle[]>(view, "mActivityToggles");
            var enter = Get<GameObject[]>(view, "mEnterBtn");
            // Combines the title, the poster sprite name and the active flags of both enter
            // buttons into one comparable string.
            Func<string> shown = () => Get<Text>(view, "mTitle").text + "|" + Get<Image>(view, "mPoster").sprite.name + "|" + enter[0].activeSelf + enter[1].activeSelf;
            // Only two of the four toggles are active, one per activity.
            Assert.Equal(new[] { true, true, false, false }, toggles.Select(t => t.gameObject.activeSelf));
            // The view first shows activity 1002, which has no enter button; selecting the first
            // toggle switches it to 1001, shows the first enter button and clears that toggle's
            // new mark.
            Assert.Equal("Colouring at the Seaside|ActivityPoster02|FalseFalse", shown());
            Assert.True(toggles[0].NewMark.activeSelf);
            toggles[0].SGToggle.isOn = true;
            Assert.Equal("Summer Painting Contest|ActivityPoster01|TrueFalse", shown());
            Assert.False(toggles[0].NewMark.activeSelf);
            Assert.Equal("1001", data.CurrentActivityID);
            // The vertical panel is expected at scale 2 on x with the canvas scaler set up above.
            Assert.Equal(2f, Get<GameObject>(view, "mVerticlePanel").transform.localScale.x);
            Func<string, Button> tap = name => view.transform.Find("VerticlePanel/" + name).GetComponent<Button>();
            tap("ButtonJoin").onClick.Invoke();
            tap("ButtonView").onClick.Invoke();
            // View opens the activity page for the selected activity, passing the sgid, channel
            // and actid 1001.
            Assert.Equal("https://testrelay.playhub.example:16889/activity?sgid=" + Sgid + "&channel=" + Channel + "&actid=1001", SGAndroidUtilAgent.LastUrl);
            tap("ButtonBack").onClick.Invoke();
            Assert.True(!view.gameObject.activeSelf && !tag.activeSelf && button.activeSelf);
            // Closing the view marks both activities as looked at in PlayerPrefs.
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("SGActivity.Look.1001"), PlayerPrefs.GetInt("SGActivity.Look.1002")));
            Assert.True(RunUntil(() => Logs("actbtnclick").Count == 1));

            var wall = Make<SpriteRenderer>("WallPoster");
            // Built inactive so the language switch and poster link are set before the components
            // activate.
            wall.gameObject.SetActive(false);
            var sw = wall.gameObject.AddComponent<LanguageSwitch_SpriteRenderer>();
            Set(sw, "PicRenderer", wall);
            Set(sw, "LanguageSprite", new Sprite[0]);
            wall.gameObject.AddComponent<SGWallPoster>().PosterLanagage = sw;
            wall.gameObject.SetActive(true);
            var painting = Scene<PaintingBehaviour>("Painting", p => { Set(p, "m_title", Make<Text>("T")); Set(p, "m_content", Make<Text>("C")); });
            Scene<PaintingActivityManager>("PaintingActivity", p => Set(p, "paintingBehaviour", painting));
            var mesh = Make<MeshRenderer>("Canvas3D");
            Scene<CanvasPreviewController>("Preview", p => Set(p, "mesh", mesh));
            // One frame lets the poster, the painting texts and the preview texture pick up the
            // first activity's data.
            Player.Tick(1f / 30);
            Assert.Equal("Wall_Picture_en01", wall.sprite.name);
            Assert.Equal("Colouring at the Seaside", Get<Text>(painting, "m_title").text);
            Assert.Equal("Colour in the little boat at the seaside.", Get<Text>(painting, "m_content").text);
            Assert.Equal("canvas_img_event_768x1024", mesh.material.mainTexture.name);
        }

        [Fact]
        public void Job12_ARestartOnTheSameDataGetsTheSameActivities()
        {
            Boot();
            Func<string> ids = () => string.Join(",", Singleton<SGActivityGameData>.Instance.ActivityList.Select(a => a.ID));
            Assert.True(RunUntil(() => ids() == "1001,1002"));
            Player.Quit();
            Player.Reset();
            // After a simulated restart on the same data folder and server, the same activity list
            // has to be rebuilt.
            Assert.True(RunUntil(() => ids() == "1001,1002"));
        }

        [Fact]
        public void Job13_PromotionShareAndActivityUrls()
        {
            var s = Boot();
            Assert.True(RunUntil(() => Singleton<SGActivityGameData>.Instance.ActivityList.Count == 2));
            // Query part shared by the share and activity URLs.
            string q = "sgid=" + Sgid + "&channel=" + Channel;
            Assert.Equal("https://testrelay.playhub.example:16889/promotion?gameid=0000&channel=" + Channel + "&sgid=" + Sgid + "&language=en", s.GetCrossPromoUrl());
            Assert.Equal("https://testrelay.appnet.example:16889/sharedownload?gameid=0000&" + q, s.GetSGServerInfoForShareURL());
            Assert.Equal(q + "&actid=", s.GetSGServerInfoForActivityURL());

            SGData.IsInit = true;
            // The promotion is built with its cross-promo flag on, and it must stay active.
            var promo = Scene<SGPromotion>("Promotion", p => Set(p, "isCrossPromoOpen", true));
            Assert.True(promo.gameObject.activeSelf);
            promo.SGPromotionButton();
            Assert.Equal(s.GetCrossPromoUrl(), SGAndroidUtilAgent.LastUrl);
            // Fetches the opened promotion page from the server; its text must name the player's
            // sgid.
            var page = new WWW(SGAndroidUtilAgent.LastUrl);
            Assert.True(RunUntil(() => page.isDone));
            Assert.Contains("player " + Sgid, page.text);

            var view = ShownActivityPanel();
            // OnView on a freshly shown panel opens the page of activity 1002, the one the panel
            // selects first.
            view.OnView();
            Assert.Equal("https://testrelay.playhub.example:16889/activity?" + q + "&actid=1002", SGAndroidUtilAgent.LastUrl);

            // Offline, neither button may open a URL; a hint with text 9000 is shown instead.
            Player.Settings.Online = false;
            SGAndroidUtilAgent.Urls.Clear();
            promo.SGPromotionButton();
            view.OnView();
            Assert.Empty(SGAndroidUtilAgent.Urls);
            Assert.True(SGHint.Visible);
            Assert.Equal(SGTextConst.S(9000), SGHint.Get.GetComponent<SGHintComponent>().Hint.text);
        }

        [Fact]
        public void Job14_FreeForLimitedTimeReachesItsCallback()
        {
            var s = Boot();
            var answers = new List<string>();
            s.GetFreeForLimitedTimeCallBack += answers.Add;
            s.GetFreeForLimitTimeData();
            Assert.True(RunUntil(() => answers.Count == 1));
            // The callback receives the raw response body.
            Assert.Equal("{\"free\":0}", answers[0]);
            var req = server.Requests.Last(r => r.Path == "/limitfree");
            // The limitfree request carries the sgid and Ispaid "0".
            Assert.Equal((Sgid, "0"), (req.Fields["sgid"], req.Fields["Ispaid"]));
            Player.Settings.Online = false;
            s.GetFreeForLimitTimeData();
            Assert.True(RunUntil(() => answers.Count == 2));
            // Offline the callback still fires once, but with an answer that has no "free" field.
            Assert.DoesNotContain("free", answers[1]);
        }

        [Fact]
        public void Job24_NetworkMgrCommandPingAndSetHost()
        {
            var net = NetworkMgr.Instance;
            var got = new List<(bool ok, string text)>();
            BoolWWWCallback cb = (ok, w) => got.Add((ok, w.text));
            var form = new WWWForm();
            form.AddField("gameid", "0000");
            // A GET for a known command, a POST with a form and an unknown command; only the last
            // must report failure.
            net.Command("news", cb);
            Assert.True(RunUntil(() => got.Count == 1));
            net.Command("redemptioncodeopen", cb, form);
            Assert.True(RunUntil(() => got.Count == 2));
            net.Command("nothing-here", cb);
            Assert.True(RunUntil(() => got.Count == 3));
            Assert.Equal((true, true, false), (got[0].ok, got[1].ok, got[2].ok));
            Assert.Contains("{\"open\":1}", got[1].text);
            var reqs = server.Requests;
            // Command requests go to the host of NetworkMgr.URL until SetHost changes it.
            Assert.Equal(("GET", "/news", new Uri(NetworkMgr.URL).Authority), (reqs[0].Method, reqs[0].Path, reqs[0].Host));
            Assert.Equal(("POST", "0000"), (reqs[1].Method, reqs[1].Fields["gameid"]));

            net.SetHost("https://other.example/");
            net.Ping("https://ping.example/", cb);
            net.Command("news", cb);
            Assert.True(RunUntil(() => got.Count == 5));
            // After SetHost, Command uses the new host while Ping uses its own URL; sorted because
            // their order is not checked.
            Assert.Equal(new[] { "other.example", "ping.example" }, server.Requests.Skip(3).Select(r => r.Host).OrderBy(h => h));
            Player.Settings.Online = false;
            net.Command("news", cb);
            net.Ping("https://ping.example/", cb);
            // Offline, exactly one of the two calls reports back, as a failure, and no further
            // callback arrives in the next half second.
            Assert.True(RunUntil(() => got.Count == 6));
            Player.Run(0.5f);
            Assert.Equal(6, got.Count);
            Assert.False(got[5].ok);
        }

        [Fact]
        public void Job05_RedemptionCodeRefusedLocallyOfflineAndByServerThenUnlocks()
        {
            var s = Boot();
            // The redemption button is only expected once the server has reported redemption codes
            // as open.
            Assert.True(RunUntil(() => s.IsRedemptionCodeOpen));
            var menu = SettingsDialog();
            var (bottom, rh) = (menu.ButtomLayer, menu.RedemptionHandler);
            menu.gameObject.SetActive(true);
            // SettingsDialog creates the button inactive, so being active here means the menu
            // turned it on.
            Assert.True(bottom.RedemptionButton.gameObject.activeSelf);
            bottom.RedemptionButton.onClick.Invoke();
            Assert.True(rh.gameObject.activeSelf && !menu.MainMenuPanel.activeSelf);
            var loc = LocalisationManager.Instance;
            Action<string> enter = code => { rh.Field.text = code; rh.ConfirmBtn.onClick.Invoke(); };

            // A four-letter code is refused without a request, with the fail text, and the field
            // is cleared.
            enter("ABCD");
            Assert.Equal(loc.GetText("RENNOTIA/RedemptionCodeFail"), DialogText);
            Assert.Equal("", rh.Field.text);
            Player.Settings.Online = false;
            enter("ABCDEFG");
            // An offline attempt is refused with the no-internet text.
            Assert.Equal(loc.GetText("NoInternet"), DialogText);
            Player.Settings.Online = true;
            enter("WRONG-CODE");
            Assert.True(RunUntil(() => DialogText.StartsWith("This redemption code is invalid")));
            loc.CurrentLocale = loc.SupportedLocales.First(l => l.LocaleString == "zh-TW");
            enter("WRONG-CODE");
            // Server refusals arrive in the current locale, so switching to zh-TW changes the
            // message.
            Assert.True(RunUntil(() => DialogText == "兌換碼無效或已被使用"));
            Assert.False(IAPManager.FreemiumUnlocked);

            loc.CurrentLocale = loc.SupportedLocales.First(l => l.LocaleString == "en");
            // Registers a valid code for the gift product; redeeming it unlocks both flags, shows
            // the success text and closes the dialog.
            server.RegisterRedemptionCode("GIFT-T5-2024", "gift101");
            enter("GIFT-T5-2024");
            Assert.True(RunUntil(() => IAPManager.FreemiumUnlocked));
            Assert.True(IAPManager.RedemptionUnlocked);
            Assert.Equal(loc.GetText("RENNOTIA/RedemptionCodeSuccess"), DialogText);
            Assert.True(!menu.gameObject.activeSelf && !rh.gameObject.activeSelf && menu.MainMenuPanel.activeSelf);
        }
    }
}
