// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat (Unity engine textures): nothing is
// drawn, but a Texture2D holds real raw pixel data in its format, so it can be saved, loaded and scaled.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        RGBA4444 = 13,
        BGRA32 = 14,
        RFloat = 18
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

        public void Apply(bool updateMipmaps)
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

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return Resize(width, height);
        }

        private static int BytesPerPixel(TextureFormat format)
        {
            switch (format)
            {
                case TextureFormat.Alpha8: return 1;
                case TextureFormat.ARGB4444:
                case TextureFormat.RGB565:
                case TextureFormat.R16:
                case TextureFormat.RGBA4444: return 2;
                case TextureFormat.RGB24: return 3;
                default: return 4;
            }
        }

        private Color ReadPixel(int i)
        {
            switch (format)
            {
                case TextureFormat.Alpha8:
                    return new Color(1f, 1f, 1f, data[i] / 255f);
                case TextureFormat.RGB24:
                    return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, 1f);
                case TextureFormat.ARGB32:
                    return new Color(data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f, data[i] / 255f);
                case TextureFormat.BGRA32:
                    return new Color(data[i + 2] / 255f, data[i + 1] / 255f, data[i] / 255f, data[i + 3] / 255f);
                case TextureFormat.RGBA32:
                    return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
                default:
                    throw new ArgumentException("Unsupported texture format for pixel access: " + format);
            }
        }

        private void WritePixel(int i, Color c)
        {
            switch (format)
            {
                case TextureFormat.Alpha8:
                    data[i] = ToByte(c.a);
                    break;
                case TextureFormat.RGB24:
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    break;
                case TextureFormat.ARGB32:
                    data[i] = ToByte(c.a);
                    data[i + 1] = ToByte(c.r);
                    data[i + 2] = ToByte(c.g);
                    data[i + 3] = ToByte(c.b);
                    break;
                case TextureFormat.BGRA32:
                    data[i] = ToByte(c.b);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.r);
                    data[i + 3] = ToByte(c.a);
                    break;
                case TextureFormat.RGBA32:
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                    break;
                default:
                    throw new ArgumentException("Unsupported texture format for pixel access: " + format);
            }
        }

        private static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
    }
}
