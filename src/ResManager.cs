using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Loads sprite atlases (TexturePacker generic XML with its PNG page) and textures from
/// StreamingAssets. Callbacks come on a later frame, as file loading does in Unity. Lives on a
/// hidden object that survives scene changes; each atlas url is read once.
/// </summary>
public class ResManager : MonoBehaviour
{
    public enum AssetType { Sprites }

    public enum AssetPath { StreamingAssets }

    [Serializable]
    public class Asset
    {
        public string url;
        public AssetType type;
        public AssetPath path;
        /// <summary>Set by the scene managers for the atlases carried over to the next scene.</summary>
        public bool cached;
        public Dictionary<string, Sprite> sprites;

        public Asset(string url, AssetType type, AssetPath path, bool cached) {
            this.url = url;
            this.type = type;
            this.path = path;
            this.cached = cached;
        }
    }

    private static ResManager instance;
    private Dictionary<string, AssetOfStreamingAssets> loaded = new Dictionary<string, AssetOfStreamingAssets>();

    public static ResManager Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("ResManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ResManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Fills each asset's sprites, then calls back with the same array.
    /// </summary>
    public void LoadGroup(Asset[] assets, Action<Asset[]> callback) {
        StartCoroutine(loadGroup(assets, callback));
    }

    IEnumerator loadGroup(Asset[] assets, Action<Asset[]> callback) {
        yield return null;
        foreach (Asset asset in assets) {
            asset.sprites = loadAtlas(asset.url, asset.type).sprites;
        }
        if (callback != null) {
            callback(assets);
        }
    }

    /// <summary>
    /// The loaded atlas at url, or null when it has not been loaded.
    /// </summary>
    public AssetOfStreamingAssets GetAsset(string url, AssetPath path = AssetPath.StreamingAssets) {
        AssetOfStreamingAssets asset;
        loaded.TryGetValue(url, out asset);
        return asset;
    }

    /// <summary>
    /// A new texture each call (the callers destroy the ones they replace), named after its path.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> callback) {
        StartCoroutine(loadTexture(path, callback));
    }

    IEnumerator loadTexture(string path, Action<Texture2D> callback) {
        yield return null;
        Texture2D texture = readTexture(path);
        texture.name = path;
        callback(texture);
    }

    private AssetOfStreamingAssets loadAtlas(string url, AssetType type) {
        AssetOfStreamingAssets asset;
        if (loaded.TryGetValue(url, out asset)) {
            return asset;
        }
        XElement atlas = XDocument.Load(Path.Combine(Application.streamingAssetsPath, url)).Root;
        string page = Path.Combine(Path.GetDirectoryName(url), (string)atlas.Attribute("imagePath"));
        Texture2D texture = readTexture(page);
        texture.name = page;
        asset = new AssetOfStreamingAssets(url, type, AssetPath.StreamingAssets, false);
        asset.sprites = new Dictionary<string, Sprite>();
        foreach (XElement sub in atlas.Elements("SubTexture")) {
            float w = number(sub, "width");
            float h = number(sub, "height");
            // TexturePacker counts y from the top, Unity from the bottom.
            Rect rect = new Rect(number(sub, "x"), texture.height - number(sub, "y") - h, w, h);
            Sprite sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
            sprite.name = (string)sub.Attribute("name");
            asset.sprites[sprite.name] = sprite;
        }
        loaded[url] = asset;
        return asset;
    }

    private static float number(XElement element, string name) {
        return float.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);
    }

    private static Texture2D readTexture(string path) {
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, path)));
        return texture;
    }
}
