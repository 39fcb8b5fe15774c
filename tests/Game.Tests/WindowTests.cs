using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENNOTIA;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WindowTests : TestBase
    {
        static object F(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        static void Set(object o, string name, object v) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, v);
        static void Run(float s) => Player.Run(s);
        static void Drain(IEnumerator e) { while (e.MoveNext()) { } }

        // Every label written as a text id shows its text, so no label reads as a known id any more.
        static void AssertLabelsLocalised(GameObject go)
        {
            var labels = go.GetComponentsInChildren<Text>(true);
            Assert.DoesNotContain(labels, t => int.TryParse(t.text, out int id) && SGTextConst.HasText(id));
        }

        [Fact] // job 16
        public void MessageBoxNoticeHintAndLoading()
        {
            int ok = 0, cancel = 0, closed = 0;
            SGMessageBox.Get.ShowMessage("Sure?", () => ok++, () => cancel++);
            var box = SGMessageBox.Get.GetComponent<SGMessageBoxComponent>();
            Assert.Equal("Sure?", box.Message.text);
            Assert.Equal(SGTextConst.S(2103), box.ButtonOk.GetComponentInChildren<Text>().text);
            box.ButtonOk.onClick.Invoke();
            Assert.Equal(1, ok);
            Assert.False(SGMessageBox.Visible);
            Run(0.1f);

            SGMessageBox.Get.ShowMessage("Again?", () => ok++, () => cancel++);
            SGMessageBox.Get.DoBack();
            Run(0.1f);
            SGMessageBox.Get.DoBack();
            Assert.Equal(0, cancel);
            Run(0.2f);
            Assert.Equal(1, cancel);
            Assert.False(SGMessageBox.Visible);
            Run(0.5f);
            Assert.Equal(1, cancel);

            SGNotice.Get.ShowMessage("News", () => closed++);
            Assert.Equal("News", SGNotice.Get.GetComponent<SGBulletinComponent>().Message.text);
            SGNotice.Get.GetComponent<SGBulletinComponent>().closeBtn.onClick.Invoke();
            Assert.Equal(1, closed);
            Assert.False(SGNotice.Visible);

            Time.timeScale = 0f;
            SGHint.Get.ShowHint(3000, 1f);
            Assert.Equal(SGTextConst.S(3000), SGHint.Get.GetComponent<SGHintComponent>().Hint.text);
            Run(0.8f);
            Assert.True(SGHint.Visible);
            Run(0.3f);
            Assert.False(SGHint.Visible);
            SGHint.Get.ShowHint("again");
            Run(0.8f);
            Assert.True(SGHint.Visible);
            Run(0.3f);
            Assert.False(SGHint.Visible);
            Time.timeScale = 1f;

            SGLoading.Visible = true;
            Player.Tick(29.5f);
            Assert.True(SGLoading.Visible);
            Player.Tick(1f);
            Assert.False(SGLoading.Visible);
            SGLoading.Visible = true;
            SGLoading.Get.SetAliveTime(2f);
            Player.Tick(1.5f);
            Assert.True(SGLoading.Visible);
            Player.Tick(1f);
            Assert.False(SGLoading.Visible);
        }

        static int[] AskedDigits(UIParentalLockComponent c)
        {
            string and = " " + SGTextConst.S(2113) + " ";
            var words = c.TextQuestion.text.Replace(and, ", ").Split(new[] { ", " }, StringSplitOptions.None);
            return words.Select(w => Enumerable.Range(0, 10).First(d => SGTextConst.S(2120 + d) == w)).ToArray();
        }

        static void Tap(UIParentalLockComponent c, int digit)
        {
            c.ButtonNumbers[digit].onClick.Invoke();
            Run(0.25f);
        }

        [Fact] // job 7
        public void ParentalGateRunsTheActionAfterTheThreeAskedDigits()
        {
            int done = 0;
            UIParentalLock.Get.Unlock(EParentalLockKind.Default, () => done++);
            var c = UIParentalLock.Get.GetComponent<UIParentalLockComponent>();
            var asked = AskedDigits(c);
            int wrong = Enumerable.Range(0, 10).First(d => d != asked[0]);
            Tap(c, wrong);
            Assert.True(c.ButtonNumbers[wrong].enabled);
            asked = AskedDigits(c);
            Tap(c, asked[0]);
            Tap(c, asked[1]);
            Assert.Equal(0, done);
            Tap(c, asked[2]);
            Assert.Equal(1, done);
            Assert.False(UIParentalLock.Visible);
            Run(0.5f);

            UIParentalLock.Get.Unlock(EParentalLockKind.PlayRest, () => done++);
            c = UIParentalLock.Get.GetComponent<UIParentalLockComponent>();
            foreach (int d in AskedDigits(c)) Tap(c, d);
            Assert.Equal(1, done);
            Assert.True(UIUserCenter.Visible);
            AssertLabelsLocalised(UIUserCenter.Get.gameObject);
        }

        [Fact] // job 15
        public void SaveAndSharePictures()
        {
            int saved = 0, shared = 0;
            SGSaveAndShareMessageBox.ShowMessage(() => saved++, () => shared++);
            var choice = SGSaveAndShareMessageBox.Get.GetComponent<SGSaveAndShareMessageBoxComponent>();
            choice.ButtonSave.onClick.Invoke();
            Assert.Equal((1, 0), (saved, shared));
            Assert.False(SGSaveAndShareMessageBox.Visible);
            Run(0.1f);
            SGSaveAndShareMessageBox.ShowMessage(() => saved++, () => shared++);
            SGSaveAndShareMessageBox.Get.GetComponent<SGSaveAndShareMessageBoxComponent>().ButtonShare.onClick.Invoke();
            Assert.Equal((1, 1), (saved, shared));
            Assert.Equal(1, PlayerPrefs.GetInt("sharePainting", 0));

            SGSaveImage.Get.ShowImage(new Texture2D(400, 300));
            string roll = Path.Combine(DataPath, "CameraRoll");
            Assert.True(RunUntil(() => Directory.Exists(roll) && Directory.GetFiles(roll, "Miffy*.png").Length == 1));
            Assert.Empty(Directory.GetFiles(DataPath, "Miffy*.png"));
            Assert.True(SGHint.Visible);
            Assert.Equal(SGTextConst.S(3000), SGHint.Get.GetComponent<SGHintComponent>().Hint.text);

            Assert.False(SGShare.IsUseShare);
            int asked = 0, before = 0, after = 0;
            SGShareMessageBox.ShowMessage(EShareMessage.Painting, () => asked++);
            Assert.Equal(1, asked);
            Assert.False(SGShareMessageBox.Visible);
            Drain(SGShare.DoScreenShotAction(EShareMessage.Story, () => before++, () => after++));
            Assert.Equal((0, 0), (before, after));
            SGShare.ShowShare();
            Assert.False(SGShare.Visible);

            var logs = new List<string>();
            Application.LogCallback log = (m, s, t) => logs.Add(m);
            Application.logMessageReceived += log;
            try
            {
                SGUSDKCallback.Get.GetHashCode();
                SGShare.Visible = true;
                SGShare.Get.GetComponent<SGShareComponent>().ButtonShare.onClick.Invoke();
                Run(0.1f);
                string shot = Path.Combine(DataPath, "ScreenShot2.png");
                Assert.True(File.Exists(shot));
                Assert.True(SGShareMenu.Visible);
                SGShareMenu.Get.GetComponent<SGShareMenuComponent>().ButtonShares[0].onClick.Invoke();
                Assert.True(RunUntil(() => !SGShareMenu.Visible));
                Assert.Contains("SGUtil shareScreen (session): " + shot, logs);

                // As written, the request copies in DoScreenShotAction's "after", which sharing off skips.
                string folder = Path.Combine(DataPath, "asked");
                File.Copy(shot, Path.Combine(DataPath, "ScreenShot.png"));
                SGUSDKCallback.Get.OnFuncRequest(SGUResult.RESULT_FUNC_REQUEST, "screenshot", "7", folder);
                Run(0.5f);
                Assert.False(Directory.Exists(folder));
                Assert.DoesNotContain(logs, l => l.StartsWith("SGUtil func request screenshot"));
            }
            finally { Application.logMessageReceived -= log; }
        }

        [Fact] // job 18
        public void LocalisedTexts()
        {
            var keep = SGTextConst.Language;
            try
            {
                foreach (var (system, lang) in new[] { (SystemLanguage.ChineseTraditional, ESGLanguage.TW), (SystemLanguage.Chinese, ESGLanguage.CN), (SystemLanguage.French, ESGLanguage.EN) })
                {
                    Player.Settings.SystemLanguage = system;
                    SGTextConst.Language = ESGLanguage.None;
                    SGTextConst.InitText();
                    Assert.Equal(lang, SGTextConst.Language);
                }
                Player.Settings.SystemLanguage = SystemLanguage.ChineseTraditional;
                SGTextConst.InitText();
                Assert.Equal(ESGLanguage.EN, SGTextConst.Language);
                Assert.Equal("OK", SGTextConst.S(2103));
                Assert.Equal("4242", SGTextConst.S(4242));
                var now = DateTime.Now;
                Assert.Equal("1minute(s) ago", SGTextConst.AfterTime(now.AddMinutes(5)));
                Assert.Equal("1hour(s) ago", SGTextConst.AfterTime(now.AddMinutes(-90)));
                Assert.Equal("2day(s) ago", SGTextConst.AfterTime(now.AddMinutes(-3000)));
                Assert.Equal("1month(s) ago", SGTextConst.AfterTime(now.AddDays(-40)));
                Assert.Equal("2year(s) ago", SGTextConst.AfterTime(now.AddDays(-800)));
                SGTextConst.Language = ESGLanguage.TW;
                Assert.Equal("確定", SGTextConst.S(2103));

                Assert.Equal("zh-tw", SGSystemLanguage.GetSystemLanguageToString());
                Player.Settings.SystemLanguage = SystemLanguage.Chinese;
                Assert.Equal("zh-cn", SGSystemLanguage.GetSystemLanguageToString());
                Player.Settings.SystemLanguage = SystemLanguage.German;
                Assert.Equal("en", SGSystemLanguage.GetSystemLanguageToString());
            }
            finally { SGTextConst.Language = keep; Player.Settings.SystemLanguage = SystemLanguage.English; }

            var lm = LocalisationManager.Instance;
            Assert.Equal("en", lm.CurrentLocale.LocaleString);
            var go = new GameObject("Label");
            go.SetActive(false);
            var text = go.AddComponent<Text>();
            go.AddComponent<SGConstText>().localisationKey = "NoInternet";
            var pics = new Texture[] { new Texture2D(1, 1), new Texture2D(2, 2), new Texture2D(3, 3) };
            var picGo = new GameObject("Pic");
            picGo.SetActive(false);
            var rend = picGo.AddComponent<MeshRenderer>();
            var img = picGo.AddComponent<Image>();
            var sw = picGo.AddComponent<LanguageSwitch>();
            Set(sw, "LanguagePic", pics);
            Set(sw, "PicRenderer", rend);
            Set(sw, "PicImage", img);
            var sprites = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
            var sr = picGo.AddComponent<SpriteRenderer>();
            var ssw = picGo.AddComponent<LanguageSwitch_SpriteRenderer>();
            Set(ssw, "PicRenderer", sr);
            Set(ssw, "LanguageSprite", sprites);
            go.SetActive(true);
            picGo.SetActive(true);
            Run(0.1f);
            string en = lm.GetText("NoInternet");
            Assert.Equal("This functionality requires internet.", en);
            Assert.Equal(en, text.text);
            Assert.NotNull(text.font);
            Assert.Same(pics[2], rend.material.mainTexture);
            Assert.Equal(3, img.sprite.texture.width);
            Assert.Null(sr.sprite);

            lm.CurrentLocale = lm.ConvertToLocale("zh-TW");
            Assert.Equal(lm.GetText("NoInternet"), text.text);
            Assert.NotEqual(en, text.text);
            Assert.Same(pics[1], rend.material.mainTexture);
            Assert.Equal(2, img.sprite.texture.width);
            Assert.Same(sprites[1], sr.sprite);
            ssw.ChangePicture(new[] { sprites[1], sprites[0] });
            Assert.Same(sprites[1], sr.sprite);
            lm.CurrentLocale = lm.ConvertToLocale("zh-Hans");
            Assert.Same(pics[0], rend.material.mainTexture);
            Assert.Same(sprites[1], sr.sprite);
        }
    
        [Fact]
        public void EveryOtherWindowOpensFromItsPrefabFile()
        {
            using (StartServer())
            {

                SGRest.Get.SetRestTime(DateTime.Now.AddMinutes(5));
                var rest = SGRest.Get.GetComponent<SGRestComponent>();
                Assert.True(SGRest.Visible);
                Assert.Matches(@"^0[45]:\d\d$", rest.TextCountDown.text);
                Assert.Equal(SGTextConst.S(1113), rest.TextUnlock.text);
                AssertLabelsLocalised(SGRest.Get.gameObject);
                rest.ButtonUnlock.onClick.Invoke();
                Assert.True(UIParentalLock.Visible);
                AssertLabelsLocalised(UIParentalLock.Get.gameObject);

                SGShareMessageBox.Visible = true;
                AssertLabelsLocalised(SGShareMessageBox.Get.gameObject);
                SGShareMessageBox.Get.GetComponent<SGShareMessageBoxComponent>().ButtonCancel.onClick.Invoke();
                Assert.False(SGShareMessageBox.Visible);

                var info = InformationDialogManager.GetInstance();
                info.OpenDialog("Hello", true);
                info.SetLocalizedUIText("RENNOTIA/RedemptionConfirm");
                Assert.True(info.gameObject.activeInHierarchy);
                Assert.Equal("Hello", ((Text)F(info, "MessageText")).text);
                var okButton = (Button)F(info, "OkButton");
                Assert.Equal(LocalisationManager.Instance.GetText("RENNOTIA/RedemptionConfirm"), okButton.GetComponentInChildren<Text>().text);
                okButton.onClick.Invoke();
                Assert.False(info.gameObject.activeSelf);

                var activities = Singleton<SGActivityGameData>.Instance;
                Assert.True(RunUntil(() => activities.ActivityList.Count > 0));
                var canvas = new GameObject("Canvas");
                var menu = new GameObject("Menu");
                menu.SetActive(false);
                var mm = menu.AddComponent<SGMainMenuManager>();
                mm.canvas = canvas.AddComponent<Canvas>();
                mm.canvasScaler = canvas.AddComponent<CanvasScaler>();
                mm.canvasScaler.referenceResolution = new Vector2(1024, 768);
                Set(mm, "mActivityNewTag", new GameObject("NewTag"));
                Set(mm, "SGActivityButton", new GameObject("ActivityButton"));
                menu.SetActive(true);
                Run(0.1f);
                mm.TryShowSGActivityView();
                var view = canvas.transform.Find("SGActivityPanel").GetComponent<SGActivityView>();
                Assert.True(view.gameObject.activeInHierarchy);
                Assert.Contains(((Text)F(view, "mTitle")).text, activities.ActivityList.Select(a => a.Title));
                Assert.NotNull(((Image)F(view, "mPoster")).sprite);
            }

            var env = new GameObject("MiffyHouseExterior").AddComponent<Environment>();
            var manager = new GameObject("Environments").AddComponent<EnvironmentManager>();
            var spawnGo = new GameObject("SnuffySpawn");
            spawnGo.SetActive(false);
            var spawn = spawnGo.AddComponent<SnuffyTutorialSpawn>();
            Set(spawn, "m_environmentManager", manager);
            Set(spawn, "m_tutorialManager", spawnGo.AddComponent<TutorialManager>());
            spawnGo.SetActive(true);
            Run(0.1f);
            manager.SetCurrentEnvironment(env);
            var dog = spawnGo.GetComponentInChildren<SnuffyTutorialBehaviour>();
            Assert.NotNull(dog);
            Assert.Same(dog.GetComponent<Animator>(), F(dog, "m_animator"));
            Assert.All((AudioClip[])F(dog, "m_barks"), clip => Assert.NotNull(clip));
            Assert.Equal(2, ((AudioClip[])F(dog, "m_barks")).Length);
        }
    }
}
