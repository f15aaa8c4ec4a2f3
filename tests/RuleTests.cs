/*
 * Checks game rules one at a time, some by playing a scene and most by calling the managers
 * directly. The rules cover photo saving, the gear panel's turn, the collider registry, angle and
 * hit helpers, pop-up counting, outfit clearing, the map lock, store product ids, the rate-us
 * pop-up, scene asset lists and the line player. Objects made with new GameObject are found by
 * name through GameObject.Find and player.Click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest {
    /// <summary>
    /// Scene2 wraps loadNextCache so that a test can put one Sprites url into the cache that later
    /// scenes list.
    /// </summary>
    class Scene2 : BaseSceneManager {
        public void Cache(string url) { loadNextCache(new[] { url }, new[] { ResManager.AssetType.Sprites }); }
    }

    /// <summary>
    /// The registry tests rely on the object's name, so each box is created under the name given.
    /// </summary>
    static BoxCollider2D Box(string name) {
        return new GameObject(name).AddComponent<BoxCollider2D>();
    }

    [Fact]
    public void CameraButtonShowsThePhotoWhichSavesOrCloses() {
        // Old photos are deleted so that Assert.Single below finds only the one saved here.
        foreach (string jpg in Directory.GetFiles(Application.persistentDataPath, "*.jpg")) File.Delete(jpg);
        Open("Level1", 1);
        player.Wait(2);
        player.Click("Canvas/camera");
        Assert.NotNull(GameObject.Find("Canvas/photobanner(Clone)"));
        // The banner appears at once, but its content only after about 0.6 seconds.
        Assert.Null(GameObject.Find("Canvas/photobanner(Clone)/content"));
        player.Wait(0.6f);
        Image photo = GameObject.Find("Canvas/photobanner(Clone)/content/image").GetComponent<Image>();
        Assert.Equal(768, photo.sprite.texture.width);
        Assert.False(GameObject.Find("Canvas/photobanner(Clone)/backLight").GetComponent<Image>().enabled);
        player.Click("Canvas/photobanner(Clone)/content/download");
        // Download first asks for read and write permissions. It then writes a non-empty jpg, logs
        // its path, alerts, and closes the banner itself.
        Assert.True(Logged("[sdk] permissions READ, WRITE (101): granted"));
        string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.jpg"));
        Assert.True(Logged("[sdk] save image " + file));
        Assert.True(new FileInfo(file).Length > 0);
        Assert.True(Logged("[sdk] alert: Saved succesfully."));
        player.Wait(0.6f);
        Assert.Null(GameObject.Find("Canvas/photobanner(Clone)"));
        player.Click("Canvas/camera");
        player.Wait(0.6f);
        player.Click("Canvas/photobanner(Clone)/content/close");
        Assert.Null(GameObject.Find("Canvas/photobanner(Clone)"));
    }

    [Fact]
    public void DraggingAroundTheGearPanelTurnsIt() {
        Open("Level4", 4);
        player.Wait(2);
        player.Drag("Canvas/ui/scroll1/Viewport/Content/gear", "Canvas/collisionLayer/gear_1");
        player.Wait(3);
        Transform panel = GameObject.Find("Canvas/GearGame(Clone)/content/panel").transform;
        Assert.Equal(0, panel.eulerAngles.z);
        // Out from the centre, then 116 degrees clockwise around it (big1 to big5): the panel turns
        // 116 * 0.02 * Rad2Deg = 133 degrees clockwise.
        player.Drag("Canvas/GearGame(Clone)/content/panel", "Canvas/GearGame(Clone)/content/big1", "Canvas/GearGame(Clone)/content/big5");
        // eulerAngles.z lies in 0 to 360, so a 133-degree clockwise turn reads 227. The 0 means
        // the angle is compared to whole degrees.
        Assert.Equal(360 - 133, panel.eulerAngles.z, 0);
    }

    [Fact]
    public void CollisionRegistrySearchesBySubstringAndRemovesInStep() {
        CollisionManager cm = SingleTon<CollisionManager>.Instance;
        // Before any colliders are set the lookup gives null; after they are set it gives an empty
        // result for no match.
        cm.setData();
        Assert.Null(cm.getCollidersByName("box"));
        BoxCollider2D box = Box("box_1"), big = Box("bigbox_2"), star = Box("star_3");
        cm.setData(new Collider2D[] { box, big, star });
        // Matching is by substring, so "box" finds both box_1 and bigbox_2, in their registered
        // order.
        Assert.Equal(new Collider2D[] { box, big }, cm.getCollidersByName("box"));
        Assert.Empty(cm.getCollidersByName("moon"));
        cm.removeCollider(big);
        Assert.Equal(new Collider2D[] { box }, cm.getCollidersByName("box"));
        Assert.Equal(new Collider2D[] { star }, cm.getCollidersByName("star"));
        // Removing a name that is not registered only logs a warning and leaves both colliders.
        cm.removeCollider("moon_1");
        Assert.True(Logged("[warning]"));
        Assert.Equal(2, cm.list.Count);
        // The index is the number after the underscore: star_3 gives 3 and gear_12 gives 12. A
        // name without one, such as "star", throws FormatException.
        Assert.Equal(3, cm.getColliderIndex(star));
        Assert.Equal(12, cm.getColliderIndex("gear_12"));
        Assert.Throws<FormatException>(() => cm.getColliderIndex("star"));
    }

    [Fact]
    public void RotationSignAngleAndHitEdges() {
        GameHelper h = SingleTon<GameHelper>.Instance;
        Vector2 c = Vector2.zero;
        // A collinear pair such as (1,1) to (2,2) counts as clockwise. So does crossing the
        // negative x axis from (-1,-0.1) to (-1,0.1), while the reverse does not.
        Assert.True(h.judgeClockWise(new Vector2(1, 0), new Vector2(0, -1), c));
        Assert.False(h.judgeClockWise(new Vector2(1, 0), new Vector2(0, 1), c));
        Assert.True(h.judgeClockWise(new Vector2(1, 1), new Vector2(2, 2), c));
        Assert.True(h.judgeClockWise(new Vector2(-1, -0.1f), new Vector2(-1, 0.1f), c));
        Assert.False(h.judgeClockWise(new Vector2(-1, 0.1f), new Vector2(-1, -0.1f), c));
        // By default the signed angle is -90 for the clockwise quarter turn and 90 for the
        // counter-clockwise one. With Angle180 the clockwise turn gives 90.
        Assert.Equal(-90, h.getRealAngel(new Vector2(1, 0), new Vector2(0, -1), c), 3);
        Assert.Equal(90, h.getRealAngel(new Vector2(1, 0), new Vector2(0, -1), c, GameHelper.Angles.Angle180), 3);
        Assert.Equal(90, h.getRealAngel(new Vector2(1, 0), new Vector2(0, 1), c), 3);
        BoxCollider2D box = Box("box");
        box.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        box.size = new Vector2(100, 60);
        // The false points lie exactly 50 or 30 units from (384, 568), so the edges count as
        // outside. (433, 597), one unit inside each edge, is a hit.
        Assert.True(h.isPointInRect(new Vector2(433, 597), box));
        Assert.False(h.isPointInRect(new Vector2(434, 568), box));
        Assert.False(h.isPointInRect(new Vector2(334, 568), box));
        Assert.False(h.isPointInRect(new Vector2(384, 598), box));
        Assert.False(h.isPointInRect(new Vector2(384, 538), box));
        Image img = new GameObject("img").AddComponent<Image>();
        img.transform.localScale = box.transform.localScale;
        img.rectTransform.sizeDelta = new Vector2(100, 60);
        Assert.True(h.isPointInRect(new Vector2(433, 597), img, false));
        Assert.False(h.isPointInRect(new Vector2(434, 568), img, false));
        // A null target is never a hit.
        Assert.False(h.isPointInRect(new Vector2(384, 568), null));
    }

    [Fact]
    public void PopUpCountFollowsAddsAndRemoves() {
        PopUpManager m = PopUpManager.Instance;
        m.removeAll();
        List<Transform> removed = new List<Transform>();
        Action<Transform> onRemoved = t => removed.Add(t);
        m.OnRemoved += onRemoved;
        Transform a = new GameObject("a").transform, b = new GameObject("b").transform;
        m.addView(a);
        m.addView(b);
        Assert.Equal(2, m.getViewCount());
        // Removing a view that was never added changes nothing and does not raise OnRemoved.
        // Removing b twice raises it only once.
        m.removeView(new GameObject("c").transform);
        Assert.Equal(2, m.getViewCount());
        Assert.Empty(removed);
        m.removeView(b);
        m.removeView(b);
        m.OnRemoved -= onRemoved;
        Assert.Equal(1, m.getViewCount());
        Assert.Equal(new[] { b }, removed);
        m.removeAll();
        Assert.Equal(0, m.getViewCount());
    }

    [Fact]
    public void ClearingOneOutfitResetsOnlyItsOwnSlots() {
        GameConfigs g = SingleTon<GameConfigs>.Instance;
        foreach (var d in new[] { g.fishData, g.elissaData, g.elissaSwimData, g.thomasData })
            foreach (string k in d.Keys.ToList()) d[k] = 4;
        // clearFishData resets only its own keys, so a key added from outside keeps its value.
        g.fishData["extra"] = 5;
        g.clearFishData();
        Assert.Equal(5, g.fishData["extra"]);
        g.fishData.Remove("extra");
        Assert.All(g.fishData.Values, v => Assert.Equal(0, v));
        Assert.Equal(4, g.elissaData[GameConfigs.elissaDress]);
        g.clearElissaData();
        g.clearSwimData();
        Assert.Equal(4, g.thomasData[GameConfigs.thomasTop]);
        g.clearThomasData();
        // Once "extra" is removed, fishData holds its six own keys.
        Assert.Equal(6, g.fishData.Count);
        foreach (var d in new[] { g.elissaData, g.elissaSwimData, g.thomasData })
            Assert.All(d.Values, v => Assert.Equal(0, v));
    }

    [Fact]
    public void OnlyTheHighestUnlockedLevelUnlocksTheNext() {
        // judgeMapLock raises the lock only when levelNum equals it. Level 2 against lock 1
        // changes nothing, level 1 raises it to 2, a repeat of level 1 keeps 2, and level 2 then
        // stores 3 in PlayerPrefs.
        Assert.Equal(1, AppConfigs.getLevelLockNum());
        AppConfigs.levelNum = 2;
        AppConfigs.judgeMapLock();
        Assert.Equal(1, AppConfigs.getLevelLockNum());
        AppConfigs.levelNum = 1;
        AppConfigs.judgeMapLock();
        Assert.Equal(2, AppConfigs.getLevelLockNum());
        AppConfigs.judgeMapLock();
        Assert.Equal(2, AppConfigs.getLevelLockNum());
        AppConfigs.levelNum = 2;
        AppConfigs.judgeMapLock();
        Assert.Equal(3, PlayerPrefs.GetInt(AppConfigs.keyForMapLock));
    }

    [Fact]
    public void StoreCodeChoosesTheProductIds() {
        // Code 33 selects the Amazon product ids, and code 32 the Google Play ones. Code 7 maps to
        // Unity_GOOGLEPLAY.
        AndroidHelper.platformCode = 33;
        Assert.Equal(AppConfigs.Iapid_level_AMAZON, AppConfigs.Iapid_level);
        Assert.Equal(AppConfigs.Iapid_decoration_AMAZON, AppConfigs.Iapid_decoration);
        Assert.Equal(AppConfigs.Iapid_character_AMAZON, AppConfigs.Iapid_character);
        Assert.Equal(AppConfigs.Iapid_ads_AMAZON, AppConfigs.Iapid_ads);
        Assert.Equal(AppConfigs.Iapid_unlockall_AMAZON, AppConfigs.Iapid_unlockall);
        AndroidHelper.platformCode = 32;
        Assert.Equal(AppConfigs.Iapid_level_GOOGLEPLAY, AppConfigs.Iapid_level);
        Assert.Equal(AppConfigs.Iapid_decoration_GOOGLEPLAY, AppConfigs.Iapid_decoration);
        Assert.Equal(AppConfigs.Iapid_character_GOOGLEPLAY, AppConfigs.Iapid_character);
        Assert.Equal(AppConfigs.Iapid_ads_GOOGLEPLAY, AppConfigs.Iapid_ads);
        Assert.Equal(AppConfigs.Iapid_unlockall_GOOGLEPLAY, AppConfigs.Iapid_unlockall);
        AndroidHelper.platformCode = 7;
        Assert.Equal(AppConfigs.PlatFormType.Unity_GOOGLEPLAY, AppConfigs.getPlatformCode());
    }

    [Fact]
    public void RateUsSlidesInOverTheMaskAndIsDestroyedOnClose() {
        int before = PopUpManager.Instance.getViewCount();
        RateUS.ShowRateUS(new GameObject("Canvas").transform);
        // A single step starts the slide: the content is still above y 5 and the mask below alpha
        // 0.5. After a second the content rests at 0 and the mask at 0.5.
        Engine.Step();
        Transform content = GameObject.Find("Canvas/RateUs(Clone)/content").transform;
        Image mask = GameObject.Find("Canvas/RateUs(Clone)/mask").GetComponent<Image>();
        Assert.True(content.position.y > 5);
        Assert.True(mask.color.a < 0.5f);
        Assert.Equal(before + 1, PopUpManager.Instance.getViewCount());
        player.Wait(1);
        Assert.Equal(0, content.position.y, 3);
        Assert.Equal(0.5f, mask.color.a, 3);
        // Cancel fades the mask, then destroys the pop-up within 0.7 seconds, bringing the pop-up
        // count back to where it was.
        player.Click("Canvas/RateUs(Clone)/content/btn_cancel");
        player.Wait(0.2f);
        Assert.True(mask.color.a < 0.5f);
        player.Wait(0.5f);
        Assert.Null(GameObject.Find("Canvas/RateUs(Clone)"));
        Assert.Equal(before, PopUpManager.Instance.getViewCount());
    }

    [Fact]
    public void SceneAssetsListNewBeforeCached() {
        new GameObject("old").AddComponent<Scene2>().Cache("select/select.xml");
        player.Wait(0.1f);
        Scene2 next = new GameObject("next").AddComponent<Scene2>();
        next.newAssets = new[] { new ResManager.Asset("home/home.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false) };
        string[] seen = null;
        // Records the asset list at the moment the LoadedComplate notification fires, to show it
        // is already complete by then.
        Action<Notification> onLoaded = n => seen = next.assets?.Select(a => a.url).ToArray();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.LoadedComplate, onLoaded);
        player.Wait(0.2f);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoaded);
        // The new home asset comes first and the cached select asset after it.
        Assert.Equal(new[] { "home/home.xml", "select/select.xml" }, seen);
        Assert.Equal(new[] { "home/home.xml", "select/select.xml" }, next.assets.Select(a => a.url));
        Assert.False(next.assets[1].cached);
        Scene2 third = new GameObject("third").AddComponent<Scene2>();
        player.Wait(0.2f);
        // A scene that declares no new assets lists only the cached one.
        Assert.Equal(new[] { "select/select.xml" }, third.assets.Select(a => a.url));
        // A level scene whose layer and controller are left empty still loads.
        BaseLevelManager level = new GameObject("level").AddComponent<BaseLevelManager>();
        player.Wait(0.2f);
        Assert.Equal(new[] { "select/select.xml" }, level.assets.Select(a => a.url));
    }

    [Fact]
    public void LinesReportTheirIndexAndAClickGoesOnAtOnce() {
        GameObject go = new GameObject("line");
        Text label = go.AddComponent<Text>();
        TextManager tm = TextManager.GetManager(go);
        List<string> calls = new List<string>();
        // Three lines of one second each, with their sounds. onTextEnd gets whether all lines are
        // done and the index of the line that ended.
        tm.setData(new[] { "a", "b", "c" }, new[] { 1f, 1f, 1f }, new[] { "s/a", "s/b", "s/c" });
        tm.showText();
        tm.onTextEnd = (all, i) => calls.Add(all + " " + i);
        player.Wait(0.1f);
        player.Click("line");
        Assert.Equal(new[] { "False 0" }, calls);
        player.Wait(1);
        Assert.Equal("b", label.text);
        tm.setClickAble(true);
        // With clicks enabled, a click moves straight to line c. The last line then reports twice:
        // False 2, then True 2 once all are done.
        player.Click("line");
        Assert.Equal("c", label.text);
        player.Wait(1.1f);
        Assert.Equal(new[] { "False 0", "False 1", "False 2", "True 2" }, calls);
    }
}
