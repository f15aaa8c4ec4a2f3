/*
 * Shows an ad unless ads were removed by purchase, increments AppConfigs.levelCount, places the
 * home cover and loops the home music.
 */
using UnityEngine;

public class HomePageGameController : MonoBehaviour
{
    Transform bgCover;
	void Start ()
    {
        //加速出广告
        if(!PluginManager.Instance.IsAdRemovedByIAP)
        {
            PluginManager.Instance.adsPlugin.ShowAd(2722);
        }

        AppConfigs.levelCount++;
        bgCover = transform.Find("homeCover");
        GameObject canvas = GameObject.Find("Canvas");
        // The 236 offset is scaled by the canvas's y scale so the cover keeps the same canvas
        // height above the bottom centre.
        bgCover.position = Native2dScreenUtil.GetScreenBottomCenter() + new Vector2(0, 236* canvas.transform.localScale.y);
        AudioManager.Instance.PlayBgMusic("sounds/bg/home", true);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
