using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes its sprite (spriteName in the atlas at url) into the Image or SpriteRenderer on its object
/// once the page manager loads it.
/// </summary>
public class DynamicAsset : MonoBehaviour
{
    public string url;
    public string spriteName;
    public bool autoDisposeAsset;

    /// <summary>
    /// Loads every atlas the components name, sets their sprites, then calls onDone once.
    /// </summary>
    public static void Init(DynamicAsset[] dynamicAssets, Action onDone) {
        ResManager.Asset[] assets = new ResManager.Asset[dynamicAssets.Length];
        for (int i = 0; i < assets.Length; i++) {
            assets[i] = new ResManager.Asset(dynamicAssets[i].url, ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false);
        }
        ResManager.Instance.LoadGroup(assets, loaded => {
            for (int i = 0; i < loaded.Length; i++) {
                // The scene may have closed while loading.
                if (dynamicAssets[i]) {
                    dynamicAssets[i].setSprite(loaded[i].sprites[dynamicAssets[i].spriteName]);
                }
            }
            if (onDone != null) {
                onDone();
            }
        });
    }

    private void setSprite(Sprite sprite) {
        Image image = GetComponent<Image>();
        if (image != null) {
            image.sprite = sprite;
        } else {
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
