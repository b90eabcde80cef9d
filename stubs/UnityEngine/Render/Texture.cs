// Stand-in for Unity's Texture, Texture2D, RenderTexture and ImageConversion: textures hold their
// pixels (bottom row first, as Unity does) and PNG goes through StbImageSharp/StbImageWriteSharp.
// Nothing renders into a RenderTexture, so ReadPixels reads blank pixels.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47, R8 = 63 }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public partial class Texture : Object
    {
        internal int Width;
        internal int Height;

        protected Texture()
        {
        }

        public int width
        {
            get { return Width; }
        }

        public int height
        {
            get { return Height; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public partial class Texture2D : Texture
    {
        private Color[] _pixels;

        private Texture2D() : this(2, 2)
        {
        }

        private static Texture2D _whiteTexture;

        public static Texture2D whiteTexture
        {
            get
            {
                if (_whiteTexture == null)
                {
                    _whiteTexture = new Texture2D(4, 4);
                    for (int y = 0; y < 4; y++)
                        for (int x = 0; x < 4; x++)
                            _whiteTexture.SetPixel(x, y, Color.white);
                }
                return _whiteTexture;
            }
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipChain and linear flags are ignored and only one level of pixels is kept, so every
        /// miplevel argument below is ignored too; Unity keeps a chain of mip levels and reads or
        /// writes the level asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            name = string.Empty;
            Allocate(width, height, textureFormat);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
        {
        }

        public TextureFormat format { get; private set; }

        private void Allocate(int width, int height, TextureFormat textureFormat)
        {
            Width = Math.Max(0, width);
            Height = Math.Max(0, height);
            format = textureFormat;
            _pixels = new Color[Width * Height];
            if (!HasAlpha)
                for (int i = 0; i < _pixels.Length; i++)
                    _pixels[i].a = 1f;
        }

        private bool HasAlpha
        {
            get { return format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1 && format != TextureFormat.ETC_RGB4 && format != TextureFormat.R8 && format != TextureFormat.R16 && format != TextureFormat.RHalf && format != TextureFormat.RFloat; }
        }

        private bool IsFloat
        {
            get { return format == TextureFormat.RHalf || format == TextureFormat.RGHalf || format == TextureFormat.RGBAHalf || format == TextureFormat.RFloat || format == TextureFormat.RGFloat || format == TextureFormat.RGBAFloat; }
        }

        // Stores a colour as the texture format keeps it: 8-bit formats quantise, formats without
        // alpha read back opaque.
        private Color Stored(Color c)
        {
            if (!IsFloat)
                c = (Color32)c;
            if (!HasAlpha)
                c.a = 1f;
            return c;
        }

        private int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % Width) + Width) % Width;
                y = ((y % Height) + Height) % Height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, Width - 1);
                y = Mathf.Clamp(y, 0, Height - 1);
            }
            return y * Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            return _pixels.Length == 0 ? Color.clear : _pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < Width && y < Height)
                _pixels[y * Width + x] = Stored(color);
        }

        public Color[] GetPixels(int miplevel = 0)
        {
            return (Color[])_pixels.Clone();
        }

        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            SetPixels(0, 0, Width, Height, colors, miplevel);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32(int miplevel = 0)
        {
            return Array.ConvertAll(_pixels, c => (Color32)c);
        }

        public void SetPixels32(Color32[] colors, int miplevel = 0)
        {
            SetPixels(Array.ConvertAll(colors, c => (Color)c), miplevel);
        }

        /// <summary>
        /// Empty: nothing is uploaded, and the pixels stay readable even with makeNoLongerReadable,
        /// which in Unity frees the CPU copy so that later GetPixels calls fail.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height, format);
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            Allocate(width, height, format);
            return true;
        }

        // Reads from RenderTexture.active (or the screen); nothing is ever rendered there, so the
        // pixels read are blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.clear);
        }

        internal byte[] ToBytes(int components)
        {
            var data = new byte[Width * Height * components];
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    Color32 c = _pixels[y * Width + x];
                    int o = ((Height - 1 - y) * Width + x) * components;
                    data[o] = c.r;
                    data[o + 1] = c.g;
                    data[o + 2] = c.b;
                    if (components == 4)
                        data[o + 3] = c.a;
                }
            return data;
        }

        internal void FromImage(ImageResult image, TextureFormat textureFormat)
        {
            Allocate(image.Width, image.Height, textureFormat);
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int o = ((Height - 1 - y) * Width + x) * 4;
                    var d = image.Data;
                    _pixels[y * Width + x] = Stored(new Color32(d[o], d[o + 1], d[o + 2], d[o + 3]));
                }
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int components = tex.format == TextureFormat.RGB24 ? 3 : 4;
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(tex.ToBytes(components), tex.width, tex.height,
                    components == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable; Unity marks the texture as no
        /// longer readable when it is true.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length == 0)
                return false;
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            bool png = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            tex.FromImage(image, png ? TextureFormat.ARGB32 : TextureFormat.RGB24);
            return true;
        }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            Width = width;
            Height = height;
            this.depth = depth;
            this.format = format;
            name = string.Empty;
        }

        public static RenderTexture active { get; set; }

        public new int width
        {
            get { return Width; }
            set { Width = value; }
        }

        public new int height
        {
            get { return Height; }
            set { Height = value; }
        }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public bool useMipMap { get; set; }

        private bool _created;

        public bool IsCreated()
        {
            return _created;
        }

        public bool Create()
        {
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Always builds a new texture, with no pool; Unity hands back a released temporary of
            // matching size and format when it has one.
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp?.Release();
        }
    }
}
