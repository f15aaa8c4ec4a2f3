/*
 * Drives a level scene. The base start-up preloads the DynamicAsset components under the optional
 * controller and layer. An OnSceneDone notification then starts caching the select sprite sheet,
 * and once that cache is loaded the map scene opens. The OnSceneDone listener is added in Start
 * and removed in OnDestroy, so a destroyed level no longer reacts to it.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;
public class BaseLevelManager :BaseSceneManager {

    [Header("按需给予预加载资源的Layer组建,可为空")]
    public LevelLayer layer;

    [Header("按需给予预加载资源的UI组建,可为空")]
    public LevelController controller;

	protected override void Start () {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.OnSceneDone,onSceneDone);
	}


    #region  资源加载部分
    protected override void beforeLoad()
    {
        // Either may be left unassigned, as the headers allow; setAssetsInChild skips it.
        GameObject[] gameObjects=new GameObject[]{
            controller ? controller.gameObject : null,
            layer ? layer.gameObject : null
        };

         
        setAssetsInChild(gameObjects);
    }

    protected virtual void onSceneDone(Notification notification)
    {
        string[] url=new string[]{
                "select/select.xml"
            };
            ResManager.AssetType[] assetTypes=new ResManager.AssetType[]{
                ResManager.AssetType.Sprites
            };
            loadNextCache(url,assetTypes);
    }


    /// <summary>
    /// Reached through loadNextCache's cacheLoaded, after the loaded select assets have been
    /// flagged cached.
    /// </summary>
    protected override void afterCacheLoaded()
    {
        SceneManager.LoadScene(MyScenesConfigs.MapScene);
    }
    #endregion

    void OnDestroy()
    {
         SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.OnSceneDone,onSceneDone);
    }
  
}
