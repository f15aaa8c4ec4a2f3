using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The map (select scene): a level button opens the level's guide scene, once the story atlas is
/// cached; levels above the unlocked one do nothing.
/// </summary>
public class SelectManager : BaseSceneManager
{
    // The map's art: the DynamicAssets under the manager's object.
    protected override void beforeLoad() {
        setAssetsInChild(new GameObject[] { gameObject });
    }

    public void onLevelClicked(int level) {
        if (level > AppConfigs.getLevelLockNum()) {
            return;
        }
        AppConfigs.levelNum = level;
        loadNextCache(new string[] { "story/story.xml" }, new ResManager.AssetType[] { ResManager.AssetType.Sprites });
    }

    protected override void afterCacheLoaded() {
        SceneManager.LoadScene(MyScenesConfigs.GuideScene);
    }
}
