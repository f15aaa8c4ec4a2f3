// The scene files' part, in code: every scene and prefab the game loads, with the objects, components,
// public fields and button wiring the code finds. UI sits under a root `Canvas` of scale 0.01 (1 unit = 1 pixel).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Builds every scene's and prefab's object tree in code and registers each builder with the engine
/// by name. Levels uses these helpers through a static import. Fields the game code reads are set
/// right after the objects are made, and managers are made last.
/// </summary>
public static class Scenes {
    // ---- helpers
    internal static GameObject Go(string name, Transform p = null, float x = 0, float y = 0) {
        GameObject g = new GameObject(name);
        // Passing false keeps the local position relative to the parent; a null parent leaves the
        // object at the root.
        if (p != null) g.transform.SetParent(p, false);
        // z is always 0.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    internal static Transform Canvas() {
        Transform c = Go("Canvas").transform;
        // The 0.01 scale lets UI positions and sizes be written in pixels.
        c.localScale = new Vector3(0.01f, 0.01f, 1);
        return c;
    }

    // An Image, with its sprite from an atlas (DynamicAsset) or from Resources.
    internal static Image Img(string name, Transform p, float x = 0, float y = 0, string url = null, string sprite = null) {
        Image i = Go(name, p, x, y).AddComponent<Image>();
        // With a url, a DynamicAsset gets the atlas and a sprite name that defaults to the object
        // name, and no sprite is set now. Without one, a sprite path loads from Resources. With
        // neither, the Image has no sprite.
        if (url != null) {
            DynamicAsset d = i.gameObject.AddComponent<DynamicAsset>();
            d.url = url;
            d.spriteName = sprite ?? name;
        } else if (sprite != null) i.sprite = Resources.Load<Sprite>(sprite);
        return i;
    }

    internal static SpriteRenderer Spr(string name, Transform p, string url, string sprite) {
        // The SpriteRenderer's sprite always comes from an atlas through DynamicAsset.
        SpriteRenderer s = Go(name, p).AddComponent<SpriteRenderer>();
        DynamicAsset d = s.gameObject.AddComponent<DynamicAsset>();
        d.url = url;
        d.spriteName = sprite;
        return s;
    }

    internal static Button Btn(string name, Transform p, UnityAction a, float x = 0, float y = 0, string url = null, string sprite = null) {
        Button b = Img(name, p, x, y, url, sprite).gameObject.AddComponent<Button>();
        // With a null action the button has no onClick listener.
        if (a != null) b.onClick.AddListener(a);
        return b;
    }

    internal static Text Txt(string name, Transform p, float x = 0, float y = 0) {
        return Go(name, p, x, y).AddComponent<Text>();
    }

    internal static SkeletonAnimation Skel(string name, Transform p, float x = 0, float y = 0) {
        return Go(name, p, x, y).AddComponent<SkeletonAnimation>();
    }

    internal static AudioSource Sound(GameObject g, string clip = null) {
        AudioSource s = g.AddComponent<AudioSource>();
        // With no clip path the AudioSource gets no clip.
        if (clip != null) s.clip = Resources.Load<AudioClip>(clip);
        return s;
    }

    internal static BoxCollider2D Col(string name, Transform p, float x, float y, float w, float h) {
        // The size is in the parent's units, so under the 0.01 canvas it is in pixels.
        BoxCollider2D c = Go(name, p, x, y).AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        return c;
    }

    // Sets the public fields named like the skeletons (as the scene file does).
    internal static void Skels(object target, Transform p, params string[] names) {
        // Skeletons are spaced 2 units apart and centred on 0 at y -1: two names give x -1 and 1,
        // three give -2, 0 and 2. GetField finds only public fields, so a name with no matching
        // field makes GetField return null and SetValue throw.
        for (int i = 0; i < names.Length; i++)
            target.GetType().GetField(names[i]).SetValue(target, Skel(names[i], p, i * 2 - names.Length + 1, -1));
    }

    internal static T Root<T>(string name) where T : Component {
        // The component goes on a new root object with no parent.
        return Go(name).AddComponent<T>();
    }

