 /*
  * Hands the opening controller's object to the base asset loader and gives it a changeScene
  * callback that caches the select sprites and then loads the map scene.
  */
 using UnityEngine;
 using UnityEngine.SceneManagement;

public class OpeningManager : BaseSceneManager {

	//コントローラー
	public OpeningController controller;

	protected override void beforeLoad() {
		GameObject[] objs = new GameObject[1] {controller.gameObject};
		setAssetsInChild(objs);
		controller.changeScene = () => {
			string[] xmlPaths = new string[1] {
				"select/select.xml"
			};
			ResManager.AssetType[] cacheAssetTypes = new ResManager.AssetType[1] {ResManager.AssetType.Sprites};
			loadNextCache(xmlPaths, cacheAssetTypes);
		};
	}

	protected override void afterCacheLoaded () {
		SceneManager.LoadScene(MyScenesConfigs.MapScene);
	}
}
