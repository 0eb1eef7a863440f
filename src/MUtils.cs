using UnityEngine;

/// <summary>
/// Screen size in world units, seen through the main orthographic camera.
/// </summary>
public static class MUtils
{
    public static float GetScreenWidthOfWorld()
    {
        return Camera.main.aspect * Camera.main.orthographicSize * 2;
    }

    public static float GetScreenHeightOfWorld()
    {
        return Camera.main.orthographicSize * 2;
    }
}
