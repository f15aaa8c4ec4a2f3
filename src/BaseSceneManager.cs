/*
 * Adds scene asset handling on top of the page start-up flow. A static cache array carries assets
 * from one scene to the next: loadNextCache loads them and flags them cached, and the next scene's
 * Start clears those flags when isCleanCache is set. When the page preload completes, newAssets
 * are loaded and joined with the carried cache into the assets array before LoadedComplate is
 * posted.
 */
using UnityEngine;

public class BaseSceneManager : BasePageManager {
	
    /// <summary>
    /// Static, so it outlives the scene that filled it and is read by the next scene manager.
    /// </summary>
    private static ResManager.Asset[] cacheAssets=null;

    [Header("可以手动面板加载，如果需要跨界面预加载一般留空")]
    public ResManager.Asset[] newAssets;
    private ResManager.Asset[] allAssets;
    public ResManager.Asset[] assets{
        get{
            return allAssets;
        }
    }

    [Header("记录是否清除此界面已加载的缓存")]
    public bool isCleanCache;

    public BaseSceneManager () {
        isCleanCache=true;
        newAssets=null;
        allAssets=null;
    }

    

    protected override void Start()
    {
        // Runs before base.Start, so the flags are cleared before this scene's own loading begins;
        // the array itself is kept and still joined into assets.
        cleanAssetCache();
        base.Start();
    }

    void cleanAssetCache(){
        if(cacheAssets!=null&&cacheAssets.Length>0&&isCleanCache){
             foreach(var asset in cacheAssets){
               asset.cached=false;
             }
        }
    }

    private void setAllAssets(){
        if(newAssets!=null&&newAssets.Length>0){
            ResManager.Instance.LoadGroup(newAssets,a=>{
              if(cacheAssets!=null&&cacheAssets.Length>0){
                  // New assets come first, then the cache: 2 new and 1 cached give 3 entries, with
                  // index 2 holding cacheAssets[0].
                  allAssets=new ResManager.Asset[newAssets.Length+cacheAssets.Length];
                  var l=newAssets.Length+cacheAssets.Length;
                  for(int i=0;i<l;i++){
                      if(i<newAssets.Length){
                          allAssets[i]=newAssets[i];
                      }else{
                          allAssets[i]=cacheAssets[i-newAssets.Length];
                      }
                  }
              }else{
                  allAssets=(ResManager.Asset[])newAssets.Clone();
              }
              // Posted once allAssets is filled, so listeners reading assets see this scene's.
              SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.LoadedComplate,null);
            });
        }else if(cacheAssets!=null&&cacheAssets.Length>0){
               allAssets=(ResManager.Asset[])cacheAssets.Clone();
               SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.LoadedComplate,null);

        }else{
         SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.LoadedComplate,null);
        }
    }

     override protected void onLoadComplete(){
        setAllAssets();
    }

    

    /// <summary>
    /// type needs an entry for each url, matched index by index.
    /// </summary>
    protected void loadNextCache(string[] url,ResManager.AssetType[] type){
         if(url!=null){

              var cacheList=new System.Collections.Generic.List<ResManager.Asset>();
              for(int i=0;i<url.Length;i++){
                 cacheList.Add(new ResManager.Asset(url[i],type[i],ResManager.AssetPath.StreamingAssets,false));
              }


              cacheAssets=cacheList.ToArray();
            
              if(cacheAssets!=null&&cacheAssets.Length>0){
                  ResManager.Instance.LoadGroup(cacheAssets,cacheLoaded);
              }else{
                  cacheLoaded();
              }
         }else{
             cacheLoaded();
         }       
       
    }

    /// <summary>
    /// assets is null when the group was empty or url was null, and then only the hook runs.
    /// </summary>
    private void cacheLoaded(ResManager.Asset[] assets=null){

        if(assets!=null&&assets.Length>0){
			foreach(ResManager.Asset asset in assets){
			   asset.cached=true;
			}
		}

        afterCacheLoaded();
    }

    virtual protected void afterCacheLoaded(){

    }
}
