using UnityEngine;

/// <summary>
/// Captures the part of the screen its RectTransform covers.
/// </summary>
public class ScreenCaptureRect : MonoBehaviour
{
    public Texture2D Capture() {
        RectTransform rect = GetComponent<RectTransform>();
        // Same pixel size as GameHelper.isPointInRect: sizeDelta scaled by 100 * lossyScale.
        float scale = 100 * transform.lossyScale.x;
        int width = Mathf.RoundToInt(rect.sizeDelta.x * scale);
        int height = Mathf.RoundToInt(rect.sizeDelta.y * scale);
        Vector3 centre = Camera.main.WorldToScreenPoint(transform.position);
        Texture2D texture = new Texture2D(width, height);
        texture.ReadPixels(new Rect(centre.x - width * 0.5f, centre.y - height * 0.5f, width, height), 0, 0);
        texture.Apply();
        return texture;
    }
}
