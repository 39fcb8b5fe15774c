/*
 * Base for the engine tests: each test gets its own data folder, a reset player and the program's
 * mutable statics put back to the values they had when first captured, so no state leaks between
 * tests. Tests run one at a time because they share one engine world. Dispose stops the server,
 * resets the player and removes the folder. The helpers set and read fields by reflection, build
 * UI objects as a scene would, solve the parental gate and advance frames until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENNOTIA;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>One engine world per process: every test starts from a reset player with its own data folder.</summary>
    public abstract class TestBase : IDisposable
    {
        /// <summary>
        /// A GUID per test instance keeps data folders apart, even if an earlier delete failed.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            Directory.CreateDirectory(DataPath);
            // Requests point at this loopback address until StartServer replaces it with the
            // server's own.
            Player.Settings = new PlayerSettings { DataPath = DataPath, Redirect = "http://127.0.0.1:9/" };
            Player.Reset();
            // Static values are captured on first use and restored in every constructor, after the
            // player reset.
            foreach (var (field, value) in s_FreshStatics.Value) field.SetValue(null, value);
        }

        // The program's (and the SDK stand-in's) statics as a fresh run of the app has them, put back before each test.
        static readonly Lazy<List<(FieldInfo, object)>> s_FreshStatics = new Lazy<List<(FieldInfo, object)>>(() =>
            new[] { typeof(RENNOTIA.SGU).Assembly, typeof(com.sg.util.SGUtil).Assembly }.SelectMany(a => a.GetTypes())
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => (f, f.GetValue(null))).ToList());

        /// <summary>
        /// Null in tests that never call StartServer.
        /// </summary>
        protected GameServer.Server server;

        /// <summary>Starts the stand-in game server in-process and points every request at it.</summary>
        protected GameServer.Server StartServer()
        {
            server = new GameServer.Server();
            server.Start(0);
            // From here on every request the program makes goes to the in-process server.
            Player.Settings.Redirect = server.BaseUrl;
            return server;
        }

        public virtual void Dispose()
        {
            // Null-conditional, since not every test starts a server.
            server?.Dispose();
            Player.Reset();
            // An IOException is ignored, leaving the folder behind instead of failing the test.
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>
        /// Returns null when the type has no such instance field, so Set and Get then throw a
        /// NullReferenceException.
        /// </summary>
        static FieldInfo Field(object o, string f) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        /// <summary>Sets a serialized field as a scene file would.</summary>
        protected static void Set(object o, string field, object v) => Field(o, field).SetValue(o, v);
        protected static T Get<T>(object o, string field) => (T)Field(o, field).GetValue(o);

        protected static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            // Uses a component of that type already on the object if there is one, and adds one
            // otherwise.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>The settings dialog as the main scene holds it (inactive until opened), its events wired as the scene wires them.</summary>
        protected static MainMenu SettingsDialog()
        {
            var go = new GameObject("MainMenu");
            // Inactive like the scene's dialog, so its components do not start until a test opens
            // it.
            go.SetActive(false);
            go.transform.SetParent(new GameObject("Canvas").AddComponent<Canvas>().transform, false);
            var m = go.AddComponent<MainMenu>();
            var t = go.transform;
            var prefabs = new GameObject("Prefabs");
            // Keeps the language item template inactive, so it acts only as a prefab.
            prefabs.SetActive(false);
            var item = Make<Toggle>("LangItem", prefabs.transform);
            item.gameObject.AddComponent<LayoutElement>().preferredHeight = 64;
            Make<Text>("Label", item.transform);
            m.langItemPrefab = item.gameObject;
            m.langDropDownMask = Make<RectMask2D>("Mask", t);
            m.langDropDownRect = Make<RectTransform>("DropDown", t);
            m.langScrollContentRect = Make<RectTransform>("Content", m.langDropDownMask.transform);
            m.langVertLayoutGroup = m.langScrollContentRect.gameObject.AddComponent<VerticalLayoutGroup>();
            m.langChevronRect = Make<RectTransform>("Chevron", t);
            m.dropDownToggleGroup = go.AddComponent<ToggleGroup>();
            m.volumeSlider = Make<Slider>("Volume", t);
            m.langSelectToggle = Make<Toggle>("LangSelect", t);
            m.muteToggle = Make<Toggle>("Mute", t);
            m.selectedLanguageText = Make<Text>("Selected", t);
            var bottom = m.ButtomLayer = Make<ButtomLayer>("ButtomLayer", t);
            bottom.RedemptionButton = Make<Button>("Redeem", bottom.transform);
            bottom.LogOutButton = Make<Button>("LogOut", bottom.transform);
            // Starts hidden; the dialog is expected to show it when redemption is open.
            bottom.RedemptionButton.gameObject.SetActive(false);
            m.LogOutBtn = bottom.LogOutButton.gameObject;
            m.ContactLayer = new GameObject("Contact");
            m.MainMenuPanel = new GameObject("Panel");
            var redemption = new GameObject("Redemption");
            // The redemption panel stays inactive until the redemption button opens it.
            redemption.SetActive(false);
            m.RedemptionHandler = redemption.AddComponent<RedemptionHandler>();
            m.RedemptionHandler.Field = Make<InputField>("Field", redemption.transform);
            m.RedemptionHandler.ConfirmBtn = Make<Button>("Confirm", redemption.transform);
            // Event wiring that the scene file would otherwise provide.
            m.volumeSlider.onValueChanged.AddListener(m.VolumeSliderValueChanged);
            m.langSelectToggle.onValueChanged.AddListener(m.LangSelectToggleValueChanged);
            bottom.LogOutButton.onClick.AddListener(m.OnLogout);
            bottom.RedemptionButton.onClick.AddListener(m.OnRedemptionCode);
            return m;
        }

        /// <summary>The three digits the parental gate asks for ("a, b and c"), in order.</summary>
        protected static int[] AskedDigits(UIParentalLockComponent c)
        {
            // The question joins the digits with commas and a localised "and"; replacing that word
            // makes every separator ", ".
            string and = " " + SGTextConst.S(2113) + " ";
            var words = c.TextQuestion.text.Replace(and, ", ").Split(new[] { ", " }, StringSplitOptions.None);
            // Maps each word back to the digit d whose text S(2120 + d) matches it; First throws
            // if a word matches no digit.
            return words.Select(w => Enumerable.Range(0, 10).First(d => SGTextConst.S(2120 + d) == w)).ToArray();
        }

        /// <summary>Taps a digit of the gate and waits out its check.</summary>
        protected static void Tap(UIParentalLockComponent c, int digit)
        {
            c.ButtonNumbers[digit].onClick.Invoke();
            // Waits out 0.3 seconds of play so the gate finishes checking the tap before the next
            // one.
            Player.Run(0.3f);
        }

        protected static void PassGate()
        {
            var c = SGUIBase<UIParentalLock>.Get.GetComponent<UIParentalLockComponent>();
            foreach (int d in AskedDigits(c)) Tap(c, d);
        }

        /// <summary>Runs frames until the condition holds or the (generous) frame budget ends.</summary>
        protected static bool RunUntil(Func<bool> done, int frames = 600)
        {
            // Ticks at 30 frames per second; the 15 ms sleep between frames gives the server time
            // to answer, and the final check reports whether the condition held.
            for (int i = 0; i < frames && !done(); i++)
            {
                Player.Tick(1f / 30);
                if (!done()) System.Threading.Thread.Sleep(15);
            }
            return done();
        }
    }
}
