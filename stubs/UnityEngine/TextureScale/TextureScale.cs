// Stand-in for the TextureScale script (global TextureScale): nearest-neighbour resize of a texture's pixels.
using UnityEngine;

public class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color32[] src = tex.GetPixels32();
        int w = tex.width, h = tex.height;
        var dst = new Color32[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
            for (int x = 0; x < newWidth; x++)
                dst[y * newWidth + x] = src[(y * h / newHeight) * w + x * w / newWidth];
        tex.Resize(newWidth, newHeight);
        tex.SetPixels32(dst);
        tex.Apply();
    }
}
