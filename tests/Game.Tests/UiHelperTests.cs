/*
 * Tests for the game's UI helper components, each built by hand in a bare scene rather than loaded
 * from a full menu. The Canvas helper sets the player's screen size and DPI first, then adds a
 * canvas, scaler and menu, so the menu's setup sees that screen. The Page helper builds a
 * rearrangeable page whose background, title bar, rect and top-item arrays share one index per
 * section. The tests drive the components through taps, ticks and direct calls, then check
 * colours, sizes, positions and callback counts.
 */
using System;
using System.Linq;
using System.Reflection;
using GameServer;
using RENNOTIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.H;

namespace Game.Tests;

public class UiHelperTests : TestBase
{
    /// <summary>
    /// Screen settings are written before the menu is added, so the scaler's reference height and
    /// the menu's static scale and size come from this screen; each call makes a new canvas and
    /// overwrites those statics.
    /// </summary>
    static CanvasScaler Canvas(int w, int h, float dpi)
    {
        (Player.Settings.ScreenWidth, Player.Settings.ScreenHeight, Player.Settings.Dpi) = (w, h, dpi);
        var canvas = Add<Canvas>("Canvas");
        var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        Add<UIMenu>("Menu", canvas.transform);
        return scaler;
    }

    [Fact]
    public void CanvasHeightFollowsTheScreenAndScalesTheActivityPanel()
    {
        // At 1280x1024 and 160 dpi the reference height stays at the screen height, 1024, with
        // scale 1.
        var scaler = Canvas(1280, 1024, 160);
        Assert.Equal(1024f, scaler.referenceResolution.y);
        Assert.Equal(1f, UIMenu.canvasScale);
        Assert.Equal(new Vector2(1280, 1024), UIMenu.canvasSize);
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/SGActivityPanel"), scaler.transform).GetComponent<SGActivityView>();
        panel.ScaleByRes(scaler.referenceResolution.y);
        // The expected 4/3 equals 1024 / 768.
        Near(new Vector3(4f / 3, 4f / 3, 1), panel.transform.Find("VerticlePanel").localScale);
    }

    [Fact]
    public void CanvasHeightRulesAndEaselSidePanels()
    {
        // A 1536-high screen at 320 dpi gets a 768 reference height, which is the screen height
        // times the 0.5 scale checked next.
        Assert.Equal(768f, Canvas(2048, 1536, 320).referenceResolution.y);
        Assert.Equal(0.5f, UIMenu.canvasScale);
        Assert.Equal(768f, Canvas(1920, 1200, 160).referenceResolution.y);
        // The same width at a shorter height and higher DPI drops to 500, so DPI and size together
        // choose the height.
        Assert.Equal(500f, Canvas(1920, 1080, 440).referenceResolution.y);
        // Loading the painting scene changes the rule: 1024x768 at 160 dpi gets 600, not the
        // screen height.
        SceneManager.LoadScene("PaintingActivity");
        Tick();
        Assert.Equal(600f, Canvas(1024, 768, 160).referenceResolution.y);

        var easel = Add<EaselViewLayout>("Easel");
        // Each side panel starts anchored from 0.1 to 0.9 vertically; only its horizontal anchor
        // toward the centre is expected to move.
        RectTransform Side(string n) { var r = Add<RectTransform>(n, easel.transform); r.anchorMin = new Vector2(0, 0.1f); r.anchorMax = new Vector2(1, 0.9f); return r; }
        RectTransform left = Side("Left"), right = Side("Right"), center = Add<RectTransform>("Center", easel.transform);
        // The centre is 400 wide at x 512, so its edges sit at 312 and 712 on the 1024-wide screen
        // set by the last Canvas call.
        center.position = new Vector3(512, 384, 0);
        center.sizeDelta = new Vector2(400, 300);
        Set(easel, "leftSide", left);
        Set(easel, "center", center);
        Set(easel, "rightSide", right);
        Tick();
        // The left panel ends at the centre's left edge, 312 / 1024; the right panel starts at 722
        // / 1024, 10 past the centre's right edge at 712.
        Assert.Equal(new Vector2(312f / 1024, 0.9f), left.anchorMax);
        Assert.Equal(new Vector2(722f / 1024, 0.1f), right.anchorMin);
    }