    // A draggable object: UGUIDrag, and a CollisionTriggerTool over the colliders under layer.
    internal static UGUIDrag Drag(string name, Transform p, float x, float y, string sprite, string layer, UnityAction hover) {
        Image i = Img(name, p, x, y, null, sprite);
        UGUIDrag d = i.gameObject.AddComponent<UGUIDrag>();
        // releaseAutoBack is set to true, and the hover event is set to fire once. The hover
        // callback is wired to the collisions the tool finds under the layer path.
        d.releaseAutoBack = true;
        CollisionTriggerTool t = i.gameObject.AddComponent<CollisionTriggerTool>();
        t.layerPath = layer;
        t.sendHoverEvtOnce = true;
        t.onHoverCollisionsEvt.AddListener(hover);
        return d;
    }

    // A list: TouchScrollRect, Viewport/Content (VerticalLayoutGroup), items named by category.
    internal static TouchScrollRect Scroll(string name, Transform p, string url, string[] items) {
        // The list sits at x -450. Items are placed 110 apart downward from y 400: item 0 at 400,
        // item 4 at -40 and item 8 at -480.
        GameObject s = Go(name, p, -450, 0);
        s.AddComponent<RectTransform>();
        RectTransform content = Go("Content", Go("Viewport", s.transform).transform).AddComponent<RectTransform>();
        content.gameObject.AddComponent<VerticalLayoutGroup>();
        TouchScrollRect r = s.AddComponent<TouchScrollRect>();
        // The Content RectTransform under Viewport is what TouchScrollRect gets as sContent.
        r.sContent = content;
        if (items != null)
            for (int i = 0; i < items.Length; i++) Img(items[i], content, 0, 400 - i * 110, url);
        return r;
    }

    /// <summary>
    /// Both wrappers pass the builders straight to the engine, which keeps them by name or path.
    /// </summary>
    static void Register(string name, Action build) { Engine.RegisterScene(name, build); }
    static void Prefab(string path, Func<GameObject> build) { Engine.RegisterPrefab(path, build); }

    public static void RegisterAll() {
        // The launch scene holds nothing but its manager.
        Register("LaunchScene", () => Root<LaunchPageManager>("LaunchPageManager"));
        Register("HomeScene", Home);
        Register("LoadingScene", () => {
            Transform c = Canvas();
            LoadingLayer l = Go("LoadingLayer", c).AddComponent<LoadingLayer>();
            l.gameObject.AddComponent<Loading>();
            // The manager gets the loading layer, which also carries a Loading component.
            Root<LoadingSceneManager>("manager").loadingLayer = l;
        });
        Register("OpeningScene", Opening);
        Register("SelectScene", Select);
        Register("GuideScene", Guide);
        // Each skeleton name must match a public field on the controller type, because Skels
        // assigns the fields by reflection.
        Register("Level1OpeningScene", () => Cutscene<Level1OpenningController, LevelOpenningManager>("dolphin", "elissa"));
        Register("Level2OpeningScene", () => Cutscene<Level2OpenningController, LevelOpenningManager>("dolphin", "elissa", "rebecca"));
        Register("Level3OpeningScene", () => Cutscene<Level3OpenningController, LevelOpenningManager>("rebecca", "elissa"));
        Register("Level4OpeningScene", () => Cutscene<Level4OpenningController, LevelOpenningManager>("boy", "elissa", "bicycle"));
        Register("Level5OpeningScene", () => Cutscene<Level5OpenningController, LevelOpenningManager>("rebecca", "elissa"));
        Register("Level2EndingScene", () => {
            Level2EndingController e = Cutscene<Level2EndingController, LevelEndingManager>("elissa");
            // The bottle is added after Cutscene returns, so it comes after the manager has been
            // made.
            e.bottle = Img("bottle", e.transform, 150, 0, null, "levels/level2/bottle").transform;
        });
        Register("Level4EndingScene", () => Cutscene<Level4EndingController, LevelEndingManager>("elissa", "boy", "bicycle"));
        Register("Level7EndingScene", () => {
            Level7EndingController e = Cutscene<Level7EndingController, LevelEndingManager>("elissa", "boy", "rebecca");
            e.gray = Img("gray", e.transform, 0, 0, null, "levels/level7/gray");
            // The gray image starts disabled. The black image and its endText child start
            // inactive.
            e.gray.enabled = false;
            e.black = Img("black", e.transform, 0, 0, null, "levels/level7/black");
            e.endText = Txt("endText", e.black.transform);
            e.black.gameObject.SetActive(false);
        });
        Register("InWater", () => {
            Transform c = Canvas();
            InWater w = c.gameObject.AddComponent<InWater>();
            Img("bg", c, 0, 0, null, "inwater/bg");
            w.fish = Img("fish", c, 0, 0, null, "inwater/fish");
            // The fish starts fully transparent and fishlight starts disabled.
            w.fish.color = new Color(1, 1, 1, 0);
            w.elissa = Img("elissa", c, -300, -400, null, "inwater/elissa");
            w.fishlight = Img("fishlight", c, 0, 0, null, "inwater/fishlight");
            w.fishlight.enabled = false;
        });
        // Level scenes are registered after the shared scenes, and the prefabs last.
        Levels.Register();
        Prefabs();
    }

