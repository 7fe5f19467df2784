using UnityEngine;

/// <summary>
/// The picture of the last score screen, which LastScoreUI shows again on request.
/// </summary>
public static class ScreenshotSystem
{
    public static Sprite lastScroeUI;

    /// <summary>
    /// The screen as it is now, as a sprite; call it after WaitForEndOfFrame.
    /// </summary>
    public static Sprite ToSprite()
    {
        Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(screenRect, 0, 0);
        texture.Apply();
        return Sprite.Create(texture, screenRect, new Vector2(0.5f, 0.5f));
    }
}
