/// <summary>
/// An atlas loaded from StreamingAssets, as ResManager.GetAsset returns it.
/// </summary>
public class AssetOfStreamingAssets : ResManager.Asset
{
    public AssetOfStreamingAssets(string url, ResManager.AssetType type, ResManager.AssetPath path, bool cached)
        : base(url, type, path, cached) {
    }
}
