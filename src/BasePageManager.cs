/*
 * Gives every page a start-up sequence: Start calls the beforeLoad hook, where subclasses pick
 * targets for setAssetsInChild, then ResLoaded passes the gathered DynamicAsset components to
 * DynamicAsset.Init with onLoadComplete as its callback, or calls onLoadComplete directly when
 * none were gathered.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BasePageManager : MonoBehaviour
{

   
   private DynamicAsset[] preloadDyAssets;
   private List<DynamicAsset> assetList=new List<DynamicAsset>();  

   public BasePageManager ()
	{
		preloadDyAssets = null;
	}

    
	virtual protected void Start ()
	{
      beforeLoad();
      ResLoaded();
	}

    virtual protected void beforeLoad(){
        
    }

    protected void setAssetsInChild(GameObject[] targets=null){
        if(targets!=null&&targets.Length>0){
            foreach(GameObject go in targets){
                if(go){
                   // Each target's result here is only temporary; the running list below collects
                   // them.
                   preloadDyAssets=go.GetComponentsInChildren<DynamicAsset>();
                   assetList.AddRange(preloadDyAssets);
                }
                 
            }

             // Assets from every target are accumulated in assetList; calling this twice adds
             // duplicates.
             preloadDyAssets=assetList.ToArray();

             
        }
    }

    protected void ResLoaded(){
        if(preloadDyAssets!=null&&preloadDyAssets.Length>0){
            DynamicAsset.Init(preloadDyAssets,onLoadComplete);
        }else{
            // Also reached when setAssetsInChild was never called or got no live targets, since
            // preloadDyAssets then stays null.
            onLoadComplete();
        }
    }

    virtual protected void onLoadComplete(){
        SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.LoadedComplate,null);
    }

	virtual protected void DestroyAssets ()
	{
		foreach (DynamicAsset da in preloadDyAssets) {
			da.autoDisposeAsset = true;
		}
	}
}