    /// <summary>
    /// Every section gets an Image sized (w, h) and enabled only if open, plus an 80x60 title bar;
    /// the four arrays line up by section index, and spacing is fixed at 10.
    /// </summary>
    static PageRearrange Page(RearrangeMode mode, params (float w, float h, bool open)[] items)
    {
        var page = Add<PageRearrange>("Page");
        (page.Mode, page.Spacing, page.ScrollView) = (mode, 10, Add<RectTransform>("Content", page.transform));
        page.ImageBGs = items.Select((it, i) => { var bg = Add<Image>("Item" + i, page.transform); bg.rectTransform.sizeDelta = new Vector2(it.w, it.h); bg.enabled = it.open; return bg; }).ToArray();
        page.TitleBars = page.ImageBGs.Select(bg => { var t = Add<RectTransform>("Title", bg.transform); t.sizeDelta = new Vector2(80, 60); return t; }).ToArray();
        page.RectBGs = page.ImageBGs.Select(bg => bg.rectTransform).ToArray();
        page.TopItems = page.ImageBGs.Select(bg => bg.gameObject).ToArray();
        return page;
    }

    /// <summary>
    /// Items are read in local space, which is where the page stacks them.
    /// </summary>
    static Vector3 Pos(PageRearrange p, int i) => p.TopItems[i].transform.localPosition;

    [Fact]
    public void TappingASectionTitleOpensItResizesItsPanelAndRestacksThePage()
    {
        // Section 0 starts closed at 600x100; section 1 is open at 600x200.
        var page = Page(RearrangeMode.Vertical, (600, 100, false), (600, 200, true));
        var sec = page.ImageBGs[0];
        var drop = Go("Dropdown", sec.transform);
        drop.gameObject.SetActive(false);
        var resize = sec.gameObject.AddComponent<PannelResize>();
        (resize.Mode, resize.Spacing, resize.ExtraSpace, resize.ImageBG) = (RearrangeMode.Vertical, 10, 60, sec.rectTransform);
        resize.Items = new[] { Add<RectTransform>("A", drop), Add<RectTransform>("B", drop) };
        var toggle = page.TitleBars[0].gameObject.AddComponent<PageToggle>();
        (toggle.UIDropdown, toggle.BG) = (drop.gameObject, sec);
        var title = page.TitleBars[0].gameObject.AddComponent<Button>();
        // Order matters: the toggle first shows or hides the dropdown, the resize then sizes the
        // background, and only then does the page restack with the new size.
        title.SetCallback(() => { toggle.OnToggle(); resize.OnResize(); page.OnRearrange(); });
        void Tap() { ExecuteEvents.Execute(title.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler); Tick(); }
        Tap();
        Assert.True(drop.gameObject.activeSelf && sec.enabled);
        // 100 + 10 + 100 + 10 + 60 = 280: every active item adds its height and the spacing, then
        // the extra space is added.
        Assert.Equal(280f, sec.rectTransform.rect.height);
        // Section 1 sits below section 0's 280 height plus the 10 spacing.
        Assert.Equal(-290f, Pos(page, 1).y);
        // Content height is 280 + 10 + 200 + 10 = 500.
        Assert.Equal(500f, page.ScrollView.sizeDelta.y);
        Tap();
        Assert.False(drop.gameObject.activeSelf || sec.enabled);
        // A closed section counts only its 60-high title bar, so section 1 moves up to -(60 + 10)
        // = -70 and the content shrinks to 60 + 10 + 200 + 10 = 280.
        Assert.Equal(-70f, Pos(page, 1).y);
        Assert.Equal(280f, page.ScrollView.sizeDelta.y);
    }

