/// <summary>
/// Extends the page start-up with an inspector-set asset group: Start runs beforeLoad, loads assets
/// through ResManager, and only afterLoaded continues into ResLoaded and the DynamicAsset preload.
/// </summary>
public class BasePopManager : BasePageManager {

    public ResManager.Asset[] assets;

    public BasePopManager () {
        assets=null;
    }


    override protected void Start (){
         beforeLoad();
         loadAssets();
    }

    protected void loadAssets(){
        if(assets!=null&&assets.Length>0){
            ResManager.Instance.LoadGroup(assets,afterLoaded);
        }else{
            // With no assets the chain goes on at once, leaving the callback's parameter null.
            afterLoaded();
        }
    }

    virtual protected void afterLoaded(ResManager.Asset[] assets=null){
        ResLoaded();
    }

    protected void playCommonSound(string name=""){
        AudioManager.Instance.PlaySoundEffect(name, 1f, 0f);
    }


}
