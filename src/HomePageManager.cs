/*
 * Registers the home page UI and game objects with the base scene manager and routes the UI's
 * changeScene to the loading scene. On load completion it posts a "test" notification and enters
 * the cover module.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class HomePageManager : BaseSceneManager
{
    [Space]
    public HomePageUIController uiController;
    public HomePageGameController gameController;

	protected override void beforeLoad()
    {
        GameObject[] gos = new GameObject[]
        {
            uiController.gameObject,
            gameController.gameObject
        };

        setAssetsInChild(gos);

        uiController.changeScene += () => {
            SceneManager.LoadSceneAsync(MyScenesConfigs.LoadingScene);

        };
    }

    static Action dz;

    protected override void onLoadComplete()
    {
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("test", null);
        base.onLoadComplete();
        // The second argument is true only while ads have not been removed by purchase.
        ModuleManager.Instance.EnterModule("salon2.0_cover", !PluginManager.Instance.IsAdRemovedByIAP);
    }
}
