/*
 * Acts as a splash screen. It waits for the network-check callback, pauses 5 seconds, caches the
 * home sprite set and then opens the home scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LaunchPageManager : BaseSceneManager
{
    [SerializeField]
    private GameObject _image;

    protected override void Start () {
		PluginManager.Instance.AddNetworkCheckCallBack((string obj)=>{
            StartCoroutine(toNext());
        });
    }

    IEnumerator toNext() {
        yield return new WaitForSeconds(5);

        string[] url = { "home/home.xml" };
        ResManager.AssetType[] type = { ResManager.AssetType.Sprites };
        loadNextCache(url, type);
    }

    /// <summary>
    /// Serves as the base class's after-cache step and opens the home scene.
    /// </summary>
    protected override void afterCacheLoaded() {
        SceneManager.LoadScene(MyScenesConfigs.HomeScene);
    }
}