    [Fact]
    public void RearrangeAndResizeRules()
    {
        var page = Page(RearrangeMode.Horizontal, (200, 50, true), (200, 50, false), (200, 50, true));
        page.TopItems[0].transform.localPosition = new Vector3(30, 5, 0);
        page.OnRearrange();
        Tick();
        // Horizontal stacking keeps the first item's own x of 30 and steps toward negative x: 30 -
        // (200 + 10) = -180 for the next, then -180 - (80 + 10) = -270, since the closed middle
        // section uses its 80-wide title bar.
        Assert.Equal(new[] { 30f, -180f, -270f }, page.TopItems.Select(t => t.transform.localPosition.x));
        // The second item's y is 0, not the 5 given to the first item.
        Assert.Equal(0f, Pos(page, 1).y);
        Assert.Equal(new Vector2(480, 100), page.ScrollView.sizeDelta);

        page = Page(RearrangeMode.Vertical, (100, 100, true), (100, 100, true), (100, 100, true));
        // A section with no title bar is left where it is, at 0, and the next item stacks right
        // under section 0: -(100 + 10) = -110.
        page.TitleBars[1] = null;
        page.OnRearrange();
        Tick();
        Assert.Equal(new[] { 0f, 0f, -110f }, page.TopItems.Select(t => t.transform.localPosition.y));
        // With only two backgrounds and the second title bar repeating the first, the second item
        // is still not moved.
        page.ImageBGs = page.ImageBGs.Take(2).ToArray();
        page.TitleBars[1] = page.TitleBars[0];
        page.OnRearrange();
        Tick();
        Assert.Equal(0f, Pos(page, 1).y);

        var bg = Add<RectTransform>("BG");
        foreach (var mode in new[] { RearrangeMode.Vertical, RearrangeMode.Horizontal })
        {
            var resize = Add<PannelResize>("Panel");
            (resize.Mode, resize.Spacing, resize.ExtraSpace, resize.ImageBG) = (mode, 5, 20, bg);
            resize.Items = new[] { Add<RectTransform>("A", resize.transform), Add<RectTransform>("B", resize.transform), Add<RectTransform>("C", resize.transform) };
            resize.Items[1].sizeDelta = new Vector2(50, 40);
            resize.Items[2].gameObject.SetActive(false);
            // Each pass sets only its own axis, so the final size carries the vertical height and
            // the horizontal width.
            resize.OnResize();
        }
        // Active items only: width 100 + 5 + 50 + 5 + 20 = 180 and height 100 + 5 + 40 + 5 + 20 =
        // 170; the inactive third item adds nothing.
        Assert.Equal(new Vector2(180, 170), bg.sizeDelta);
    }

    [Fact]
    public void SliderPointsToggleAnimationTextColourAndInteractableTint()
    {
        var go = Go("Play").gameObject;
        go.SetActive(false);
        var slider = go.AddComponent<Slider>();
        (slider.maxValue, slider.wholeNumbers, slider.value) = (4, true, 2);
        var sg = go.AddComponent<SGSlider>();
        sg.Point = Enumerable.Range(0, 4).Select(i => Add<Image>("P", go.transform)).ToArray();
        sg.TextTime = Enumerable.Range(0, 5).Select(i => Add<Text>("T", go.transform)).ToArray();
        (sg.EnableColor, sg.DisableColor) = (Color.green, Color.gray);
        go.SetActive(true);
        // Points below the current value take the enable colour and the rest the disable colour.
        Assert.Equal(new[] { Color.green, Color.green, Color.gray, Color.gray }, sg.Point.Select(p => p.color));
        // Only the text at the current value, index 2, is enlarged to 40.
        Assert.Equal(new[] { 36, 36, 40, 36, 36 }, sg.TextTime.Select(t => t.fontSize));
        // Raising the value recolours at once: point 2 turns on, text 3 takes the enable colour
        // and text 2 the disable colour.
        slider.value = 3;
        Assert.Equal(Color.green, sg.Point[2].color);
        Assert.Equal(Color.green, sg.TextTime[3].color);
        Assert.Equal(Color.gray, sg.TextTime[2].color);

        foreach (var on in new[] { false, true })
        {
            go = Go("Tab").gameObject;
            go.SetActive(false);
            var toggle = go.AddComponent<Toggle>();
            toggle.isOn = on;
            var ani = go.AddComponent<SGToggleAni>();
            (ani.Ani, ani.On, ani.Off) = (go.AddComponent<Animator>(), "Open", "Close");
            var colour = go.AddComponent<SGToggleTextColor>();
            colour.TextContent = new[] { Add<Text>("Label", go.transform) };
            // Activation applies the toggle's starting state: exactly one trigger, and the label
            // is resized only when starting on.
            go.SetActive(true);
            Assert.Equal(on ? "Open" : "Close", ani.Ani.TriggerHistory.Single());
            // A label starting off keeps the 14 it was created with.
            Assert.Equal(on ? 65 : 14, colour.TextContent[0].fontSize);
            // Flipping the toggle fires the opposite trigger and recolours the label; on gives
            // size 65, off gives 50.
            toggle.isOn = !on;
            Assert.Equal(on ? "Close" : "Open", ani.Ani.TriggerHistory.Last());
            Assert.Equal(on ? Color.gray : Color.green, colour.TextContent[0].color);
            Assert.Equal(on ? 50 : 65, colour.TextContent[0].fontSize);
        }

        var text = Add<Text>("Label");
        var icon = Add<Image>("Icon");
        foreach (Graphic g in new Graphic[] { text, icon })
        {
            var tint = g.gameObject.AddComponent<SGInteractableObj>();
            (tint.Enable, tint.Disable) = (Color.white, Color.red);
            // The same component tints both a Text and an Image, with the disable colour applied
            // first and then restored.
            tint.Interactable(false);
            Assert.Equal(Color.red, g.color);
            tint.Interactable(true);
            Assert.Equal(Color.white, g.color);
        }
    }

