/*
 * Leaves an ending scene for the map. When the "jumpNextScene" notification arrives, it loads the
 * select sprite sheet through loadNextCache, and afterCacheLoaded then loads the map scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEndingManager : BaseSceneManager
{
    protected override void Start()
    {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("jumpNextScene", changeScene);
    }

    /// <summary>
    /// 跳转场景
    /// </summary>
    /// <param name="notifi"></param>
    public void changeScene(Notification notifi)
    {
        string[] urls = new string[] { "select/select.xml" };
        ResManager.AssetType[] types = new ResManager.AssetType[] { ResManager.AssetType.Sprites };
        loadNextCache(urls, types);
    }

    protected override void afterCacheLoaded()
    {
        SceneManager.LoadSceneAsync(MyScenesConfigs.MapScene);
    }
    private void OnDestroy()
    {
        // Unregisters the handler that Start added, so each registration is paired with a removal.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("jumpNextScene", changeScene);
    }
}
