// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: nothing is drawn.
// A Texture2D keeps its size and the pixels set on it; LoadImage keeps the file's bytes and reads the
// size from a PNG or JPEG header; EncodeToPNG writes the pixels as a real PNG (EncodeToJPG gives the
// loaded JPEG bytes back, or a PNG when there are none). The screen has no pixels, so ReadPixels reads none.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        int m_Width;
        int m_Height;

        public virtual int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public virtual int height
        {
            get => m_Height;
            set => m_Height = value;
        }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;
        byte[] m_Encoded;
        bool m_EncodedIsJpeg;

        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mip-chain flag is ignored and only one level of pixels is kept, where Unity also
        /// builds the smaller mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            if (!ReadSize(data, out int w, out int h, out bool jpeg)) return false;
            width = w;
            height = h;
            // The image is not decoded, so after loading every pixel reads as transparent black,
            // while Unity fills the pixels from the image.
            m_Pixels = null;
            m_Encoded = (byte[])data.Clone();
            m_EncodedIsJpeg = jpeg;
            format = jpeg ? TextureFormat.RGB24 : TextureFormat.ARGB32;
            return true;
        }

        /// <summary>
        /// Does nothing here because pixels are read straight from the kept array, while Unity
        /// uploads them to the GPU.
        /// </summary>
        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY) { }

        Color32[] Pixels()
        {
            int n = Math.Max(0, width) * Math.Max(0, height);
            if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = new Color32[n];
            return m_Pixels;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Pixels()[y * width + x] = color;
            m_Encoded = null;
        }

        public Color GetPixel(int x, int y)
        {
            if (width <= 0 || height <= 0) return Color.clear;
            // Out-of-range coordinates always clamp here, while Unity clamps or repeats them by
            // the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return Pixels()[y * width + x];
        }

        // Nearest pixel to the (u, v) point, 0..1 across the texture.
        public Color GetPixelBilinear(float u, float v) =>
            GetPixel((int)Math.Floor(u * width), (int)Math.Floor(v * height));

        /// <summary>
        /// The mip level is ignored, so any level gives the full pixel array.
        /// </summary>
        public Color32[] GetPixels32(int miplevel) => (Color32[])Pixels().Clone();

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            var p = Pixels();
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j, k = j * blockWidth + i;
                    if (px < 0 || py < 0 || px >= width || py >= height || k >= colors.Length) continue;
                    p[py * width + px] = colors[k];
                }
            m_Encoded = null;
        }

        public byte[] EncodeToPNG()
        {
            // Gives back the loaded PNG bytes unchanged, while Unity encodes the decoded pixels
            // again.
            if (m_Encoded != null && !m_EncodedIsJpeg) return (byte[])m_Encoded.Clone();
            return WritePng();
        }

        public byte[] EncodeToJPG()
        {
            if (m_Encoded != null && m_EncodedIsJpeg) return (byte[])m_Encoded.Clone();
            return WritePng();
        }

        byte[] WritePng()
        {
            int w = Math.Max(1, width), h = Math.Max(1, height);
            var p = width > 0 && height > 0 ? Pixels() : new Color32[1];
            var raw = new MemoryStream();
            // PNG rows run top to bottom; texture rows bottom to top.
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    var c = p[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true))
                raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w);
            BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8;   // bits per channel
            ihdr[9] = 6;   // RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            BigEndian(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            var crc = new byte[4];
            BigEndian(crc, 0, Crc(body));
            s.Write(crc, 0, 4);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }

        // Size from a PNG IHDR or a JPEG start-of-frame marker.
        static bool ReadSize(byte[] d, out int w, out int h, out bool jpeg)
        {
            w = h = 0;
            jpeg = false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                jpeg = true;
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    if (m == 0xFF) { i++; continue; }
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public sealed class RenderTexture : Texture
    {
        RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }
}
