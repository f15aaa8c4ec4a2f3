/*
 * Scene names used to load scenes by string.
 */
using UnityEngine;

public class MyScenesConfigs {
    public const string HomeScene = "HomeScene";
    public const string LoadingScene = "LoadingScene";
    public const string StoryScene = "StoryScene";
    public const string GuideScene = "GuideScene";
    public const string OpeningScene = "OpeningScene";
    public const string Level2EndingScene = "Level2EndingScene";
    public const string Level4EndingScene = "Level4EndingScene";
    public const string Level7EndingScene = "Level7EndingScene";
	public const string InWater = "InWater";
	/// <summary>
	/// The value differs from the field name, so anything loading MapScene gets the scene named
	/// here.
	/// </summary>
	public const string MapScene = "SelectScene";


    /// <summary>
    /// Zero-based, so "Level1" sits at index 0.
    /// </summary>
    public static string[] LevelScenes = new string[] { 
        "Level1",   "Level2", "Level3",
        "Level4",   "Level5", "Level6","Level7"
    };

	/// <summary>
	/// Five entries against seven in LevelScenes, so an index valid there, such as 5 or 6, is out
	/// of range here.
	/// </summary>
	public static string[] LevelOpeningScene = new string[]{
		"Level1OpeningScene",
		"Level2OpeningScene",
		"Level3OpeningScene",
		"Level4OpeningScene",
		"Level5OpeningScene",
	};
}
