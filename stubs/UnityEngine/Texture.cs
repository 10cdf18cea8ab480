// Stand-in for the Unity engine: Texture, Texture2D, RenderTexture and Font (pixels kept, nothing drawn).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>The base of textures: a size.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    /// <summary>
    /// A texture of pixels. A blank one is black; LoadImage reads a PNG or JPEG's size and keeps the encoded
    /// image; EncodeToPNG writes the pixels as a real PNG.
    /// </summary>
    public class Texture2D : Texture
    {
        private static Texture2D white;

        private Color32[] pixels;
        private byte[] encoded;
        private bool encodedIsJpeg;

        private Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color32[width * height];
        }

        public TextureFormat format { get; private set; }

        /// <summary>A small white texture.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4);
                    for (int i = 0; i < white.pixels.Length; i++)
                    {
                        white.pixels[i] = new Color32(255, 255, 255, 255);
                    }
                }
                return white;
            }
        }

        /// <summary>Reads a PNG or JPEG's size and keeps the image; false when the data is neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            bool jpeg;
            if (data == null || !ReadImageSize(data, out w, out h, out jpeg))
            {
                return false;
            }
            width = w;
            height = h;
            encoded = (byte[])data.Clone();
            encodedIsJpeg = jpeg;
            // LoadImage here only reads the image size and keeps the encoded bytes, unlike Unity,
            // which decodes the pixels; the pixels are dropped, so a later ReadPixels or an
            // EncodeToPNG of a loaded JPEG works on a fresh all-zero buffer.
            pixels = null;
            return true;
        }

        /// <summary>Copies screen pixels: nothing is rendered, so the region reads black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            EnsurePixels();
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x;
                    int py = destY + y;
                    if (px >= 0 && px < width && py >= 0 && py < height)
                    {
                        pixels[py * width + px] = new Color32(0, 0, 0, 255);
                    }
                }
            }
            encoded = null;
        }

        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, which uploads changed pixels to the GPU;
        /// here the pixel array is used directly.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            if (pixels == null && encoded != null && !encodedIsJpeg)
            {
                return (byte[])encoded.Clone();
            }
            EnsurePixels();
            return Png.Encode(pixels, width, height);
        }

        /// <summary>The loaded JPEG as it is (the same picture); null for anything else, which is logged.</summary>
        public byte[] EncodeToJPG(int quality)
        {
            // The quality argument is ignored here, and only a loaded JPEG comes back as its
            // original bytes; Unity encodes any readable texture to JPEG at the given quality.
            if (pixels == null && encoded != null && encodedIsJpeg)
            {
                return (byte[])encoded.Clone();
            }
            Debug.LogError("EncodeToJPG: the engine stand-in re-encodes only loaded JPEG images.");
            return null;
        }

        private void EnsurePixels()
        {
            if (pixels == null)
            {
                pixels = new Color32[width * height];
            }
        }

        private static bool ReadImageSize(byte[] data, out int w, out int h, out bool jpeg)
        {
            w = h = 0;
            jpeg = false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < data.Length)
            {
                if (data[i] != 0xFF)
                {
                    return false;
                }
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (data[i + 5] << 8) | data[i + 6];
                    w = (data[i + 7] << 8) | data[i + 8];
                    jpeg = true;
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }

        /// <summary>A plain PNG writer (RGBA, 8 bits, no filtering).</summary>
        private static class Png
        {
            private static readonly uint[] CrcTable = MakeCrcTable();

            public static byte[] Encode(Color32[] pixels, int width, int height)
            {
                byte[] raw = new byte[height * (width * 4 + 1)];
                int o = 0;
                for (int y = height - 1; y >= 0; y--)
                {
                    raw[o++] = 0;
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        raw[o++] = c.r;
                        raw[o++] = c.g;
                        raw[o++] = c.b;
                        raw[o++] = c.a;
                    }
                }
                byte[] compressed;
                using (MemoryStream z = new MemoryStream())
                {
                    using (ZLibStream zlib = new ZLibStream(z, CompressionLevel.Optimal, true))
                    {
                        zlib.Write(raw, 0, raw.Length);
                    }
                    compressed = z.ToArray();
                }
                using (MemoryStream png = new MemoryStream())
                {
                    png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                    byte[] header = new byte[13];
                    WriteInt(header, 0, width);
                    WriteInt(header, 4, height);
                    header[8] = 8;
                    header[9] = 6;
                    WriteChunk(png, "IHDR", header);
                    WriteChunk(png, "IDAT", compressed);
                    WriteChunk(png, "IEND", new byte[0]);
                    return png.ToArray();
                }
            }

            private static void WriteChunk(Stream stream, string type, byte[] data)
            {
                byte[] length = new byte[4];
                WriteInt(length, 0, data.Length);
                stream.Write(length, 0, 4);
                byte[] typeAndData = new byte[4 + data.Length];
                Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
                Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
                stream.Write(typeAndData, 0, typeAndData.Length);
                uint crc = 0xFFFFFFFF;
                foreach (byte b in typeAndData)
                {
                    crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
                }
                byte[] crcBytes = new byte[4];
                WriteInt(crcBytes, 0, (int)(crc ^ 0xFFFFFFFF));
                stream.Write(crcBytes, 0, 4);
            }

            private static void WriteInt(byte[] buffer, int offset, int value)
            {
                buffer[offset] = (byte)(value >> 24);
                buffer[offset + 1] = (byte)(value >> 16);
                buffer[offset + 2] = (byte)(value >> 8);
                buffer[offset + 3] = (byte)value;
            }

            private static uint[] MakeCrcTable()
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                return table;
            }
        }
    }

    /// <summary>A texture that cameras render into (nothing is rendered).</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The target that ReadPixels reads from (null: the screen).</summary>
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Create allocates nothing and always returns true in this stub, unlike Unity, which
        /// creates the render target on the GPU; the depth argument is ignored too.
        /// </summary>
        public bool Create()
        {
            return true;
        }
    }

    /// <summary>A font asset.</summary>
    public class Font : Object
    {
    }
}