    static void Home() {
        Transform c = Canvas();
        HomePageUIController ui = c.gameObject.AddComponent<HomePageUIController>();
        const string u = "home/home.xml";
        Img("bg", c, 0, 0, u);
        ui.logo = Img("logo", c, 0, 580, u).transform;
        ui.sound = Sound(c.gameObject, "sounds/home/logo");
        ui.playBtn = Btn("playBtn", c, ui.OnPlayClick, 0, -150, u, "btn_play").transform;
        // The play button starts at scale zero, with its particle object as a child.
        ui.playBtn.localScale = Vector3.zero;
        Go("particle", ui.playBtn).AddComponent<RectTransform>().gameObject.AddComponent<Particle2DUGUI>();
        Btn("rateBtn", c, ui.OnRateClick, -250, -450, u, "btn_rate");
        Btn("shopBtn", c, ui.OnShopClick, 0, -450, u, "btn_shop");
        Btn("privacyBtn", c, ui.OnPrivacyClick, 250, -450, u, "btn_privacy");
        // The game controller lives on its own root outside the canvas, and the homeCover sprite
        // hangs under it.
        HomePageGameController game = Root<HomePageGameController>("game");
        Spr("homeCover", game.transform, u, "cover");
        HomePageManager m = Root<HomePageManager>("manager");
        m.uiController = ui;
        m.gameController = game;
    }

    static void Opening() {
        Transform c = Canvas();
        OpeningController o = c.gameObject.AddComponent<OpeningController>();
        const string u = "openning/openning.xml";
        o.background = Spr("background", c, u, "bg").transform;
        o.fish = Skel("fish", c, 100, -200);
        o.banner = Img("banner", c, 0, -400, u).transform;
        o.text = Txt("text", o.banner).transform;
        o.skipBtn = Btn("skipBtn", c, null, 300, 500, u, "skip");
        o.sound = Sound(c.gameObject);
        // The two extra backgrounds load from Resources in the order bg2, bg3.
        o.bgs = new[] { Resources.Load<Sprite>("openning/bg2"), Resources.Load<Sprite>("openning/bg3") };
        Root<OpeningManager>("manager").controller = o;
    }

    static void Select() {
        Transform c = Canvas();
        const string u = "select/select.xml";
        Img("bg", c, 0, 0, u);
        SelectManager m = c.gameObject.AddComponent<SelectManager>();
        SelectController s = c.gameObject.AddComponent<SelectController>();
        for (int i = 1; i <= 7; i++) {
            // Each loop pass copies i into its own n for the lambda to capture, so every button
            // passes its own level. The buttons alternate between x -150 and 150 and run from y
            // 340 for level 1 down to -320 for level 7.
            int n = i;
            Btn("level" + n, c, () => m.onLevelClicked(n), (i % 2 == 0 ? 150 : -150), 450 - i * 110, u);
        }
        Btn("btn_more", c, s.onMoreGameClicked, -280, 500, u);
        Btn("btn_shop", c, s.onShopClicked, 280, 500, u);
    }

