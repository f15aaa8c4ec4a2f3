/*
 * Plays each level, its guide and its cutscenes end to end through GameTest. A test opens a scene
 * with Open, acts through player clicks and drags on hierarchy paths, and advances game time with
 * Wait or WaitFor. It then checks three things: the hierarchy text from Look, the log in
 * Engine.Lines, and the outfit dictionaries in GameConfigs. Many checks compare log lines by
 * position through Before, so the order in which the game logs a voice and an animation is part of
 * what is tested. The outfit dictionaries start at zero in every test, because the GameTest
 * constructor clears them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
    /// <summary>
    /// Cat prefixes the buttons of the first scroll list and Item those of the second. The tests
    /// pick a category with Cat, then an entry with Item, then return with Back. Col prefixes the
    /// drop targets that drags aim at.
    /// </summary>
    const string Cat = "Canvas/ui/scroll1/Viewport/Content/", Item = "Canvas/ui/scroll2/Viewport/Content/";
    const string Back = "Canvas/ui/scroll2/back", Col = "Canvas/collisionLayer/", Next = "Canvas/next(Clone)";
    /// <summary>
    /// NextShown is how Look prints the next button once it is visible with its image, so checking
    /// for it shows whether a level has finished its steps. Pop prefixes the buttons of the
    /// purchase pop-up.
    /// </summary>
    const string NextShown = "next(Clone) [Image levels/public_btn_next]", Pop = "Canvas/MiniIapPopup(Clone)/content/";
    static GameConfigs Configs { get { return SingleTon<GameConfigs>.Instance; } }

    // The log line just before the first one equal to line.
    static string Before(string line) {
        // Only the first match counts, so a line logged twice is judged by its first occurrence. A
        // missing line makes IndexOf give -1 and the index -2, which fails the test.
        return Engine.Lines[Engine.Lines.IndexOf(line) - 1];
    }

    /// <summary>
    /// Level 1 needs no purchase, so its guide shows no ScreenLock. It moves from panel 1_1 to 1_2
    /// with that panel's voice within about a second and a half, then hands over to the level 1
    /// cutscene.
    /// </summary>
    [Fact]
    public void GuideOfLevelOneShowsItsTwoStoryPanelsThenOpensItsCutscene() {
        Open("SelectScene");
        player.Click("Canvas/level1");
        // With a limit of 2 seconds, WaitFor steps at most four half-second waits before asserting
        // the scene.
        WaitFor("GuideScene", 2);
        player.Wait(0.5f);
        Assert.Contains("text [Image 1_1]", Look());
        Assert.DoesNotContain("ScreenLock", Look());
        player.Wait(1);
        Assert.Contains("text [Image 1_2]", Look());
        Assert.True(Logged("[sound] sounds/guide/Lv.1/2"));
        WaitFor("Level1OpeningScene", 2);
    }

    /// <summary>
    /// On a fresh save, level 2 is only reached by finishing level 1, which raises the level lock
    /// to 2. Its guide then stays behind the lock and the pop-up until a purchase reports success.
    /// </summary>
    [Fact]
    public void GuideOfLevelTwoStaysLockedBehindItsPopUpUntilTheLevelIsBought() {
        Open("Level1");
        player.Click(Cat + "hair");
        player.Click(Next); // level 1 done: the map opens level 2
        WaitFor("SelectScene", 4);
        player.Click("Canvas/level2");
        WaitFor("GuideScene", 2);
        player.Wait(0.2f);
        Assert.Contains("ScreenLock(Clone)", Look());
        Assert.Contains("MiniIapPopup(Clone)", Look());
        player.Click(Pop + "btn_video");
        // The video button finds no video here and only raises the Video_NotAvailable alert.
        Assert.True(Logged("[sdk] alert: " + AppConfigs.Video_NotAvailable));
        player.Click(Pop + "btn_buy");
        player.Wait(3);
        // purchaseSucceeds has not been set yet, so the purchase reports not paid and the guide
        // keeps its pop-up. Its text image still shows - instead of a story panel.
        Assert.True(Logged("[sdk] purchase " + AppConfigs.Iapid_level + ": not paid"));
        Assert.Equal("GuideScene", Scene);
        Assert.Contains("MiniIapPopup(Clone)", Look());
        Assert.Contains("text [Image -]", Look());
        player.Click(Pop + "btn_close");
        Assert.DoesNotContain("MiniIapPopup", Look());
        // Closing the pop-up leaves the lock in place, and clicking the lock brings the pop-up
        // back.
        player.Click("Canvas/ScreenLock(Clone)/lock");
        Assert.Contains("MiniIapPopup(Clone)", Look());
        player.Click("Canvas/ScreenLock(Clone)/map");
        WaitFor("SelectScene", 2);
        player.Click("Canvas/level2");
        WaitFor("GuideScene", 2);
        player.Wait(0.2f);
        Assert.Contains("ScreenLock(Clone)", Look());
        // Once purchases succeed, buying clears both the lock and the pop-up, and the story
        // continues at panel 2_1.
        PluginManager.Instance.purchaseSucceeds = true;
        player.Click(Pop + "btn_buy");
        player.Wait(0.5f);
        Assert.DoesNotContain("ScreenLock", Look());
        Assert.DoesNotContain("MiniIapPopup", Look());
        Assert.Contains("text [Image 2_1]", Look());
        WaitFor("Level2OpeningScene", 4);
    }

    /// <summary>
    /// Unlike the earlier guides, the guides of levels 6 and 7 lead straight into Level6 and
    /// Level7. Level 7's story image is named guide/7_1, not 7_1.
    /// </summary>
    [Fact]
    public void GuideOfLevelsSixAndSevenOpensTheLevelItself() {
        GameUnlock.UnlockManager.instance.SetUnlockAllLevel(true);
        Open("SelectScene");
        player.Click("Canvas/level1"); // the map caches the story atlas the guide shows
        WaitFor("GuideScene", 2);
        Open("GuideScene", 6);
        player.Wait(0.5f);
        Assert.Contains("text [Image 6_1]", Look());
        WaitFor("Level6", 4);
        // Opening Level6 has loaded its second banner asset.
        Assert.NotNull(ResManager.Instance.GetAsset("levels/level6/level6_banner2.xml"));
        Open("GuideScene", 7);
        player.Wait(0.5f);
        Assert.Contains("text [Image guide/7_1]", Look());
        WaitFor("Level7", 3);
    }

    [Fact]
    public void CutsceneVoicesItsLinesAnimatesOnTheirLineThenOpensTheLevelWithItsBanners() {
        // Starting the dress at 2 lets the check below show that the cutscene resets it.
        Configs.elissaData["dress"] = 2;
        Open("Level3OpeningScene", 3);
        player.Wait(1);
        Assert.Contains("text [Text \"Hi~ Elissa, welcome to human world!\"]", Look());
        Assert.Equal(0, Configs.elissaData["dress"]); // level 3 starts her human outfit afresh
        WaitFor("Level3", 30);
        string[] voices = { "rebecca/level3/hi", "elissa/level3/ah", "rebecca/level3/calm", "elissa/level3/am", "rebecca/level3/no", "rebecca/level3/come" };
        // Background tracks under /bg/ are filtered out, leaving the six spoken lines, which must
        // appear in exactly this order.
        Assert.Equal(voices.Select(v => "[sound] sounds/" + v), Engine.Lines.Where(l => l.StartsWith("[sound] sounds/") && !l.Contains("/bg/")));
        // Each animation starts on the log line right after its voice line. Rebecca's lv3_3
        // follows Elissa's daijiren, which itself follows the "calm" line.
        Assert.Equal("[sound] sounds/elissa/level3/ah", Before("[anim] elissa: lv3_1 (loop)"));
        Assert.Equal("[anim] elissa: daijiren (loop)", Before("[anim] rebecca: lv3_3 (loop)"));
        Assert.Equal("[sound] sounds/rebecca/level3/calm", Before("[anim] elissa: daijiren (loop)"));
        Assert.Equal("[sound] sounds/elissa/level3/am", Before("[anim] elissa: lv3_2 (loop)"));
        Assert.NotNull(ResManager.Instance.GetAsset("levels/level3/level3_banner2.xml"));
    }

    /// <summary>
    /// The level 2 cutscene builds slot images from fishData. Hair 3 gives hair/3_1 and 3_2, dress
    /// 2 gives dress/2_1 and 2_2, and necklace 5 gives necklace/5.png; a=1 marks each slot shown.
    /// </summary>
    [Fact]
    public void LevelTwoCutsceneDrawsTheMermaidOutfitChosenInLevelOne() {
        Configs.fishData["hair"] = 3;
        Configs.fishData["dress"] = 2;
        Configs.fishData["necklace"] = 5;
        Open("Level2OpeningScene", 2);
        player.Wait(0.5f);
        string look = Look();
        Assert.Contains("slot hair_1: levels/level1/hair/3_1.png a=1", look);
        Assert.Contains("slot hair_2: levels/level1/hair/3_2.png a=1", look);
        Assert.Contains("slot fishdress/dress_1: levels/level1/dress/2_1.png a=1", look);
        Assert.Contains("slot fishdress/dress_2: levels/level1/dress/2_2.png a=1", look);
        Assert.Contains("slot fishdress/necklace: levels/level1/necklace/5.png a=1", look);
        WaitFor("Level2", 40);
        Assert.Equal("[sound] sounds/elissa/level2/thank", Before("[anim] elissa: lv2_1 (loop)"));
        // Eleven spoken lines play before Level2 opens, not counting /bg/ tracks.
        Assert.Equal(11, Engine.Lines.Count(l => l.StartsWith("[sound] sounds/") && !l.Contains("/bg/")));
    }

    /// <summary>
    /// With dress 2 and top 3, the dress wins: the dress slot shows 2.png, and the top and bottom
    /// slots are empty at a=0. With dress 0, top 3 and bottom 4 are drawn instead.
    /// </summary>
    [Fact]
    public void LaterCutscenesDressElissaInEitherTheDressOrTheSeparatesChosenInLevelThree() {
        Configs.elissaData["dress"] = 2;
        Configs.elissaData["top"] = 3;
        Open("Level4OpeningScene", 4);
        player.Wait(0.5f);
        string look = Look();
        Assert.Contains("slot humandress/dress: levels/level3/dress/2.png a=1", look);
        Assert.Contains("slot humandress/top: - a=0", look);
        Assert.Contains("slot humandress/buttom_1: - a=0", look);
        Configs.elissaData["dress"] = 0;
        Configs.elissaData["bottom"] = 4;
        Configs.elissaSwimData["swimsuit"] = 2;
        Open("Level5OpeningScene", 5);
        player.Wait(0.5f);
        look = Look();
        Assert.Contains("slot humandress/dress: - a=0", look);
        Assert.Contains("slot humandress/top: levels/level3/top/3.png a=1", look);
        Assert.Contains("slot humandress/buttom_1: levels/level3/bottom/4.png a=1", look);
        // The level 5 cutscene resets the swimsuit picked before, just as level 3 resets the
        // dress.
        Assert.Equal(0, Configs.elissaSwimData["swimsuit"]);
        WaitFor("Level5", 40);
        Assert.NotNull(ResManager.Instance.GetAsset("levels/level5/level5_banner2.xml"));
    }

    /// <summary>
    /// The level 1 dress-up saves each pick to fishData. Pressing Next on level 1 raises the level
    /// lock from 1 to 2 before the map opens.
    /// </summary>
    [Fact]
    public void LevelOneDressUpPutsThePickedHairOnTheGirlSavesItAndNextUnlocksLevelTwo() {
        Open("Level1OpeningScene");
        WaitFor("Level1", 30);
        Assert.Contains("necklace [Image necklace]", Look());
        player.Click(Cat + "hair");
        player.Click(Item + "hair_3");
        player.Wait(0.5f);
        string look = Look();
        // The hair list runs up to hair_4 and has no hair_5.
        Assert.Contains("hair_4 [Image hair_4]", look);
        Assert.DoesNotContain("hair_5", look);
        Assert.Contains("slot hair_1: levels/level1/hair/3_1.png a=1", look);
        Assert.Contains("slot hair_2: levels/level1/hair/3_2.png a=1", look);
        // A pick spawns smallParticle and logs it.
        Assert.Contains("smallParticle(Clone) [Particle2DUGUI]", look);
        Assert.True(Logged("[particle] smallParticle"));
        Assert.Equal(3, Configs.fishData["hair"]);
        Assert.Equal(1, AppConfigs.getLevelLockNum());
        player.Click(Next);
        Assert.Equal(2, AppConfigs.getLevelLockNum());
        WaitFor("SelectScene", 3);
    }

    /// <summary>
    /// Dress 8 has a back piece, drawn in fishdress/dress_2 as 8_2. Picking dress 3 then draws 3_1
    /// in front and keeps 8_2 in the back slot, hidden at a=0.
    /// </summary>
    [Fact]
    public void LevelOneDressesWithoutABackPieceHideTheBackSlot() {
        Open("Level1");
        player.Click(Cat + "dress");
        player.Click(Item + "dress_8");
        player.Wait(0.2f);
        Assert.Contains("slot fishdress/dress_2: levels/level1/dress/8_2.png a=1", Look());
        player.Click(Item + "dress_3");
        player.Wait(0.2f);
        Assert.Contains("slot fishdress/dress_1: levels/level1/dress/3_1.png a=1", Look());
        Assert.Contains("slot fishdress/dress_2: levels/level1/dress/8_2.png a=0", Look());
        Assert.Contains("dressParticle(Clone)", Look());
        Assert.Equal(3, Configs.fishData["dress"]);
    }

    /// <summary>
    /// Each cup pours only after the previous pour has had a second to play. After the third cup
    /// the stir animation runs, and putOut is the last thing logged before the ending scene loads.
    /// </summary>
    [Fact]
    public void LevelTwoPoursTheThreeCupsOneAtATimeStirsAndPoursOutThenUnlocksLevelThree() {
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 2); // the map lock after level 1, which judgeMapLock reads
        Open("Level2", 2);
        player.Drag("Canvas/ui/cup1", "Canvas/ui/jar");
        Assert.Contains("water1 [Skeleton 药水倒入]", Look());
        Assert.DoesNotContain("jar", Look());
        // Dropped while cup1 is still pouring, cup2 does nothing and its drag is switched off.
        // After a second the same drop pours water2.
        player.Drag("Canvas/ui/cup2", Col + "cup2_1");
        Assert.DoesNotContain("water2", Look());
        Assert.Contains("cup2 [Image levels/level2/cup2] [UGUIDrag off]", Look());
        player.Wait(1);
        player.Drag("Canvas/ui/cup2", Col + "cup2_1");
        Assert.Contains("water2 [Skeleton 药水倒入]", Look());
        player.Wait(1);
        player.Drag("Canvas/ui/cup3", Col + "cup3_1");
        Assert.DoesNotContain("cup", Look());
        player.Wait(1);
        Assert.Contains("stir [Skeleton jiaoban (loop)]", Look());
        Assert.DoesNotContain("water", Look());
        WaitFor("Level2EndingScene", 8);
        Assert.Equal("[anim] putOut: jiaoban", Before("[scene] load Level2EndingScene"));
        // The lock was 2, equal to this level, so finishing raises it to 3; see
        // OnlyTheHighestUnlockedLevelUnlocksTheNext.
        Assert.Equal(3, AppConfigs.getLevelLockNum());
    }

    /// <summary>
    /// Keys are compared as (top, bottom, dress). Top 2 and bottom 3 give (2, 3, 0). Dress 4 zeroes
    /// both, giving (0, 0, 4), and hides their slots while keeping the old images.
    /// </summary>
    [Fact]
    public void LevelThreeKeepsEitherADressOrATopAndBottomInElissaData() {
        Dictionary<string, int> d = Configs.elissaData;
        Open("Level3", 3);
        player.Click(Cat + "top");
        player.Click(Item + "top_2");
        player.Click(Back);
        player.Click(Cat + "bottom");
        player.Click(Item + "bottom_3");
        player.Wait(0.2f);
        Assert.Equal((2, 3, 0), (d["top"], d["bottom"], d["dress"]));
        Assert.Contains("slot humandress/top: levels/level3/top/2.png a=1", Look());
        Assert.Contains("slot humandress/buttom2: levels/level3/bottom/3.png a=1", Look());
        player.Click(Back);
        player.Click(Cat + "dress");
        player.Click(Item + "dress_4");
        player.Wait(0.2f);
        Assert.Equal((0, 0, 4), (d["top"], d["bottom"], d["dress"]));
        Assert.Contains("slot humandress/dress: levels/level3/dress/4.png a=1", Look());
        Assert.Contains("slot humandress/top: levels/level3/top/2.png a=0", Look());
        Assert.Contains("slot humandress/buttom2: levels/level3/bottom/3.png a=0", Look());
        player.Click(Back);
        player.Click(Cat + "top");
        player.Click(Item + "top_5");
        player.Wait(0.2f);
        // Picking top 5 over a dress clears the dress and fills in bottom 1, giving (5, 1, 0).
        Assert.Equal((5, 1, 0), (d["top"], d["bottom"], d["dress"]));
        Assert.Contains("slot humandress/dress: levels/level3/dress/4.png a=0", Look());
        Assert.Contains("slot humandress/top: levels/level3/top/5.png a=1", Look());
        Assert.Contains("slot humandress/buttom2: levels/level3/bottom/1.png a=1", Look());
        player.Click(Back);
        player.Click(Cat + "dress");
        player.Click(Item + "dress_6");
        player.Click(Back);
        player.Click(Cat + "bottom");
        player.Click(Item + "bottom_2");
        player.Wait(0.2f);
        // Dress 6 followed by bottom 2 brings the top back as 1, giving (1, 2, 0).
        Assert.Equal((1, 2, 0), (d["top"], d["bottom"], d["dress"]));
        Assert.Contains("slot humandress/top: levels/level3/top/1.png a=1", Look());
    }

    /// <summary>
    /// The ten steps are one balloon, two daqitong wheels, three shuazi, three penqi and one gear.
    /// Until all of them are done, Next neither leaves Level4 nor raises the lock from 4.
    /// </summary>
    [Fact]
    public void LevelFourBikeShowsNextAfterItsTenStepsThenOpensItsEnding() {
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 4);
        Open("Level4", 4);
        player.Wait(1);
        player.Click(Next);
        player.Wait(2.5f);
        Assert.Equal("Level4", Scene);
        Assert.Equal(4, AppConfigs.getLevelLockNum());
        player.Drag(Cat + "ballon", Col + "ballon_1");
        Assert.Contains("ballon_4 [Image", Look());
        player.Click(Item + "ballon_2");
        Assert.Contains("slot balloon: levels/level4/2 a=1", Look());
        player.Click(Back);
        // Each daqitong drop opens a normalImage pop-up, which is clicked away before the wait.
        foreach (string wheel in new[] { "daqitong_1", "daqitong_2" }) {
            player.Drag(Cat + "daqitong", Col + wheel);
            player.Click("Canvas/normalImage(Clone)");
            player.Wait(2.5f);
        }
        Assert.Contains("slot 4front_wheel3: levels/level4/4front_wheel3 a=1", Look());
        Assert.Contains("slot 6back_wheel3: levels/level4/6back_wheel3 a=1", Look());
        foreach (string spot in new[] { "shuazi_1", "shuazi_2", "shuazi_3", "penqi_1", "penqi_2", "penqi_3" }) {
            // The category comes from the spot name before the underscore, so shuazi_1 drags from
            // Cat + "shuazi".
            player.Drag(Cat + spot.Split('_')[0], Col + spot);
            player.Wait(3.5f);
        }
        for (int i = 1; i <= 3; i++) {
            Assert.Contains("slot dirt" + i + ": - a=0", Look());
            Assert.Contains("slot scratch" + i + ": - a=0", Look());
        }
        const string gear = "Canvas/GearGame(Clone)/content/";
        player.Drag(Cat + "gear", Col + "gear_1");
        player.Wait(2.5f);
        // Closing the gear game before it is solved does not count as a step, so Next stays
        // hidden.
        player.Click(gear + "closeBtn");
        player.Wait(1.5f);
        Assert.DoesNotContain("GearGame", Look());
        Assert.DoesNotContain(NextShown, Look());
        player.Drag(Cat + "gear", Col + "gear_1");
        player.Wait(2.5f);
        for (int i = 1; i <= 4; i++) player.Drag(gear + "tool" + i, gear + "small" + i);
        player.Wait(2.5f);
        Assert.Contains("GearGame(Clone)", Look());
        // The fifth tool finishes the gear game. Next appears only after the following 2.5-second
        // wait, together with the 2jiaopan1 slot.
        player.Drag(gear + "tool5", gear + "small5");
        Assert.DoesNotContain(NextShown, Look());
        player.Wait(2.5f);
        Assert.Contains("slot 2jiaopan1: levels/level4/2jiaopan1 a=1", Look());
        Assert.Contains(NextShown, Look());
        player.Click(Next);
        WaitFor("Level4EndingScene", 3);
    }

    /// <summary>
    /// Level 5 saves into elissaSwimData under hair1, shoes1 and swimsuit. Its hair and lip images
    /// come from level 1, and its shoes and swimsuit from level 5. Four picks are enough to show
    /// Next.
    /// </summary>
    [Fact]
    public void LevelFiveMakeUpAndSwimwearAreDrawnAndTheSwimwearSavedForTheParty() {
        Dictionary<string, int> d = Configs.elissaSwimData;
        Open("Level5", 5);
        player.Click(Cat + "hair");
        player.Click(Item + "hair_2");
        player.Click(Back);
        player.Click(Cat + "shoes");
        player.Click(Item + "shoes_3");
        player.Click(Back);
        player.Click(Cat + "swimsuit");
        player.Click(Item + "swimsuit_4");
        player.Click(Back);
        player.Click(Cat + "lip");
        player.Click(Item + "lip_5");
        player.Wait(0.2f);
        Assert.Equal((2, 3, 4), (d["hair1"], d["shoes1"], d["swimsuit"]));
        string look = Look();
        Assert.Contains("slot hair_1: levels/level1/hair/2_1.png a=1", look);
        Assert.Contains("slot humandress/shoes_2: levels/level5/shoes/3.png a=1", look);
        Assert.Contains("slot humandress/shoes_1: levels/level5/shoes/3_1.png a=1", look);
        Assert.Contains("slot humandress/swimsuit_2: levels/level5/swimsuit/4_2.png a=1", look);
        Assert.Contains("slot humandress/swimsuit_1: levels/level5/swimsuit/4_1.png a=1", look);
        Assert.Contains("slot lip: levels/level1/lip/5.png a=1", look);
        Assert.Contains("dressParticle(Clone)", look);
        Assert.Contains(NextShown, look);
    }

    /// <summary>
    /// The five steps are top, buttom, shoes, hair and beard. Dragging a category onto its spot
    /// picks item 1 at once, and Item can then change that pick.
    /// </summary>
    [Fact]
    public void LevelSixDressesTheBoyCutsHisHairShavesHimAndShowsNextAfterFiveSteps() {
        Dictionary<string, int> d = Configs.thomasData;
        Open("Level6", 6);
        player.Wait(1);
        player.Drag(Cat + "top", Col + "top_1");
        Assert.Equal(1, d["ttop"]);
        player.Click(Item + "top_3");
        player.Click(Back);
        player.Drag(Cat + "buttom", Col + "buttom_1");
        player.Click(Back);
        player.Drag(Cat + "shoes", Col + "shoes_1");
        player.Click(Back);
        player.Wait(0.2f);
        Assert.Equal((3, 1, 1), (d["ttop"], d["tbottom"], d["tshoes"]));
        Assert.Contains("slot top: levels/level6/top/3.png a=1", Look());
        Assert.Contains("slot buttom: levels/level6/bottom/1.png a=1", Look());
        Assert.Contains("slot shoes: levels/level6/shoes/1.png a=1", Look());
        // The haircut steps hair1 to hair2 within 2.6 seconds, then to hair3 2.5 seconds later.
        Assert.Contains("slot hair: levels/level6/hair/hair1.png", Look());
        player.Drag(Cat + "hair", Col + "hair_1");
        player.Wait(2.6f);
        Assert.Contains("slot hair: levels/level6/hair/hair2.png", Look());
        player.Wait(2.5f);
        Assert.Contains("slot hair: levels/level6/hair/hair3.png", Look());
        player.Wait(1.2f);
        player.Drag(Cat + "beard", Col + "beard_1");
        player.Wait(3.5f);
        // At 3.5 seconds the beard is still drawn and Next is hidden. By 4.2 seconds both beard
        // slots are hidden and Next shows.
        Assert.Contains("slot beard1: - a=1", Look());
        Assert.DoesNotContain(NextShown, Look());
        player.Wait(0.7f);
        Assert.Contains("slot beard1: - a=0", Look());
        Assert.Contains("slot beard2: - a=0", Look());
        Assert.Contains(NextShown, Look());
    }

    /// <summary>
    /// The swimsuit from level 5 is drawn in swimsuit_4 as 2_2, and Thomas wears top 3 from level
    /// 6.
    /// </summary>
    [Fact]
    public void LevelSevenDialogueLeadsUnderWaterWhereElissaBecomesAMermaid() {
        Configs.elissaSwimData["swimsuit"] = 2;
        Configs.thomasData["ttop"] = 3;
        Open("Level7", 7);
        player.Wait(0.5f);
        Assert.Contains("slot humandress/swimsuit_4: levels/level5/swimsuit/2_2.png a=1", Look());
        Assert.Contains("slot top: levels/level6/top/3.png a=1", Look());
        WaitFor("InWater", 50);
        Assert.Equal(11, Engine.Lines.Count(l => l.StartsWith("[sound] sounds/") && l.Contains("/level7/")));
        Assert.Equal("[sound] sounds/elissa/level7/hi", Before("[anim] elissa: lv7_4 (loop)"));
        // Under water the fish starts hidden and its light off. About 4.5 seconds later the fish
        // shows, Elissa fades to a=0 and the light is on.
        Assert.Contains("fish [Image inwater/fish a=0]", Look());
        Assert.Contains("fishlight [Image inwater/fishlight off]", Look());
        player.Wait(4.5f);
        Assert.Contains("fish [Image inwater/fish]", Look());
        Assert.Contains("elissa [Image inwater/elissa a=0]", Look());
        Assert.DoesNotContain("fishlight off", Look());
        WaitFor("Level7EndingScene", 2);
    }

    /// <summary>
    /// Each ending draws the saved outfit before its lines play. The level 2 ending takes hair 2
    /// from fishData. The level 4 ending takes hair 3 from elissaData, drawn with level 1 art, and
    /// dress 3.
    /// </summary>
    [Fact]
    public void EndingCutscenesPlayTheirLinesInTheChosenOutfitThenOpenTheMap() {
        Configs.fishData["hair"] = 2;
        Open("Level2EndingScene", 2);
        player.Wait(0.5f);
        Assert.Contains("slot hair_1: levels/level1/hair/2_1.png a=1", Look());
        // The bottle is gone within 3.5 seconds.
        Assert.Contains("bottle", Look());
        player.Wait(3.5f);
        Assert.DoesNotContain("bottle", Look());
        WaitFor("SelectScene", 10);
        Assert.True(Logged("[sound] sounds/elissa/level2/wow"));
        // Arriving at the map has loaded its select atlas.
        Assert.NotNull(ResManager.Instance.GetAsset("select/select.xml"));
        Configs.elissaData["dress"] = 3;
        Configs.elissaData["hair"] = 3;
        Open("Level4EndingScene", 4);
        player.Wait(0.5f);
        Assert.Contains("slot hair_1: levels/level1/hair/3_1.png a=1", Look());
        Assert.Contains("slot hair_2: levels/level1/hair/3_2.png a=1", Look());
        Assert.Contains("slot humandress/dress: levels/level3/dress/3.png a=1", Look());
        Assert.Contains("slot dirt1: - a=0", Look());
        WaitFor("SelectScene", 30);
        Assert.True(Logged("[sound] sounds/thomas/level4/then"));
    }

    [Fact]
    public void LevelSevenEndingTypesItsClosingLineOnBlackThenOpensTheMap() {
        const string end = "What will Elissa choose? Stay tuned for our next app!";
        Open("Level7EndingScene", 7);
        // Polls in half-second steps for up to 30 seconds of game time until endText exists.
        for (float t = 0; t < 30 && !Look().Contains("endText"); t += 0.5f) player.Wait(0.5f);
        Assert.True(Logged("[sound] sounds/rebecca/level7/but"));
        Assert.Contains("black [Image levels/level7/black]", Look());
        Assert.DoesNotContain("rebecca", Look());
        player.Wait(1);
        // After one more second the line is neither empty nor complete, so it is typed out over
        // time. It is complete 4.6 seconds later.
        Assert.DoesNotContain("endText [Text \"\"]", Look());
        Assert.DoesNotContain("endText [Text \"" + end + "\"]", Look());
        player.Wait(4.6f);
        Assert.Contains("endText [Text \"" + end + "\"]", Look());
        WaitFor("SelectScene", 2);
    }
}
