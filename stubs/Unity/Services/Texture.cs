// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat (Unity engine textures): nothing is
// drawn, but a Texture2D holds real raw pixel data in its format, so it can be saved, loaded and scaled.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("Texture2D size must not be negative");
            }
            this.width = width;
            this.height = height;
            format = textureFormat;
            data = new byte[width * height * BytesPerPixel(textureFormat)];
        }

        public TextureFormat format { get; private set; }

        public byte[] GetRawTextureData()
        {
            return (byte[])data.Clone();
        }

        public void LoadRawTextureData(byte[] rawData)
        {
            if (rawData == null || rawData.Length < width * height * BytesPerPixel(format))
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            data = (byte[])rawData.Clone();
        }

        // Uploads to the graphics card in the engine; nothing to do here.
        public void Apply()
        {
        }

        // Row by row from the bottom left, as the engine orders them.
        public Color[] GetPixels()
        {
            Color[] pixels = new Color[width * height];
            int size = BytesPerPixel(format);
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = ReadPixel(i * size);
            }
            return pixels;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != width * height)
            {
                throw new ArgumentException("SetPixels: array size does not match the texture size");
            }
            int size = BytesPerPixel(format);
            // A fresh array: a copy made by Instantiate shares its pixels with the original until written.
            data = new byte[data.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                WritePixel(i * size, colors[i]);
            }
        }

        // New size, same format; the pixel contents are undefined (zeroed) afterwards, as in the engine.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            data = new byte[width * height * BytesPerPixel(format)];
            return true;
        }


        private static int BytesPerPixel(TextureFormat format)
        {
            switch (format)
            {
                case TextureFormat.Alpha8: return 1;
                case TextureFormat.RGB24: return 3;
                default: return 4;
            }
        }

        // Where red, green, blue and alpha stand in a pixel's bytes; -1 where the format has none (read as 1).
        private int[] Channels()
        {
            switch (format)
            {
                case TextureFormat.Alpha8: return new[] { -1, -1, -1, 0 };
                case TextureFormat.RGB24: return new[] { 0, 1, 2, -1 };
                case TextureFormat.ARGB32: return new[] { 1, 2, 3, 0 };
                default: return new[] { 0, 1, 2, 3 };
            }
        }

        private Color ReadPixel(int i)
        {
            int[] ch = Channels();
            float[] v = new float[4];
            for (int k = 0; k < 4; k++)
            {
                v[k] = ch[k] < 0 ? 1f : data[i + ch[k]] / 255f;
            }
            return new Color(v[0], v[1], v[2], v[3]);
        }

        private void WritePixel(int i, Color c)
        {
            int[] ch = Channels();
            float[] v = { c.r, c.g, c.b, c.a };
            for (int k = 0; k < 4; k++)
            {
                if (ch[k] >= 0)
                {
                    data[i + ch[k]] = ToByte(v[k]);
                }
            }
        }

        private static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
    }
}