    [Fact]
    public void MultiImageButtonTintsAllItsGraphics()
    {
        var es = Add<EventSystem>("EventSystem");
        var go = new GameObject("Button");
        // The button is built inactive so its colour block and target graphic are in place before
        // it first draws its normal state.
        go.SetActive(false);
        var btn = go.AddComponent<MultiImageButton>();
        var root = btn.transform;
        Graphic bg = Add<Image>("Bg", root), label = Add<Text>("Label", root), outside = Add<Image>("Outside");
        btn.targetGraphic = bg;
        var cb = ColorBlock.defaultColorBlock;
        (cb.normalColor, cb.highlightedColor, cb.pressedColor, cb.disabledColor) = (Color.white, Color.yellow, Color.red, Color.gray);
        btn.colors = cb;
        // Both start blue so the test can see which graphics the button tints: the label is its
        // child, the outside image is not.
        label.color = outside.color = Color.blue;
        root.gameObject.SetActive(true);
        int clicks = 0;
        btn.onClick.AddListener(() => clicks++);
        void Send<T>(ExecuteEvents.EventFunction<T> f, Color expected) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(root.gameObject, new PointerEventData(es), f);
            Assert.Equal(new[] { expected, expected }, new[] { bg.color, label.color });
        }
        // On activation the normal colour reaches the child label too, not only the target
        // graphic.
        Assert.Equal(Color.white, label.color);
        Send(ExecuteEvents.pointerEnterHandler, Color.yellow);
        // Pressing also selects the button in the event system.
        Send(ExecuteEvents.pointerDownHandler, Color.red);
        Assert.Equal(root.gameObject, es.currentSelectedGameObject);
        Send(ExecuteEvents.pointerUpHandler, Color.yellow);
        Send(ExecuteEvents.pointerClickHandler, Color.yellow);
        Assert.Equal(1, clicks);
        // The click listener runs once while the highlighted colour stays on.
        Send(ExecuteEvents.pointerExitHandler, Color.yellow); // still selected: shown highlighted
        // Clearing the selection is what finally returns both graphics to the normal colour.
        es.SetSelectedGameObject(null);
        Assert.Equal(Color.white, label.color);
        btn.interactable = false;
        // Disabling tints the child graphics grey and leaves the unrelated image blue.
        Assert.Equal(new[] { Color.gray, Color.gray, Color.blue }, new[] { bg.color, label.color, outside.color });

    }

    [Fact]
    public void ImageDownloaderShowsTheServersPicture()
    {
        // The downloader fetches from the local test server, which records each request path.
        StartServer();
        var dl = Add<ImageDownloader>("Poster");
        dl.MainImage = dl.gameObject.AddComponent<Image>();
        dl.Download("http://news.example/uploads/event1.png");
        // The image arrives over later frames, so the test runs the player until a sprite is set.
        Assert.True(RunUntil(() => dl.MainImage.sprite != null));
        Assert.Equal("http://news.example/uploads/event1.png", dl.ImageURL);
        Assert.Contains(server.Requests, r => r.Path == "/uploads/event1.png");
        // The sprite covers the whole 4x4 image with its pivot at the corner.
        Assert.Equal(new Rect(0, 0, 4, 4), dl.MainImage.sprite.rect);
        Assert.Equal(Vector2.zero, dl.MainImage.sprite.pivot);
    }

    [Fact]
    public void CallbackExtensionsPrefabCacheAndNotification()
    {
        // The null casts check that these extension methods accept a missing component without
        // throwing.
        int n = 0, ups = 0, sel = 0, touch = 0;
        ((Button)null).SetCallback(() => n++);
        ((Slider)null).SetPointerUp(d => ups++);
        var btn = Add<Button>("B");
        // A second SetCallback adds to the first rather than replacing it, so one click adds 2.
        btn.SetCallback(() => n++);
        btn.SetCallback(() => n++);
        btn.onClick.Invoke();
        var toggle = Add<Toggle>("T");
        toggle.SetCallback(v => n += v ? 10 : 0);
        toggle.isOn = true;
        var slider = Add<Slider>("S");
        slider.SetCallback(v => n += (int)(v * 100));
        slider.value = 0.5f;
        // 2 from the button, 10 from the toggle turning on and 50 from the slider at 0.5: 62.
        Assert.Equal(62, n);
        slider.SetPointerUp(d => ups++);
        // Both pointer-up callbacks run (1 + 10 = 11), yet they share one EventTrigger component.
        slider.SetPointerUp(d => ups += 10);
        ExecuteEvents.Execute(slider.gameObject, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
        Assert.Equal(11, ups);
        Assert.Single(slider.GetComponents<EventTrigger>());
        var dd = Add<Dropdown>("D");
        dd.SetSelect(d => sel++);
        dd.SetTouch(d => touch++);
        // The dropdown is made the selected object before the pointer-up, and both its select and
        // touch callbacks fire once.
        Add<EventSystem>("EventSystem").SetSelectedGameObject(dd.gameObject);
        ExecuteEvents.Execute(dd.gameObject, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
        Assert.Equal((1, 1), (sel, touch));

        var mgr = UISingleton<SGResourceMgr>.Get;
        int loaded = 0;
        foreach (var name in new[] { "SGHint", "Missing" })
        {
            // A first load calls back only after a frame, for a missing prefab as well.
            mgr.LoadUI(name, () => loaded++);
            Assert.Equal(0, loaded);
            Tick();
            Assert.Equal(1, loaded);
            // A repeated load is answered at once from the cache.
            mgr.LoadUI(name, () => loaded++);
            Assert.Equal(2, loaded);
            loaded = 0;
        }
        Assert.Equal("SGHint", mgr.DUIPrefab["SGHint"].name);
        // A failed load stays cached as a null entry.
        Assert.Null(mgr.DUIPrefab["Missing"]);
        mgr.LoadUI("SGNotice", () => loaded++);
        // Stopping before the pending load finishes drops both its callback and its cache entry.
        mgr.StopLoadUI();
        Player.Run(0.2f);
        Assert.Equal(0, loaded);
        Assert.False(mgr.DUIPrefab.ContainsKey("SGNotice"));

        var note = UISingleton<SGUINotification>.Get;
        // Showing before any callbacks are set must not throw.
        note.ShowUINotification();
        int shown = 0, hidden = 0;
        note.SetNotification(() => shown++, () => hidden++);
        note.ShowUINotification();
        note.HideUINotification();
        // Setting callbacks replaces the earlier pair: the old hide callback does not run again,
        // giving 1 + 10 = 11, and a null show callback is skipped.
        note.SetNotification(null, () => hidden += 10);
        note.ShowUINotification();
        note.HideUINotification();
        Assert.Equal((1, 11), (shown, hidden));
    }

    [Fact]
    public void PlatformDisplayShowsItsObjectByPlatform()
    {
        bool was = SGData.IsChinaVersion;
        _ = SGSingleton<SGUSDKCallback>.Get;
        // The platform kinds are a private nested enum, read by reflection so every value gets its
        // own display.
        var kind = typeof(SGPlatformDisplay).GetNestedType("PlatformList", BindingFlags.NonPublic);
        foreach (var china in new[] { true, false })
        {
            SGData.IsChinaVersion = china;
            var shown = Enum.GetValues(kind).Cast<object>().Select(k =>
            {
                var d = Add<SGPlatformDisplay>(k.ToString());
                Set(d, "platform", k);
                return d.gameObject;
            }).ToList();
            Tick();
            // Only the displays named Android, SG and the one matching the region flag stay
            // active.
            Assert.Equal(new[] { "Android", "SG", china ? "ChinaVersion" : "NotChinaVersion" }, shown.Where(g => g.activeSelf).Select(g => g.name));
        }
        // The region flag is static, so it is put back for later tests.
        SGData.IsChinaVersion = was;
    }
}
