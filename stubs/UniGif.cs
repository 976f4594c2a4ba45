// Replacement for the UniGif plug-in: the GIF's frames are decoded by SkiaSharp into Texture2Ds
// (bottom row first, as Unity keeps textures), one frame a step of the coroutine, and handed to
// the callback with the loop count and the image size.
using System;
using System.Collections;
using System.Collections.Generic;
using SkiaSharp;
using UnityEngine;

public static class UniGif
{
    public class GifTexture
    {
        public Texture2D m_texture2d;
        public float m_delaySec;
        public GifTexture(Texture2D texture2d, float delaySec)
        {
            m_texture2d = texture2d;
            m_delaySec = delaySec;
        }
    }

    public static IEnumerator GetTextureListCoroutine(byte[] bytes, Action<List<GifTexture>, int, int, int> callback,
        FilterMode filterMode = FilterMode.Bilinear, TextureWrapMode wrapMode = TextureWrapMode.Clamp, bool debugLog = false)
    {
        var list = new List<GifTexture>();
        using (var data = SKData.CreateCopy(bytes))
        using (var codec = SKCodec.Create(data))
        {
            if (codec == null)
            {
                Debug.LogError("UniGif: not a GIF image.");
                yield break;
            }
            SKImageInfo info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            SKCodecFrameInfo[] frames = codec.FrameInfo;
            int count = Math.Max(1, frames.Length);
            var decoded = new SKBitmap[count];
            for (int i = 0; i < count; i++)
            {
                var bitmap = new SKBitmap(info);
                int prior = frames.Length > 0 ? frames[i].RequiredFrame : -1;
                if (prior >= 0) decoded[prior].CopyTo(bitmap);
                codec.GetPixels(info, bitmap.GetPixels(), new SKCodecOptions(i, prior));
                decoded[i] = bitmap;

                var pixels = new Color32[info.Width * info.Height];
                for (int y = 0; y < info.Height; y++)
                    for (int x = 0; x < info.Width; x++)
                    {
                        SKColor c = bitmap.GetPixel(x, y);
                        pixels[(info.Height - 1 - y) * info.Width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
                    }
                var texture = new Texture2D(info.Width, info.Height, TextureFormat.ARGB32, false) { filterMode = filterMode, wrapMode = wrapMode };
                texture.SetPixels32(pixels);
                texture.Apply();
                list.Add(new GifTexture(texture, frames.Length > 0 ? frames[i].Duration / 1000f : 0.1f));
                yield return null;
            }
            foreach (var b in decoded) b.Dispose();
            callback(list, codec.RepetitionCount, info.Width, info.Height);
        }
    }
}
