/*
 * UI widgets (JOBS 23), one test each: ToggleButton and its group, StageBar with StageToggle,
 * ImageFont, UIEraser, CircleOutline on ModifiedShadow, UILine, UIHelper, RendererHelper,
 * TouchCounter, TrackAction, GuidePath, TransformFollower with CameraFollow, DesignSize,
 * LocalizedNode, CanvasUiManager.Reload.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : GameTest
{
    // Sets a serialized field as a prefab would.
    static T Set<T>(T target, string field, object value)
    {
        // GetField looks only on T, the static type passed in, so private fields of a base class
        // are not found. A wrong name gets a null FieldInfo and throws NullReferenceException.
        typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    static GameObject UI(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // SetParent with false keeps the local layout; a null parent leaves the object at the
        // scene root.
        go.transform.SetParent(parent, false);
        // Creating an object inactive lets a test set fields through Set before Awake and OnEnable
        // run.
        go.SetActive(active);
        return go;
    }

    [Fact]
    public void ToggleGroupKeepsOneOn()
    {
        Launch();
        var group = UI("Group").AddComponent<ToggleButtonGroup>();
        var toggles = new ToggleButton[2];
        for (int i = 0; i < 2; i++)
        {
            toggles[i] = UI("Toggle" + i, group.transform).AddComponent<ToggleButton>();
            toggles[i].onSourceImage = UI("On", toggles[i].transform).AddComponent<Image>();
            toggles[i].TouchEnabled = true;
            // b, the last toggle to join the group, is the one left on.
            toggles[i].Group = group;
        }
        ToggleButton a = toggles[0], b = toggles[1];
        Assert.False(a.IsOn);
        Assert.True(b.IsOn);
        var clicks = new List<bool>();
        // Records each bool the toggle reports when clicked.
        a.onToggleClick.AddListener(clicks.Add);
        Pointer.Tap("Toggle0");
        Assert.True(a.IsOn);
        Assert.False(b.IsOn);
        // Turning b off also hides its On image.
        Assert.False(b.onSourceImage.gameObject.activeSelf);
        Pointer.Tap("Toggle0");
        Assert.True(a.IsOn);
        // Tapping a toggle that is already on keeps it on but still reports true, so two trues are
        // recorded.
        Assert.Equal(new[] { true, true }, clicks);
        // A toggle moved to another group no longer answers to the first.
        a.Group = UI("Other").AddComponent<ToggleButtonGroup>();
        b.IsOn = true;
        // b turning on no longer switches a, so a reports nothing new.
        Assert.Equal(new[] { true, true }, clicks);
    }

    [Fact]
    public void StageBarLightsStagesInOrder()
    {
        Launch();
        var go = UI("Bar", null, false);
        var stages = new[] { 0.25f, 0.75f }.Select(v =>
        {
            var s = UI("Stage", go.transform).AddComponent<StageToggle>();
            Set(s, "stateOn", UI("On", s.transform));
            Set(s, "stateOff", UI("Off", s.transform));
            // mValue is the progress at which each stage lights.
            s.mValue = v;
            return s;
        }).ToArray();
        var bar = Set(go.AddComponent<StageBar>(), "stages", stages);
        go.SetActive(true);
        bar.mProgress = 0.5f;
        // At progress 0.5 the 0.25 stage is lit and the 0.75 stage is not.
        Assert.True(stages[0].mIsOn);
        Assert.False(stages[1].mIsOn);
        bar.ResetProgress();
        var lit = new List<int>();
        bool done = false;
        // From zero, ProgressTo(1) reports each stage index as it passes it, then calls the finish
        // callback.
        bar.ProgressTo(1, lit.Add, () => done = true);
        Assert.True(Engine.RunUntil(() => done, 2));
        Assert.Equal(new[] { 0, 1 }, lit);
        Assert.True(stages[1].transform.Find("On").gameObject.activeSelf);
        Assert.False(stages[1].transform.Find("Off").gameObject.activeSelf);
    }

    [Fact]
    public void ImageFontShowsDigitSprites()
    {
        Launch();
        var go = UI("Font", null, false);
        // Twelve sprites: indices 0 to 9 serve the digits, and the trace below maps ',' to 11 and
        // '.' to 10.
        var sprites = Enumerable.Range(0, 12).Select(i => Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero)).ToArray();
        var font = Set(go.AddComponent<ImageFont>(), "imageN", UI("N", go.transform).AddComponent<Image>());
        Set(font, "spritesN", sprites);
        go.SetActive(true);
        font.mText = "1,0.5";
        var slots = go.GetComponentsInChildren<Image>();
        // "1,0.5" fills five slots: 1, 11, 0, 10, 5.
        Assert.Equal(new[] { 1, 11, 0, 10, 5 }.Select(i => sprites[i]), slots.Select(s => s.sprite));
        font.mText = "7";
        // Shorter text hides the spare slots. GetComponentsInChildren skips inactive objects by
        // default, so only one is found, while slots still holds the earlier array.
        Assert.Single(go.GetComponentsInChildren<Image>());
        Assert.Same(sprites[7], slots[0].sprite);
        // Without a point sprite the first slot hides, and slots cloned from it still show.
        Set(font, "spritesN", sprites.Take(10).ToArray());
        font.mText = ".123456";
        // With only ten sprites, '.' has nothing to show, so only 1 to 6 appear.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }.Select(i => sprites[i]), go.GetComponentsInChildren<Image>().Select(s => s.sprite));
    }

    [Fact]
    public void EraserCompletesWhenScratchedOver()
    {
        Launch();
        var canvas = UI("Canvas").AddComponent<Canvas>();
        var go = UI("Card", canvas.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(32, 32);
        var tex = new Texture2D(32, 32);
        for (int i = 0; i < 32 * 32; i++)
            tex.SetPixel(i % 32, i / 32, Color.white);
        var eraser = go.AddComponent<UIEraser>();
        Set(eraser, "image", go.AddComponent<RawImage>());
        Set(eraser, "canvas", canvas);
        Set(eraser, "mainTex", tex);
        Set(eraser, "completeProgress", 0.6f);
        go.SetActive(true);
        int done = 0, started = 0;
        eraser.OnComplete = () => done++;
        eraser.OnStart = () => started++;
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(360, 640) };
        eraser.OnPointerDown(data);
        // A press and release with no movement scratches nothing, so the card doesn't complete.
        eraser.OnPointerUp(data);
        Assert.Equal(0, done);
        eraser.OnPointerDown(data);
        // Vertical strokes up and down the card.
        for (int i = 0; i < 12; i++)
        {
            // The pointer x runs 344, 344, 350, 350, 356, 356 and so on, moving right 6 units
            // every two steps. The y alternates between 624 and 656 so that each column is stroked
            // once up and once down: i = 2 gives (350, 656) and i = 3 gives (350, 624).
            Engine.SetPointer(new Vector2(344 + i / 2 * 6, (i + i / 2) % 2 == 0 ? 624 : 656), true);
            Engine.Step();
        }
        // Resting on the last point completes the card while it is still held.
        Engine.Step();
        Assert.Equal(1, done);
        eraser.OnPointerUp(data);
        Assert.Equal(1, done);
        // OnStart fired only once across both presses, and the release after completion doesn't
        // complete the card again.
        Assert.Equal(1, started);
        var mask = (Texture2D)go.GetComponent<RawImage>().material.GetTexture("_RendTex");
        // The mask pixel at (3, 30) is fully transparent after the strokes.
        Assert.Equal(0f, mask.GetPixel(3, 30).a);
    }

    [Fact]
    public void CircleOutlineAddsRingCopies()
    {
        Launch();
        var image = UI("Outlined").AddComponent<Image>();
        var outline = image.gameObject.AddComponent<CircleOutline>();
        // Each quad is 6 vertices. The default outline draws the image once plus rings of 4 and 6
        // copies: 6 × 11 = 66.
        Assert.Equal(6 * (1 + 4 + 6), image.builtMesh.Count);
        outline.circleCount = 3;
        // A third circle adds a ring of 8 copies, giving 6 × 19 = 114.
        Assert.Equal(6 * (1 + 4 + 6 + 8), image.builtMesh.Count);
        // The ring copies come first, with alpha below 255; the opaque original comes last.
        Assert.True(image.builtMesh[0].color.a < 255);
        Assert.Equal(255, image.builtMesh.Last().color.a);
    }

    [Fact]
    public void LineSpansTwoPoints()
    {
        Launch();
        var canvas = UI("Canvas").AddComponent<Canvas>().transform;
        var a = (RectTransform)UI("A", canvas).transform;
        var b = (RectTransform)UI("B", canvas).transform;
        b.anchoredPosition = new Vector2(100, 0);
        var line = UI("Line", canvas).AddComponent<UILine>();
        line.DrawLine(a, b, 4);
        var rt = (RectTransform)line.transform;
        Assert.Equal(a.position, rt.position);
        // DrawLine places the line at a, makes it 4 wide and as tall as the 100-unit distance, and
        // turns its up direction toward b, which lies to the right.
        Assert.Equal(new Vector2(4, 100), rt.sizeDelta);
        Assert.True(Vector3.Distance(Vector3.right, rt.up) < 1e-4f);
    }

    [Fact]
    public void UIHelperTagsGraysClicksAndProgresses()
    {
        Launch();
        var icon = UI("Icon");
        icon.transform.ShowRedTag(true, "3", new Vector2(-14, -22));
        icon.transform.ShowRedTag(true, "4");
        Transform tag = icon.transform.Find("Red Tag");
        // The second call reuses the one Red Tag child and replaces its text.
        Assert.Equal(1, icon.transform.childCount);
        Assert.Equal("4", tag.GetComponentInChildren<Text>().text);
        // Leaving out the offset resets the tag to anchoredPosition zero.
        Assert.Equal(Vector2.zero, tag.rectTransform().anchoredPosition);
        icon.transform.ShowRedTag(false);
        Assert.False(tag.gameObject.activeSelf);

        var image = icon.AddComponent<Image>();
        image.color = Color.red;
        var label = UI("Label", icon.transform).AddComponent<Text>();
        // Gray mode tints the image gray and the text 0.75 gray.
        icon.transform.SetGray(true, true, false);
        Assert.Equal(Color.gray, image.color);
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), label.color);
        icon.transform.SetGray(false, true, false);
        Assert.Equal(Color.red, image.color);
        // Turning gray off restores the image's red, but the text becomes white rather than its
        // earlier color.
        Assert.Equal(Color.white, label.color);
        var plain = UI("Plain").AddComponent<Image>();
        Material original = plain.material;
        // For this plain image, gray swaps in the shared grayMat, and turning it off puts the
        // original material back.
        plain.transform.SetGray(true);
        Assert.Same(Res.ResourceLoader.Instance.grayMat, plain.material);
        plain.transform.SetGray(false);
        Assert.Same(original, plain.material);

        var button = UI("Button").AddComponent<Button>();
        int first = 0, second = 0;
        button.AddClickListener(() => first++);
        button.AddClickListener(() => second++);
        button.transform.TriggeClickEvent();
        // AddClickListener replaces earlier listeners, so only the second counter moves: (0, 1).
        Assert.Equal((0, 1), (first, second));
        var toggle = UI("Toggle").AddComponent<Toggle>();
        toggle.transform.TriggeClickEvent();
        // Triggering a click on a Toggle flips isOn from off to on.
        Assert.True(toggle.isOn);

        var bar = UI("Bar").AddComponent<MaskBar>();
        Set(bar, "mask", (RectTransform)UI("Mask", bar.transform).transform);
        bar.Value = 0;
        bar.StartCoroutine(UIHelper.ProgressTo(bar, 1, 2, label));
        Engine.Run(0.25f);
        // After 0.25 s the bar is partway, between 0.3 and 0.7.
        Assert.InRange(bar.Value, 0.3f, 0.7f);
        Engine.Run(0.5f);
        Assert.Equal(1, bar.Value);
        // By 0.75 s the bar has reached 1 and the label shows 100%.
        Assert.Equal("100%", label.text);
        bar.StartCoroutine(UIHelper.ProgressTo(bar, 0.2f));
        Engine.Run(1);
        // Called without the extra arguments, the bar still reaches 0.2 within a second.
        Assert.Equal(0.2f, bar.Value);
    }

    [Fact]
    public void MainCanvasScalesAndRaycastsThePointer()
    {
        Launch();
        Assert.Equal(new Vector2(720, 1280), GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution);
        Engine.SetPointer(new Vector2(515, 240), false);
        // With the 720 by 1280 reference, (515, 240) hits ButtonStart, (360, 240) hits a Text and
        // (5, 640) at the left edge hits no UI.
        Assert.Equal("ButtonStart", UIHelper.GetTopRaycastUIObject().name);
        Engine.SetPointer(new Vector2(360, 240), false);
        Assert.Equal("Text", UIHelper.GetTopRaycastUIObject().name);
        Engine.SetPointer(new Vector2(5, 640), false);
        Assert.False(UIHelper.IsPointerOverUIObject());
    }

    [Fact]
    public void SpriteColorsReachDescendants()
    {
        Launch();
        var root = new GameObject("Root").AddComponent<SpriteRenderer>();
        root.color = Color.red;
        var middle = new GameObject("Middle").transform;
        middle.SetParent(root.transform);
        var leaf = new GameObject("Leaf").AddComponent<SpriteRenderer>();
        leaf.transform.SetParent(middle);
        root.transform.SetSpriteOpacity(0.5f, true);
        // Opacity passes through Middle, which has no renderer, to Leaf; only alpha changes, so
        // Root stays red and Leaf stays white.
        Assert.Equal(new Color(1, 0, 0, 0.5f), root.color);
        Assert.Equal(new Color(1, 1, 1, 0.5f), leaf.color);
        root.transform.SetSpriteColor(Color.blue);
        Assert.Equal(Color.blue, root.color);
        // SetSpriteColor gives the root blue, and the leaf's alpha is untouched at 0.5.
        Assert.Equal(0.5f, leaf.color.a);
    }

    [Fact]
    public void TouchCounterShowsBusyThenFree()
    {
        Launch();
        var counter = new GameObject("Counter").AddComponent<TouchCounter>();
        GameObject busy = new GameObject("Busy"), free = new GameObject("Free");
        Set(counter, "stateBusy", busy);
        Set(counter, "stateFree", free);
        Engine.SetPointer(Vector2.zero, true);
        Engine.Step();
        // Holding the pointer down shows Busy after one Step.
        Assert.True(busy.activeSelf);
        Assert.False(free.activeSelf);
        Engine.SetPointer(Vector2.zero, false);
        Engine.Run(4.5f);
        // After release, Busy still shows at 4.5 s and has switched to Free by 5.5 s.
        Assert.True(busy.activeSelf);
        Engine.Run(1);
        Assert.False(busy.activeSelf);
        Assert.True(free.activeSelf);
        counter.mIsPause = true;
        Engine.SetPointer(Vector2.zero, true);
        Engine.Step();
        // While paused, a press does not bring Busy back.
        Assert.True(free.activeSelf);
    }

    [Fact]
    public void TrackActionModesLoopOrStop()
    {
        Launch();
        var track = new List<Transform> { new GameObject("P0").transform, new GameObject("P1").transform };
        track[1].position = new Vector3(1, 0, 0);
        var done = new int[3];
        var movers = new TrackAction[3];
        for (int i = 0; i < 3; i++)
        {
            // k captures this pass's i, so each callback counts its own mover.
            int k = i;
            movers[i] = new GameObject("Mover").AddComponent<TrackAction>();
            // (ActionType)i gives the three movers enum values 0, 1 and 2 on the same 1-unit
            // track.
            movers[i].Activate(1, track, (TrackAction.ActionType)i, () => done[k]++);
        }
        // One pass over the track takes 1 s here, so 2.5 s means two full passes and half of a
        // third.
        Engine.Run(2.5f);
        // LoopSingle jumps back at each end, LoopDouble completes on its way back, Once stops.
        Assert.Equal(new[] { 2, 1, 1 }, done);
        // Mode 0 has finished twice and is halfway along its third pass; mode 1 went out and back
        // once and is halfway out again.
        Assert.InRange(movers[0].transform.position.x, 0.3f, 0.7f);
        Assert.InRange(movers[1].transform.position.x, 0.3f, 0.7f);
        // Mode 2 stopped at the end of the track, x = 1.
        Assert.Equal(1, movers[2].transform.position.x);
    }

    [Fact]
    public void GuidePathLaysArrowsTowardTheSource()
    {
        Launch();
        var go = new GameObject("Guide");
        go.SetActive(false);
        var arrows = new GameObject("Arrows").transform;
        arrows.SetParent(go.transform);
        new GameObject("Arrow").transform.SetParent(arrows);
        var path = Set(go.AddComponent<GuidePath>(), "arrowRoot", arrows);
        var src = new GameObject("Src").transform;
        src.position = new Vector3(3, 0, 0);
        // The source is 3 units along x and the destination at the origin.
        path.Show(GuidePath.Type.Collect, src, new GameObject("Dst").transform);
        Engine.Step();
        var shown = arrows.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        Assert.Equal(3, shown.Count);
        // After a Step, the single template arrow has become three shown arrows, all between 0.5
        // and 2.5, so neither end of the path gets an arrow.
        Assert.All(shown, t => Assert.InRange(t.position.x, 0.5f, 2.5f));
        path.Hide();
        // Hide deactivates the whole guide object.
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void FollowersTrackTheirTarget()
    {
        Launch();
        var target = new GameObject("Target").transform;
        var follower = new GameObject("Follower").AddComponent<TransformFollower>();
        follower.target = target;
        var cam = new GameObject("Cam").AddComponent<CameraFollow>();
        cam.camTarget = target;
        cam.height = 10;
        cam.distance = 8;
        cam.smoothness = 0.2f;
        target.position = new Vector3(4, 0, 2);
        Engine.Step();
        // TransformFollower copies the target's position within one Step.
        Assert.Equal(target.position, follower.transform.position);
        // With smoothness 0.2, CameraFollow covers only part of the way in one Step, so x lies
        // between 0.01 and 3.9.
        Assert.InRange(cam.transform.position.x, 0.01f, 3.9f);
        Engine.Run(3);
        // After 3 s the camera settles at the target plus (0, height, −distance), which is (4, 10,
        // −6), within 0.05.
        Assert.True(Vector3.Distance(new Vector3(4, 10, -6), cam.transform.position) < 0.05f);
    }

    [Fact]
    public void LocalizedNodeFollowsLanguage()
    {
        Launch();
        LocalizedManager.Instance.SetLanguage(Language.en_US);
        var go = new GameObject("Localized");
        // Kept inactive so the nodes array is set before the component first reacts.
        go.SetActive(false);
        GameObject zh = new GameObject("zh"), en = new GameObject("en");
        Set(go.AddComponent<LocalizedNode>(), "nodes", new[]
        {
            new LocalizedNode.NodePair { type = Language.zh_CN, node = zh },
            new LocalizedNode.NodePair { type = Language.en_US, node = en }
        });
        go.SetActive(true);
        Assert.False(zh.activeSelf);
        // Activation shows the node for the current language, en_US, and hides the other.
        Assert.True(en.activeSelf);
        LocalizedManager.Instance.SetLanguage(Language.zh_CN);
        // A language change while active switches the nodes at once.
        Assert.True(zh.activeSelf);
        Assert.False(en.activeSelf);
        // A node hidden during the change shows the new language when shown again.
        go.SetActive(false);
        LocalizedManager.Instance.SetLanguage(Language.en_US);
        go.SetActive(true);
        Assert.True(en.activeSelf);
    }

    [Fact]
    public void ReloadShowsAnInterstitialAndRebuildsTheGameScene()
    {
        Launch(1);
        Engine.Run(6);
        var hud = Object.FindObjectOfType<CanvasUiManager>();
        hud.Reload();
        Engine.Run(1);
        // A destroyed Unity object compares equal to null with ==, so this checks that the old HUD
        // was destroyed.
        Assert.True(hud == null);
        Assert.NotNull(Object.FindObjectOfType<CanvasUiManager>());
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The rebuild leaves a new HUD in the Game scene and logs an interstitial.
        Assert.Contains("[SDK] interstitial shown", Log);
    }
}
