/*
 * Moves from a level's opening to its game scene. When jumpNextScene is posted, it caches that
 * level's two banner sprite sheets, except level 2, which caches nothing, and then loads the
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelOpenningManager : BaseSceneManager {
	//id
	private int levelNum = AppConfigs.levelNum;


	protected override void Start () {
		base.Start ();
		SingleTon<NotificationCenter>.Instance.AddNotificationEvent("jumpNextScene", changeScene);
	}


	//ゲームシーンに遷移
	public void changeScene(Notification notifi){
		if(levelNum == 2) {
			loadNextCache(null, null);
		}
		else {
			// For level 3 this gives levels/level3/level3_banner1.xml and
			// levels/level3/level3_banner2.xml.
			string[] xmlPaths = new string[2] {"levels/level" + levelNum + "/level" + levelNum + "_banner1.xml",
				"levels/level" + levelNum + "/level" + levelNum + "_banner2.xml"};
			ResManager.AssetType[] cacheAssetTypes = new ResManager.AssetType[2] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites};
			loadNextCache(xmlPaths, cacheAssetTypes);
		}
	}
	

	protected override void afterCacheLoaded () {
		// LevelScenes is zero-based, so level 3 loads entry 2.
		SceneManager.LoadSceneAsync(MyScenesConfigs.LevelScenes[levelNum - 1]);
	}


	protected void OnDestroy () {
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("jumpNextScene", changeScene);
	}
}
