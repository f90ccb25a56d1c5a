// Stand-in for the TextureScale script (global namespace): resizes a Texture2D in place, sampling its
// pixels bilinearly.
using UnityEngine;

/// <summary>
/// Resamples on the calling thread with corner pixels mapped onto corner pixels, then resizes the
/// texture, writes the result and applies it.
/// </summary>
public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width;
        int height = tex.height;
        Color[] source = tex.GetPixels();
        Color[] result = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
        float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float sy = y * ratioY;
            int y0 = Mathf.Min((int)sy, height - 1);
            int y1 = Mathf.Min(y0 + 1, height - 1);
            float fy = sy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float sx = x * ratioX;
                int x0 = Mathf.Min((int)sx, width - 1);
                int x1 = Mathf.Min(x0 + 1, width - 1);
                float fx = sx - x0;
                Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx);
                Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx);
                result[y * newWidth + x] = Color.Lerp(bottom, top, fy);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }
}
