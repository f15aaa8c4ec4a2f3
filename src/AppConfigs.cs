/*
 * Holds app-wide constants and the map unlock counter. Each purchase-id property asks
 * getPlatformCode for the store and returns the matching store-specific id constant. In the OSX or
 * Windows editor the store is fixed to Google Play; on a device it comes from a static int read
 * through AndroidHelper. judgeMapLock and getLevelLockNum share the PlayerPrefs key keyForMapLock,
 * so the furthest unlocked level persists between sessions. levelNum must hold the level just
 * played before judgeMapLock is called.
 */
using UnityEngine;

public class AppConfigs {
    /// <summary>
    /// Scratch copy of the stored unlock value. judgeMapLock reloads it from PlayerPrefs on each
    /// call, so it carries no state between calls.
    /// </summary>
    private static int unlockLevel;
    /// <summary>
    /// Level currently played, compared against the stored unlock value by judgeMapLock.
    /// </summary>
    public static int levelNum = 1;
    public static int levelCount;
	public static string Iapid_decoration {
		// Calls getPlatformCode on every read, so on a device each access reads the Java field and
		// writes a log line. The four properties below repeat this pattern. A platform value
		// outside the three branches yields an empty string.
		get {
			PlatFormType platformCode = getPlatformCode();
			if (platformCode == PlatFormType.Unity_IOS) {
				return Iapid_decoration_IOS;
			} else if (platformCode == PlatFormType.Unity_GOOGLEPLAY) {
				return Iapid_decoration_GOOGLEPLAY;
			} else if (platformCode == PlatFormType.Unity_AMAZON) {
				return Iapid_decoration_AMAZON;
			}
			return string.Empty;
		}
	}
	public static string Iapid_level {
		get {
			PlatFormType platformCode = getPlatformCode();
			if (platformCode == PlatFormType.Unity_IOS) {
				return Iapid_level_IOS;
			} else if (platformCode == PlatFormType.Unity_GOOGLEPLAY) {
				return Iapid_level_GOOGLEPLAY;
			} else if (platformCode == PlatFormType.Unity_AMAZON) {
				return Iapid_level_AMAZON;
			}
			return string.Empty;
		}
	}
	public static string Iapid_character {
		get {
			PlatFormType platformCode = getPlatformCode();
			if (platformCode == PlatFormType.Unity_IOS) {
				return Iapid_character_IOS;
			} else if (platformCode == PlatFormType.Unity_GOOGLEPLAY) {
				return Iapid_character_GOOGLEPLAY;
			} else if (platformCode == PlatFormType.Unity_AMAZON) {
				return Iapid_character_AMAZON;
			}
			return string.Empty;
		}
	}
	public static string Iapid_ads {
		get {
			PlatFormType platformCode = getPlatformCode();
			if (platformCode == PlatFormType.Unity_IOS) {
				return Iapid_ads_IOS;
			} else if (platformCode == PlatFormType.Unity_GOOGLEPLAY) {
				return Iapid_ads_GOOGLEPLAY;
			} else if (platformCode == PlatFormType.Unity_AMAZON) {
				return Iapid_ads_AMAZON;
			}
			return string.Empty;
		}
	}
	public static string Iapid_unlockall {
		get {
			PlatFormType platformCode = getPlatformCode();
			if (platformCode == PlatFormType.Unity_IOS) {
				return Iapid_unlockall_IOS;
			} else if (platformCode == PlatFormType.Unity_GOOGLEPLAY) {
				return Iapid_unlockall_GOOGLEPLAY;
			} else if (platformCode == PlatFormType.Unity_AMAZON) {
				return Iapid_unlockall_AMAZON;
			}
			return string.Empty;
		}
	}
    public const string Iapid_decoration_IOS = "com.pelmeren.littlemermaidlove.decorations";
    public const string Iapid_level_IOS = "com.pelmeren.littlemermaidlove.levels";
    public const string Iapid_character_IOS = "com.pelmeren.littlemermaidlove.characters";
    public const string Iapid_ads_IOS = "com.pelmeren.littlemermaidlove.noads";
    public const string Iapid_unlockall_IOS = "com.pelmeren.littlemermaidlove.unlockall";

    public const string Iapid_decoration_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.decorations";
    public const string Iapid_level_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.levels";
    public const string Iapid_character_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.characters";
    public const string Iapid_ads_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.noads";
    public const string Iapid_unlockall_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.unlockall";
    public const string Iapid_decoration_AMAZON = "com.pelmeren.little_mermaidlove.decorations";
    public const string Iapid_level_AMAZON = "com.pelmeren.little_mermaidlove.levels";
    public const string Iapid_character_AMAZON = "com.pelmeren.little_mermaidlove.characters";
    public const string Iapid_ads_AMAZON = "com.pelmeren.little_mermaidlove.noads";
    public const string Iapid_unlockall_AMAZON = "com.pelmeren.little_mermaidlove.unlockall";
    
	public const string Privacy_Url = "https://www.pelmeren.com/privacy/";
    public const string Video_NotAvailable = " Sorry! There is no video clip available.";
	public const string Net_NotAvailable = "Sorry! There is problem with internet connection, please try it later.";
    public const string Coins_NotEnough = "Sorry, you don't have enough coins!Keep playing to earn more coins.";
	public const string GoMap_tips = "Are you sure you want to return to the map?";
    public const string GoHome_tips = "Are you sure you want to return to the home?";
	public const string SkipLevel_tips = "You have not used all of the tools! Are you sure you want to skip current level? ";
    public const string UnlockDayByVideo = "You didn't finish the previous level.Do you want to watch the video to unlock this level?";
    public const string LoadedComplate = "LoadedComplate";
	public const string OnSceneDone = "OnSceneDone";
	public const string OnScrollViewLockClicked = "OnScrollViewLockClicked";
    /// <summary>
    /// Also serves as the PlayerPrefs key under which the furthest unlocked level is stored.
    /// </summary>
    public const string keyForMapLock = "keyForMapLock";

    /// <summary>
    /// Unlocks the next level only when the level just played is the furthest one unlocked. Stored
    /// 3 with levelNum 3 saves 4, while replaying level 2 with stored 3 changes nothing.
    /// PlayerPrefs.Save writes the new value to disk at once.
    /// </summary>
    public static void judgeMapLock() {
        unlockLevel = getLevelLockNum();
        if (unlockLevel == levelNum) {
            unlockLevel++;
            PlayerPrefs.SetInt(keyForMapLock, unlockLevel);
            PlayerPrefs.Save();
        }
    }

    public static int getLevelLockNum() {
        // A fresh install has no key yet, so the default of 1 leaves only the first level open.
        return PlayerPrefs.GetInt(keyForMapLock, 1);
    }
    public enum PlatFormType {
        Unity_IOS,
        Unity_GOOGLEPLAY,
        Unity_AMAZON,
    }
    public static PlatFormType getPlatformCode() {
		// Editor runs have no Java side to query, so they return Google Play before AndroidHelper
		// is touched.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			return PlatFormType.Unity_GOOGLEPLAY;
		}
		int platformCode = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
		Debug.Log("platformCode---------->" + platformCode);

		// Default kept for any code the switch doesn't list.
		PlatFormType type = PlatFormType.Unity_GOOGLEPLAY;

		// 32 maps to Google Play and 33 to Amazon; every other value keeps the Google Play
		// default.
		switch (platformCode) {
		case 32:
			type = PlatFormType.Unity_GOOGLEPLAY;
			break;
		case 33:
			type = PlatFormType.Unity_AMAZON;
			break;
		default:
			break;
		}
		
		return type;
	}
}
