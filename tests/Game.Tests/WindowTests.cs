/*
 * Tests for the game's pop-up windows, localisation and sharing, driven through the player's frame
 * clock. Each test opens a window through its static accessor, presses its buttons by invoking
 * their click events, and then checks callback counts, visibility and label text. Timed behaviour
 * such as delayed cancels, hint lifetimes and loading timeouts is checked by advancing the player
 * in steps that fall just before and just after the expected moment. The localisation test changes
 * global language settings and puts them back in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using RENNOTIA;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WindowTests : TestBase
    {
        static void Run(float s) => Player.Run(s);
        /// <summary>
        /// Steps a coroutine to its end in one call, without frames, so any waits inside it pass at
        /// once.
        /// </summary>
        static void Drain(IEnumerator e) { while (e.MoveNext()) { } }

        // Every label written as a text id shows its text, so no label reads as a known id any more.
        static void AssertLabelsLocalised(GameObject go)
        {
            // Inactive children are included, so hidden labels are checked too.
            var labels = go.GetComponentsInChildren<Text>(true);
            // A label fails only if its text parses as a number that the text table knows as an
            // id.
            Assert.DoesNotContain(labels, t => int.TryParse(t.text, out int id) && SGTextConst.HasText(id));
        }

        [Fact] // job 16
        public void MessageBoxNoticeHintAndLoading()
        {
            int ok = 0, cancel = 0, closed = 0;
            SGMessageBox.Get.ShowMessage("Sure?", () => ok++, () => cancel++);
            var box = SGMessageBox.Get.GetComponent<SGMessageBoxComponent>();
            Assert.Equal("Sure?", box.Message.text);
            // The OK button shows the localised text of id 2103, not a fixed string.
            Assert.Equal(SGTextConst.S(2103), box.ButtonOk.GetComponentInChildren<Text>().text);
            box.ButtonOk.onClick.Invoke();
            Assert.Equal(1, ok);
            // Pressing OK both runs its callback and closes the box.
            Assert.False(SGMessageBox.Visible);
            Run(0.1f);

            SGMessageBox.Get.ShowMessage("Again?", () => ok++, () => cancel++);
            // Two back presses 0.1 s apart: the cancel is delayed, arriving after 0.1 s but by 0.3
            // s, and it runs only once, as the further 0.5 s shows.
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

            // With time scale at zero the hint still disappears after about 1 s, so its timer does
            // not follow scaled time.
            Time.timeScale = 0f;
            SGHint.Get.ShowHint(3000, 1f);
            Assert.Equal(SGTextConst.S(3000), SGHint.Get.GetComponent<SGHintComponent>().Hint.text);
            Run(0.8f);
            Assert.True(SGHint.Visible);
            Run(0.3f);
            Assert.False(SGHint.Visible);
            // A text hint with no duration gets the same roughly 1 s life: visible at 0.8 s, gone
            // by 1.1 s.
            SGHint.Get.ShowHint("again");
            Run(0.8f);
            Assert.True(SGHint.Visible);
            Run(0.3f);
            Assert.False(SGHint.Visible);
            // Time scale is global and is restored before the next part.
            Time.timeScale = 1f;

            SGLoading.Visible = true;
            // A single 29.5 s step keeps the loading screen up; one more second closes it, so the
            // default life lies between 29.5 and 30.5 s.
            Player.Tick(29.5f);
            Assert.True(SGLoading.Visible);
            Player.Tick(1f);
            Assert.False(SGLoading.Visible);
            SGLoading.Visible = true;
            // A set alive time of 2 s replaces the default: still shown at 1.5 s, gone by 2.5 s.
            SGLoading.Get.SetAliveTime(2f);
            Player.Tick(1.5f);
            Assert.True(SGLoading.Visible);
            Player.Tick(1f);
            Assert.False(SGLoading.Visible);
        }

        [Fact] // job 7
        public void ParentalGateRunsTheActionAfterTheThreeAskedDigits()
        {
            int done = 0, loaded = 0;
            // Both requests for the same window must call back, the first after loading and the
            // second from the cache.
            UISingleton<SGResourceMgr>.Get.LoadUI("UIUserCenter", () => loaded++);
            UISingleton<SGResourceMgr>.Get.LoadUI("UIUserCenter", () => loaded++);
            Assert.True(RunUntil(() => loaded == 2));
            UIParentalLock.Get.Unlock(EParentalLockKind.Default, () => done++);
            var c = UIParentalLock.Get.GetComponent<UIParentalLockComponent>();
            var asked = AskedDigits(c);
            // The first digit from 0 to 9 that differs from the first asked digit.
            int wrong = Enumerable.Range(0, 10).First(d => d != asked[0]);
            Tap(c, wrong);
            // A wrong digit does not disable its button, and the asked digits are read again
            // before the correct sequence.
            Assert.True(c.ButtonNumbers[wrong].enabled);
            asked = AskedDigits(c);
            Tap(c, asked[0]);
            Tap(c, asked[1]);
            // The action waits for all three digits.
            Assert.Equal(0, done);
            Tap(c, asked[2]);
            Assert.Equal(1, done);
            // Finishing the gate runs the action once and closes the window.
            Assert.False(UIParentalLock.Visible);

            // unlocked again: a new gate, tapped faster than each check's delay
            UIParentalLock.Get.Unlock(EParentalLockKind.Default, () => done++);
            c = UIParentalLock.Get.GetComponent<UIParentalLockComponent>();
            asked = AskedDigits(c);
            c.ButtonNumbers[asked[0]].onClick.Invoke();
            c.ButtonNumbers[asked[1]].onClick.Invoke();
            Tap(c, asked[2]);
            Assert.Equal(2, done);
        }

        [Fact] // job 15
        public void SaveAndSharePictures()
        {
            int saved = 0, shared = 0;
            SGSaveAndShareMessageBox.ShowMessage(() => saved++, () => shared++);
            var choice = SGSaveAndShareMessageBox.Get.GetComponent<SGSaveAndShareMessageBoxComponent>();
            choice.ButtonSave.onClick.Invoke();
            Assert.Equal((1, 0), (saved, shared));
            // Save runs only its own callback and closes the choice.
            Assert.False(SGSaveAndShareMessageBox.Visible);
            Run(0.1f);
            SGSaveAndShareMessageBox.ShowMessage(() => saved++, () => shared++);
            SGSaveAndShareMessageBox.Get.GetComponent<SGSaveAndShareMessageBoxComponent>().ButtonShare.onClick.Invoke();
            Assert.Equal((1, 1), (saved, shared));
            // Sharing records the choice in player prefs under sharePainting.
            Assert.Equal(1, PlayerPrefs.GetInt("sharePainting", 0));

            SGSaveImage.Get.ShowImage(new Texture2D(400, 300));
            string roll = Path.Combine(DataPath, "CameraRoll");
            // Saving writes exactly one matching png into a CameraRoll folder under the data path
            // and none at the top level; the write finishes over later frames.
            Assert.True(RunUntil(() => Directory.Exists(roll) && Directory.GetFiles(roll, "Miffy*.png").Length == 1));
            Assert.Empty(Directory.GetFiles(DataPath, "Miffy*.png"));
            Assert.True(SGHint.Visible);
            // A hint with text id 3000 confirms the save.
            Assert.Equal(SGTextConst.S(3000), SGHint.Get.GetComponent<SGHintComponent>().Hint.text);

            // Sharing is off here, and the next steps check what that skips.
            Assert.False(SGShare.IsUseShare);
            int asked = 0, before = 0, after = 0;
            SGShareMessageBox.ShowMessage(EShareMessage.Painting, () => asked++);
            // With sharing off the share prompt calls back at once and never shows.
            Assert.Equal(1, asked);
            Assert.False(SGShareMessageBox.Visible);
            Drain(SGShare.DoScreenShotAction(EShareMessage.Story, () => before++, () => after++));
            // The screenshot coroutine runs neither its before nor its after action.
            Assert.Equal((0, 0), (before, after));
            SGShare.ShowShare();
            // Asking to show the share window leaves it hidden.
            Assert.False(SGShare.Visible);
            // Forcing the prompt visible lets its labels and cancel button be checked anyway.
            SGShareMessageBox.Visible = true;
            AssertLabelsLocalised(SGShareMessageBox.Get.gameObject);
            SGShareMessageBox.Get.GetComponent<SGShareMessageBoxComponent>().ButtonCancel.onClick.Invoke();
            Assert.False(SGShareMessageBox.Visible);

            SGUSDKCallback.Get.GetHashCode();
            SGShare.Visible = true;
            SGShare.Get.GetComponent<SGShareComponent>().ButtonShare.onClick.Invoke();
            // The share button writes ScreenShot2.png under the data path within 0.1 s and opens
            // the share menu.
            Run(0.1f);
            string shot = Path.Combine(DataPath, "ScreenShot2.png");
            Assert.True(File.Exists(shot));
            Assert.True(SGShareMenu.Visible);
            SGShareMenu.Get.GetComponent<SGShareMenuComponent>().ButtonShares[0].onClick.Invoke();
            // Picking the first share target closes the menu after some frames.
            Assert.True(RunUntil(() => !SGShareMenu.Visible));

            // As written, the request copies in DoScreenShotAction's "after", which sharing off skips.
            string folder = Path.Combine(DataPath, "asked");
            // The callback is given a ScreenShot.png to work from, copied from the one just
            // written.
            File.Copy(shot, Path.Combine(DataPath, "ScreenShot.png"));
            SGUSDKCallback.Get.OnFuncRequest(SGUResult.RESULT_FUNC_REQUEST, "screenshot", "7", folder);
            Run(0.5f);
            Assert.False(Directory.Exists(folder));
        }

        [Fact] // job 18
        public void LocalisedTexts()
        {
            var keep = SGTextConst.Language;
            try
            {
                // Each pass clears the language to None first, so InitText chooses again from the
                // system language: Traditional Chinese, Simplified Chinese, and French falling
                // back to English.
                foreach (var (system, lang) in new[] { (SystemLanguage.ChineseTraditional, ESGLanguage.TW), (SystemLanguage.Chinese, ESGLanguage.CN), (SystemLanguage.French, ESGLanguage.EN) })
                {
                    Player.Settings.SystemLanguage = system;
                    SGTextConst.Language = ESGLanguage.None;
                    SGTextConst.InitText();
                    Assert.Equal(lang, SGTextConst.Language);
                }
                Player.Settings.SystemLanguage = SystemLanguage.ChineseTraditional;
                // Without clearing first, InitText keeps the English already chosen.
                SGTextConst.InitText();
                Assert.Equal(ESGLanguage.EN, SGTextConst.Language);
                Assert.Equal("OK", SGTextConst.S(2103));
                // An id with no text comes back as its own number.
                Assert.Equal("4242", SGTextConst.S(4242));
                var now = DateTime.Now;
                // Relative times count whole units: a time 5 minutes ahead reads as 1 minute, 90
                // minutes as 1 hour, 3000 minutes (50 hours) as 2 days, 40 days as 1 month and 800
                // days as 2 years.
                Assert.Equal("1minute(s) ago", SGTextConst.AfterTime(now.AddMinutes(5)));
                Assert.Equal("1hour(s) ago", SGTextConst.AfterTime(now.AddMinutes(-90)));
                Assert.Equal("2day(s) ago", SGTextConst.AfterTime(now.AddMinutes(-3000)));
                Assert.Equal("1month(s) ago", SGTextConst.AfterTime(now.AddDays(-40)));
                Assert.Equal("2year(s) ago", SGTextConst.AfterTime(now.AddDays(-800)));
                // Setting the language directly changes later lookups without calling InitText.
                SGTextConst.Language = ESGLanguage.TW;
                Assert.Equal("確定", SGTextConst.S(2103));

                // The system-language string follows the player setting at each call: Traditional
                // Chinese, Simplified Chinese, and any other language as en.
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
            // The textures are 1, 2 and 3 pixels wide so a width shows which one was chosen.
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
            // Both objects are activated only after their fields are set, so each applies the
            // current locale on enabling.
            go.SetActive(true);
            picGo.SetActive(true);
            Run(0.1f);
            string en = lm.GetText("NoInternet");
            Assert.Equal("This functionality requires internet.", en);
            Assert.Equal(en, text.text);
            Assert.NotNull(text.font);
            // In English the third texture is shown on both the renderer and the image.
            Assert.Same(pics[2], rend.material.mainTexture);
            Assert.Equal(3, img.sprite.texture.width);
            // The sprite switch has only two sprites and shows none in English.
            Assert.Null(sr.sprite);

            // Changing the locale updates label, textures and sprite with no further call.
            lm.CurrentLocale = lm.ConvertToLocale("zh-TW");
            Assert.Equal(lm.GetText("NoInternet"), text.text);
            Assert.NotEqual(en, text.text);
            Assert.Same(pics[1], rend.material.mainTexture);
            Assert.Equal(2, img.sprite.texture.width);
            Assert.Same(sprites[1], sr.sprite);
            // Swapping the sprite array does not change the sprite on screen; the next locale
            // change reads from the new array.
            ssw.ChangePicture(new[] { sprites[1], sprites[0] });
            Assert.Same(sprites[1], sr.sprite);
            lm.CurrentLocale = lm.ConvertToLocale("zh-Hans");
            // zh-Hans takes index 0 of each array: the first texture, and from the swapped sprites
            // the one now at index 0, sprites[1].
            Assert.Same(pics[0], rend.material.mainTexture);
            Assert.Same(sprites[1], sr.sprite);
        }
    }
}