    static void Guide() {
        Transform c = Canvas();
        GuideUI ui = Go("ui", c).AddComponent<GuideUI>();
        ui.text = Img("text", ui.transform, 0, 300).transform;
        ui.sound = Sound(ui.gameObject);
        GuideLayer l = Root<GuideLayer>("layer");
        // The background SpriteRenderer is given no sprite here.
        l.backGround = Go("backGround", l.transform).AddComponent<SpriteRenderer>().transform;
        GuideManager m = Root<GuideManager>("manager");
        m.guideUI = ui;
        // The manager and the UI hold references to each other.
        ui.guideManager = m;
    }

    // A cutscene: Canvas/ui with the controller and its `text`, the skeletons under `layer`, the manager last.
    static C Cutscene<C, M>(params string[] skels) where C : LevelTextController where M : Component {
        // The controller is returned so callers can set more of its fields.
        Transform c = Canvas();
        C ctl = Go("ui", c).AddComponent<C>();
        ctl.text = Txt("text", ctl.transform, 0, -400).GetComponent<RectTransform>();
        // Skeletons go under a new root named layer, not under the canvas.
        Skels(ctl, Go("layer").transform, skels);
        // The manager is created last and none of its fields are set.
        Root<M>("manager");
        return ctl;
    }

    static void Prefabs() {
        Prefab("prefeb/map", () => TouchButton("map"));
        Prefab("prefeb/next", () => TouchButton("next"));
        Prefab("prefeb/dragImage", () => {
            // A root Image with no sprite.
            GameObject g = Img("dragImage", null).gameObject;
            g.AddComponent<UGUIDrag>();
            g.AddComponent<CollisionTriggerTool>();
            return g;
        });
        Prefab("prefeb/normalImage", () => Img("normalImage", null).gameObject);
        Prefab("prefeb/tip", () => Img("tip", null, 0, 0, null, "ui/tip").gameObject);
        Prefab("prefeb/ScreenLock", () => {
            Image g = Img("ScreenLock", null, 0, 0, null, "ui/gray");
            // The lock and map buttons both sit at the centre and have no listeners.
            Btn("lock", g.transform, null, 0, 0, null, "ui/lock");
            Btn("map", g.transform, null, 0, 0, null, "ui/map");
            return g.gameObject;
        });
        Prefab("prefeb/photobanner", () => {
            GameObject g = Go("photobanner");
            photoImage p = g.AddComponent<photoImage>();
            p.backLight = Img("backLight", g.transform, 0, 0, null, "ui/backLight");
            // backLight starts fully transparent, and the content with image, close and download
            // starts inactive.
            p.backLight.color = new Color(1, 1, 1, 0);
            p.pcontent = Go("content", g.transform).transform;
            p.image = Img("image", p.pcontent);
            p.close = Btn("close", p.pcontent, p.onCloseClicked, 250, 350, null, "ui/close");
            p.downLoad = Btn("download", p.pcontent, p.onDownloadClicked, 0, -350, null, "ui/download");
            p.pcontent.gameObject.SetActive(false);
            return g;
        });
        Prefab("prefeb/GearGame", GearGame);
        Prefab("prefeb/shopLayer", () => Iap("shopLayer"));
        Prefab("MiniIapPopup", () => Iap("MiniIapPopup"));
        Prefab("RateUs", () => Rate<RateUS>("RateUs", "btn_cancel"));
        Prefab("RateUsWhy", () => Rate<RateUsWhy>("RateUsWhy", "btn_why"));
        Prefab("prefeb/ConfirmPopUp", () => {
            GameObject g = Go("ConfirmPopUp");
            g.AddComponent<ConfirmPopUpController>();
            Transform content = Img("content", g.transform, 0, 0, null, "ui/popup").transform;
            Txt("text", content, 0, 100);
            Btn("btn_yes", content, null, -150, -150, null, "ui/btn_yes");
            Btn("btn_no", content, null, 150, -150, null, "ui/btn_no");
            return g;
        });
        // A foreach variable is a fresh variable on each pass, so each builder keeps its own name.
        foreach (string p in new[] { "dressParticle", "smallParticle" })
            Prefab("prefeb/" + p, () => {
                GameObject g = Go(p);
                g.AddComponent<RectTransform>();
                g.AddComponent<Particle2DUGUI>();
                return g;
            });
        foreach (string p in new[] { "particles_finishlevel", "wind" })
            Prefab("prefeb/" + p, () => Go(p).AddComponent<ParticleSystem>().gameObject);
    }

