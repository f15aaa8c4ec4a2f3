/*
 * Runs the loading screen. After the base load completes, it waits 4.5 s and asks loadNextCache
 * for the opening sprite sheet. When afterCacheLoaded runs, it records the current scene name and
 * switches to the opening scene.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using Spine;
using Spine.Unity;

public class LoadingSceneManager : BaseSceneManager
{
    public LoadingLayer loadingLayer;

    override protected void onLoadComplete()
    {
        StartCoroutine(go2Next());
    }
    IEnumerator go2Next()
    {
        yield return new WaitForSeconds(4.5f);
        string[] url = {
            "openning/openning.xml"
        };

        ResManager.AssetType[] type = {
            ResManager.AssetType.Sprites,
        };

        loadNextCache(url, type);
    }
    override protected void afterCacheLoaded()
    {
        //加载场景名称
        Loading.prevSceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(MyScenesConfigs.OpeningScene);
    }
}
