/*
 * Drives the start flow scene by scene through a simulated player: launch, home, loading, the
 * opening story, the level map and the map button inside a level. Each test opens a scene,
 * advances time with player.Wait, clicks hierarchy paths or presses keys. It then checks the
 * current scene, cached atlas assets, PlayerPrefs values and the lines the engine recorded for
 * sounds, SDK calls, particles and URLs. Flags set before Open, such as ad removal, purchase
 * success or a saved map unlock, pick the branch a test covers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
    [Fact]
    public void LaunchCachesTheHomeAtlasAndOpensHomeAfterTheNetworkCheck() {
        Open("LaunchScene");
        // At 4.9 seconds the scene must still be LaunchScene even though the network check is
        // already logged; only the further wait of up to 2 seconds reaches HomeScene.
        player.Wait(4.9f);
        Assert.Equal("LaunchScene", Scene);
        Assert.True(Logged("[sdk] network check"));
        WaitFor("HomeScene", 2);
        Assert.NotNull(ResManager.Instance.GetAsset("home/home.xml"));
    }

    /// <summary>
    /// GameObject.Find returns null when nothing matches the path, so tests can assert that a popup
    /// has closed by expecting null here.
    /// </summary>
    static Transform Find(string path) {
        GameObject go = GameObject.Find(path);
        return go ? go.transform : null;
    }

    [Fact]
    public void HomeDropsTheLogoGrowsPlayAndPlaysMusicWithAnAd() {
        Open("HomeScene");
        // At 0.3 seconds the intro is mid-way: the logo is still falling between 301 and 579, the
        // play button has scale 0, and the music and ad have started but the logo sound has not.
        player.Wait(0.3f);
        Transform logo = Find("Canvas/logo"), play = Find("Canvas/playBtn");
        Assert.InRange(logo.localPosition.y, 301, 579);
        Assert.Equal(0, play.localScale.x);
        Assert.False(Logged("[sound] sounds/home/logo"));
        Assert.True(Logged("[sound] sounds/bg/home"));
        Assert.True(Logged("[sdk] show ad 2722"));
        Assert.True(Logged("[sdk] enter module salon2.0_cover (ad)"));
        Assert.Equal("cover", Find("game/homeCover").GetComponent<SpriteRenderer>().sprite.name);
        // The cover sits 2.36 units above the screen's bottom center, compared to three decimal
        // places.
        Assert.Equal(Native2dScreenUtil.GetScreenBottomCenter().y + 2.36f, Find("game/homeCover").position.y, 3);
        // By 0.7 seconds in total the logo sound has played. By 1.95 the logo rests between 290
        // and 299.9 and play is at full scale. One second later play has shrunk into 0.9 to 0.999,
        // so the button keeps animating after growing.
        player.Wait(0.4f);
        Assert.True(Logged("[sound] sounds/home/logo"));
        player.Wait(1.25f);
        Assert.InRange(logo.localPosition.y, 290, 299.9f);
        Assert.Equal(1, play.localScale.x, 3);
        player.Wait(1);
        Assert.InRange(play.localScale.x, 0.9f, 0.999f);
    }

    [Fact]
    public void HomeShowsNoAdOnceAdsWereBoughtOff() {
        // Set before Open so the home scene sees it on start; the module is still entered, only
        // without the "(ad)" suffix.
        PluginManager.Instance.IsAdRemovedByIAP = true;
        Open("HomeScene");
        player.Wait(1);
        Assert.False(Logged("[sdk] show ad"));
        Assert.True(Logged("[sdk] enter module salon2.0_cover"));
        Assert.False(Logged("salon2.0_cover (ad)"));
        Assert.True(Logged("[sound] sounds/bg/home"));
    }

    [Fact]
    public void PlayShowsTheParticleUnderABlockerThenTheLoadingScreen() {
        Open("HomeScene");
        // Waits long enough for the play button to finish growing before the click.
        player.Wait(2.5f);
        player.Click("Canvas/playBtn");
        Assert.True(Logged("[particle] particle"));
        Transform blocker = Find("Canvas/New Game Object");
        Assert.NotNull(blocker);
        // The blocker is a full-screen 768 by 1136 collider that catches further taps while the
        // particle plays; the scene stays HomeScene for 1.3 seconds and changes within one more.
        Assert.Equal(new Vector2(768, 1136), blocker.GetComponent<BoxCollider2D>().size);
        player.Wait(1.3f);
        Assert.Equal("HomeScene", Scene);
        WaitFor("LoadingScene", 1);
        Assert.Equal("HomePage", HomePageUIController.preSceneName);
    }

    [Fact]
    public void RateOkRatesAndWhyOpensRateUsWhoseButtonsClose() {
        Open("HomeScene");
        player.Wait(1);
        // The popup count is taken first so later checks stay relative to whatever the home scene
        // already registered.
        int count = PopUpManager.Instance.getViewCount();
        player.Click("Canvas/rateBtn");
        Assert.Equal(count + 1, PopUpManager.Instance.getViewCount());
        player.Click("Canvas/RateUsWhy(Clone)/content/btn_ok");
        // OK in RateUsWhy rates at once, records isClickRateUs as 1 and closes the popup
        // immediately.
        Assert.Single(Engine.Lines, "[sdk] rate us");
        Assert.Equal(1, PlayerPrefs.GetInt("isClickRateUs"));
        Assert.Null(Find("Canvas/RateUsWhy(Clone)"));
        Assert.Equal(count, PopUpManager.Instance.getViewCount());
        player.Click("Canvas/rateBtn");
        // Why closes RateUsWhy without rating, and RateUs only appears after the one-second wait.
        player.Click("Canvas/RateUsWhy(Clone)/content/btn_why");
        Assert.Null(Find("Canvas/RateUsWhy(Clone)"));
        Assert.Single(Engine.Lines, "[sdk] rate us");
        player.Wait(1);
        Assert.Equal(count + 1, PopUpManager.Instance.getViewCount());
        player.Click("Canvas/RateUs(Clone)/content/btn_ok");
        player.Click("Canvas/RateUs(Clone)/content/btn_ok"); // a second press while it closes
        // Both presses rate, so the count is two even though the popup is already closing; it is
        // gone a second later.
        Assert.Equal(2, Engine.Lines.Count(l => l == "[sdk] rate us"));
        player.Wait(1);
        Assert.Null(Find("Canvas/RateUs(Clone)"));
        player.Click("Canvas/rateBtn");
        player.Click("Canvas/RateUsWhy(Clone)/content/btn_why");
        player.Wait(1);
        // Cancel closes RateUs without rating, leaving two ratings and the popup count back at its
        // start.
        player.Click("Canvas/RateUs(Clone)/content/btn_cancel");
        player.Wait(1);
        Assert.Null(Find("Canvas/RateUs(Clone)"));
        Assert.Equal(2, Engine.Lines.Count(l => l == "[sdk] rate us"));
        Assert.Equal(count, PopUpManager.Instance.getViewCount());
    }

    [Fact]
    public void ShopPurchaseUnlocksNothingUnpaidAndPrivacyOpensThePage() {
        Open("HomeScene");
        player.Wait(1);
        player.Click("Canvas/shopBtn");
        player.Click("Canvas/shopLayer(Clone)/content/btn_buy");
        // Without a successful purchase the buy is logged as not paid, the shop stays open and
        // nothing unlocks; the video button only raises the not-available alert.
        Assert.True(Logged("[sdk] purchase " + AppConfigs.Iapid_unlockall + ": not paid"));
        Assert.NotNull(Find("Canvas/shopLayer(Clone)"));
        Assert.False(GameUnlock.UnlockManager.instance.GetUnlockAllLevel());
        player.Click("Canvas/shopLayer(Clone)/content/btn_video");
        Assert.True(Logged("[sdk] alert: " + AppConfigs.Video_NotAvailable));
        Assert.NotNull(Find("Canvas/shopLayer(Clone)"));
        player.Click("Canvas/shopLayer(Clone)/content/btn_close");
        Assert.Null(Find("Canvas/shopLayer(Clone)"));
        player.Click("Canvas/privacyBtn");
        // Only the scheme and the trailing path are checked.
        Assert.Contains(Engine.Lines, l => l.StartsWith("[url] https://") && l.EndsWith("/privacy/"));
    }

    [Fact]
    public void PaidShopPurchaseUnlocksEveryLevelAndCloses() {
        // Set before Open; with it the buy is logged as paid, unlock-all is set and the shop
        // closes itself.
        PluginManager.Instance.purchaseSucceeds = true;
        Open("HomeScene");
        player.Wait(1);
        player.Click("Canvas/shopBtn");
        player.Click("Canvas/shopLayer(Clone)/content/btn_buy");
        Assert.True(Logged("[sdk] purchase " + AppConfigs.Iapid_unlockall + ": paid"));
        Assert.True(GameUnlock.UnlockManager.instance.GetUnlockAllLevel());
        Assert.Null(Find("Canvas/shopLayer(Clone)"));
    }

    [Fact]
    public void EscapeAsksOnceNoClosesAndYesQuits() {
        Open("HomeScene");
        player.Wait(1);
        player.Key("escape");
        player.Key("escape");
        // Two presses must still give one ConfirmPopUpController, counting inactive ones too
        // because of the true argument.
        Assert.Single(Find("Canvas").gameObject.GetComponentsInChildren<ConfirmPopUpController>(true));
        Assert.Equal("endgame", Find("Canvas/ConfirmPopUp(Clone)/content/text").GetComponent<UnityEngine.UI.Text>().text);
        player.Click("Canvas/ConfirmPopUp(Clone)/content/btn_no");
        Assert.Null(Find("Canvas/ConfirmPopUp(Clone)"));
        // No does not quit; only yes logs the quit and requests it.
        Assert.False(Engine.QuitRequested);
        player.Key("escape");
        player.Click("Canvas/ConfirmPopUp(Clone)/content/btn_yes");
        Assert.True(Logged("[sdk] quit game"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LoadingCachesTheOpeningAtlasAndOpensTheStoryAfterFourAndAHalfSeconds() {
        Open("LoadingScene");
        // At 4.4 seconds loading is still showing and the opening atlas is not yet cached. Within
        // one more second both change, and prevSceneName records LoadingScene.
        player.Wait(4.4f);
        Assert.Equal("LoadingScene", Scene);
        Assert.Null(ResManager.Instance.GetAsset("openning/openning.xml"));
        WaitFor("OpeningScene", 1);
        Assert.NotNull(ResManager.Instance.GetAsset("openning/openning.xml"));
        Assert.Equal("LoadingScene", Loading.prevSceneName);
    }

    [Fact]
    public void OpeningVoicesEightLinesChangesTheBackgroundThenOpensTheMap() {
        Open("OpeningScene");
        OpeningController o = Find("Canvas").GetComponent<OpeningController>();
        SpriteRenderer bg = Find("Canvas/background").GetComponent<SpriteRenderer>();
        // At 7 seconds the background still shows its first sprite, named bg. At 8 the third voice
        // line has played and bgs[0] is shown, and by 12 it is bgs[1].
        player.Wait(7);
        Assert.Equal("bg", bg.sprite.name);
        player.Wait(1);
        Assert.True(Logged("[sound] sounds/openning/3"));
        Assert.Same(o.bgs[0], bg.sprite);
        player.Wait(4);
        Assert.Same(o.bgs[1], bg.sprite);
        player.Wait(19);
        Assert.Equal("OpeningScene", Scene);
        WaitFor("SelectScene", 2);
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "[sound] sounds/openning/" + i),
            Engine.Lines.Where(l => l.StartsWith("[sound] sounds/openning/")));
        Assert.NotNull(ResManager.Instance.GetAsset("select/select.xml"));
    }

    [Fact]
    public void MapOpensTheFirstLevelsGuideButNotALockedOneAndHasMoreGamesAndShop() {
        Open("SelectScene");
        player.Wait(1);
        // Level 2 is locked by default, so the click leaves the scene unchanged.
        player.Click("Canvas/level2");
        player.Wait(1);
        Assert.Equal("SelectScene", Scene);
        player.Click("Canvas/btn_more");
        Assert.True(Logged("[sdk] more games MGT_TUTORIAL"));
        player.Click("Canvas/btn_shop");
        Assert.NotNull(Find("Canvas/shopLayer(Clone)/content/btn_buy"));
        player.Click("Canvas/shopLayer(Clone)/content/btn_close");
        player.Click("Canvas/level1");
        WaitFor("GuideScene", 1);
        // Choosing level 1 sets levelNum and caches the story atlas as GuideScene opens.
        Assert.Equal(1, AppConfigs.levelNum);
        Assert.NotNull(ResManager.Instance.GetAsset("story/story.xml"));
    }

    [Fact]
    public void MapOpensLevelsUpToTheSavedUnlockOnly() {
        // A saved unlock of 3 allows levels 1 to 3; the refused level 4 leaves levelNum at its
        // default of 1.
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 3);
        Open("SelectScene");
        player.Wait(1);
        player.Click("Canvas/level4");
        player.Wait(1);
        Assert.Equal("SelectScene", Scene);
        Assert.Equal(1, AppConfigs.levelNum);
        player.Click("Canvas/level3");
        WaitFor("GuideScene", 1);
        Assert.Equal(3, AppConfigs.levelNum);
    }

    [Fact]
    public void LevelMapButtonCachesTheMapAtlasAndOpensTheMapWithoutUnlocking() {
        Open("Level1", 1);
        player.Wait(2);
        // The map atlas is not cached while the level runs; the map button caches it on the way to
        // SelectScene.
        Assert.Null(ResManager.Instance.GetAsset("select/select.xml"));
        player.Click("Canvas/map(Clone)");
        Assert.True(Logged("[sound] UI/button_common"));
        WaitFor("SelectScene", 1);
        Assert.NotNull(ResManager.Instance.GetAsset("select/select.xml"));
        // Leaving through the map keeps the level lock number at 1.
        Assert.Equal(1, AppConfigs.getLevelLockNum());
    }
}