    // The level's map and next buttons: Button, Image, UITouchScale (the code listens on onTouchClick).
    static GameObject TouchButton(string name) {
        GameObject g = Go(name);
        g.AddComponent<RectTransform>();
        // The sprite path is built from the name: "map" loads "levels/public_btn_map".
        // onTouchClick gets a new UnityEvent so that listeners can be added to it.
        g.AddComponent<Image>().sprite = Resources.Load<Sprite>("levels/public_btn_" + name);
        g.AddComponent<Button>();
        g.AddComponent<UITouchScale>().onTouchClick = new UnityEvent();
        return g;
    }

    static GameObject Iap(string name) {
        GameObject g = Go(name);
        g.AddComponent<IapPopUp>();
        Transform content = Img("content", g.transform, 0, 0, null, "ui/shop").transform;
        Btn("btn_buy", content, null, 0, 0, null, "ui/btn_buy");
        Btn("btn_video", content, null, 0, -150, null, "ui/btn_video");
        Btn("btn_close", content, null, 250, 350, null, "ui/btn_close");
        return g;
    }

    // RateUs / RateUsWhy: ViewEffect (added first, so it places `content` before the pop-up shows it), mask, content/btn_*.
    static GameObject Rate<T>(string name, string other) where T : Component {
        GameObject g = Go(name);
        ViewEffect v = g.AddComponent<ViewEffect>();
        g.AddComponent<T>();
        v.mask = Img("mask", g.transform, 0, 0, null, "ui/mask");
        // The content image takes its sprite from "ui/" plus the prefab name, and both buttons are
        // its children.
        v.effectTarget = Img("content", g.transform, 0, 0, null, "ui/" + name).transform;
        // The other button sits to the left of btn_ok, at the same height.
        Img(other, v.effectTarget, -150, -150, null, "ui/" + other);
        Img("btn_ok", v.effectTarget, 150, -150, null, "ui/btn_ok");
        return g;
    }

    // The gear mini-game: content/big1..5 and small1..5, closeBtn, a rotating panel, and five tools
    // dragged onto colliders tool1_1..tool5_1 on the small gears (no name here contains "gear").
    static GameObject GearGame() {
        GameObject g = Go("GearGame");
        GearGame gg = g.AddComponent<GearGame>();
        // The content starts 1000 units up.
        Transform content = Go("content", g.transform, 0, 1000).transform;
        gg.content = content;
        Img("panel", content, 0, 150, null, "levels/level4/panel").gameObject.AddComponent<PannelRotate>();
        UnityAction[] hits = { gg.onToolOneEnterRect, gg.onToolTwoEnterRect, gg.onToolThreeEnterRect, gg.onToolFourEnterRect, gg.onToolFiveEnterRect };
        for (int i = 1; i <= 5; i++) {
            // x runs -240, -120, 0, 120, 240, so each big gear, small gear and tool share a
            // column.
            float x = -360 + i * 120;
            Img("big" + i, content, x, 300, null, "levels/level4/big" + i);
            Image small = Img("small" + i, content, x, 0, null, "levels/level4/small" + i);
            // The small gear images start disabled, while their tool colliders stay as children.
            small.enabled = false;
            Col("tool" + i + "_1", small.transform, 0, 0, 100, 100);
        }
        for (int i = 1; i <= 5; i++)
            Drag("tool" + i, content, -360 + i * 120, -350, "levels/level4/tool" + i, "Canvas/GearGame(Clone)/content", hits[i - 1]);
        gg.closeBtn = Btn("closeBtn", content, gg.onCloseClicked, 300, 450, null, "levels/level4/close");
        return g;
    }
}
