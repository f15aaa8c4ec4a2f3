using UnityEngine;

/// <summary>
/// Points of the screen's edges and centre, in world units (through the main camera).
/// </summary>
public static class Native2dScreenUtil
{
    public static Vector2 GetScreenCenter() { return point(0.5f, 0.5f); }
    public static Vector2 GetScreenTopCenter() { return point(0.5f, 1f); }
    public static Vector2 GetScreenBottomCenter() { return point(0.5f, 0f); }
    public static Vector2 GetScreenMiddleLeft() { return point(0f, 0.5f); }
    public static Vector2 GetScreenMiddleRight() { return point(1f, 0.5f); }
    public static Vector2 GetScreenTopLeft() { return point(0f, 1f); }
    public static Vector2 GetScreenTopRight() { return point(1f, 1f); }
    public static Vector2 GetScreenBottomLeft() { return point(0f, 0f); }
    public static Vector2 GetScreenBottomRight() { return point(1f, 0f); }

    // x and y as fractions of the screen's width and height.
    private static Vector2 point(float x, float y) {
        return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * x, Screen.height * y, 0));
    }
}
