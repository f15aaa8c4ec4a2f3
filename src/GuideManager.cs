/*
 * Controls how the guide scene is left. GuideUI ends its sequence by calling the changeScene
 * callback set here, and the map button route arrives as an OnSceneDone notification. Levels up to
 * 5 jump straight to their opening scene, while other levels first call loadNextCache and let
 * afterCacheLoaded pick the map or the level scene from go2Map.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuideManager : BaseSceneManager
{
    public GuideUI guideUI;

    public Action loadCompleta = null;

    /// <summary>
    /// Set only by onSceneDone; it tells afterCacheLoaded to go to the map instead of the level
    /// scene.
    /// </summary>
    bool go2Map = false;
    int levelNum = AppConfigs.levelNum;
    protected override void beforeLoad()
    {
        GameObject[] gos = new GameObject[]
        {
            guideUI.gameObject,
        };
        setAssetsInChild(gos);
        guideUI.changeScene = () => {
            if (levelNum <= 5)
            {
                // The scene arrays are zero-based while levels count from 1, so level 3 opens
                // LevelOpeningScene[2].
                SceneManager.LoadSceneAsync(MyScenesConfigs.LevelOpeningScene[levelNum - 1]);
            }
            else if (levelNum == 6)
            {
                string[] urls = new string[] {
                    "levels/level" + levelNum + "/level" + levelNum + "_banner1.xml",
                    "levels/level" + levelNum + "/level" + levelNum + "_banner2.xml"
                };
                ResManager.AssetType[] types = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites };
                loadNextCache(urls, types);
            }
            else
            {
                loadNextCache(null, null);
            }
        };
    }

    protected override void onLoadComplete()
    {
        if (loadCompleta != null)
        {
            loadCompleta();
        }
    }

    protected override void afterCacheLoaded()
    {
        if (go2Map)
        {
            SceneManager.LoadScene(MyScenesConfigs.MapScene);
        }
        else
        {
            SceneManager.LoadSceneAsync(MyScenesConfigs.LevelScenes[levelNum - 1]);
        }
    }

    protected override void Start()
    {
        base.Start();

        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.OnSceneDone, onSceneDone);
    }

    protected virtual void onSceneDone(Notification notification)
    {
        // Set before loadNextCache, so the flag is already true when afterCacheLoaded reads it.
        go2Map = true;
        string[] urls = new string[] { "select/select.xml" };
        ResManager.AssetType[] types = new ResManager.AssetType[] { ResManager.AssetType.Sprites };
        loadNextCache(urls, types);
    }

    private void OnDestroy()
    {
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.OnSceneDone, onSceneDone);
    }
}
