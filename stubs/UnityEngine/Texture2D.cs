// Part of the Unity engine stand-in: Texture, Texture2D and Sprite.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    /// <summary>Pixels in memory, rows bottom up as in Unity; PNG/JPG decoded and encoded with System.Drawing.</summary>
    public class Texture2D : Texture
    {
        int m_Width, m_Height;
        Color32[] m_Pixels;
        static Texture2D s_White;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored and only the full-size pixels exist, whereas Unity builds a mip
        /// chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format is only recorded: pixels are always kept as four-channel Color32, so a
            // texture made as RGB24 here keeps any alpha set on it, whereas Unity's would read
            // back opaque.
            format = textureFormat;
            Allocate(width, height);
        }

        void Allocate(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        public TextureFormat format { get; private set; }

        /// <summary>The 4x4 white texture Unity shows where a UI graphic has none.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (Object.IsNull(s_White))
                {
                    s_White = new Texture2D(4, 4);
                    for (int i = 0; i < s_White.m_Pixels.Length; i++) s_White.m_Pixels[i] = new Color32(255, 255, 255, 255);
                }
                return s_White;
            }
        }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color32[])m_Pixels.Clone();
            return copy;
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>Decodes PNG/JPG (or another image System.Drawing reads) and takes its size; false if it is none.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // markNonReadable is ignored, so the pixels stay readable after loading, whereas Unity
            // drops its CPU copy and later GetPixel calls there throw.
            if (data == null || data.Length == 0) return false;
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Bitmap image = new Bitmap(ms))
                using (Bitmap bmp = image.Clone(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), PixelFormat.Format32bppArgb))
                {
                    BitmapData bits = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] raw = new byte[bits.Stride * bmp.Height];
                    Marshal.Copy(bits.Scan0, raw, 0, raw.Length);
                    bmp.UnlockBits(bits);
                    Allocate(bmp.Width, bmp.Height);
                    format = TextureFormat.RGBA32;
                    for (int y = 0; y < m_Height; y++)
                        for (int x = 0; x < m_Width; x++)
                        {
                            int i = (m_Height - 1 - y) * bits.Stride + x * 4;
                            m_Pixels[y * m_Width + x] = new Color32(raw[i + 2], raw[i + 1], raw[i], raw[i + 3]);
                        }
                }
                return true;
            }
            catch (ArgumentException) { return false; }
            catch (ExternalException) { return false; }
        }

        public byte[] EncodeToPNG() { return Encode(ImageFormat.Png, PixelFormat.Format32bppArgb, null); }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            EncoderParameters p = new EncoderParameters(1);
            p.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
            return Encode(ImageFormat.Jpeg, PixelFormat.Format24bppRgb, p);
        }

        byte[] Encode(ImageFormat imageFormat, PixelFormat pixelFormat, EncoderParameters parameters)
        {
            using (Bitmap argb = new Bitmap(m_Width, m_Height, PixelFormat.Format32bppArgb))
            {
                BitmapData bits = argb.LockBits(new System.Drawing.Rectangle(0, 0, m_Width, m_Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] raw = new byte[bits.Stride * m_Height];
                for (int y = 0; y < m_Height; y++)
                    for (int x = 0; x < m_Width; x++)
                    {
                        Color32 c = m_Pixels[y * m_Width + x];
                        int i = (m_Height - 1 - y) * bits.Stride + x * 4;
                        raw[i] = c.b; raw[i + 1] = c.g; raw[i + 2] = c.r; raw[i + 3] = c.a;
                    }
                Marshal.Copy(raw, 0, bits.Scan0, raw.Length);
                argb.UnlockBits(bits);
                using (Bitmap bmp = argb.Clone(new System.Drawing.Rectangle(0, 0, m_Width, m_Height), pixelFormat))
                using (MemoryStream ms = new MemoryStream())
                {
                    ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), e => e.FormatID == imageFormat.Guid);
                    bmp.Save(ms, codec, parameters);
                    return ms.ToArray();
                }
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
            // or repeats them by the texture's wrap mode, whose default is Repeat.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }

        /// <summary>A block of pixels, row by row from its bottom row.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
            return block;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>Copies a block of the screen to (destX, destY); nothing is drawn, so the screen reads as opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        /// <summary>Pixels are used as set; there is no GPU copy to update.</summary>
        public void Apply() { }

        /// <summary>New size with undefined (here: cleared) contents, as in Unity.</summary>
        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) return null;
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture.");
                return null;
            }
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }
}
