// Stand-in for the Unity engine: Texture, Texture2D (pixels kept, PNG written and sized back) and RenderTexture.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public enum TextureWrapMode { Clamp = 1 }

    public enum FilterMode { Point = 0, Trilinear = 2 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public int anisoLevel { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] crcTable;

        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format, mipmap and linear arguments are ignored, so an RGB24 texture keeps alpha in
        /// its pixels here, where Unity's RGB24 stores no alpha channel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }

        public Color[] GetPixels()
        {
            return pixels != null ? (Color[])pixels.Clone() : new Color[width * height];
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (pixels == null) pixels = new Color[width * height];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i < width && y + j < height)
                        pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        // Nothing is rendered, so there is nothing to read.
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Empty here; in Unity this uploads the pixels set so far to the graphics card.
        /// </summary>
        public void Apply() { }

        // An 8-bit RGBA PNG of the kept pixels, bottom row last as Unity stores rows bottom-up.
        public byte[] EncodeToPNG()
        {
            var raw = new byte[(width * 4 + 1) * height];
            int p = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[p++] = 0;
                for (int col = 0; col < width; col++)
                {
                    Color c = pixels != null ? pixels[row * width + col] : new Color(0f, 0f, 0f, 0f);
                    raw[p++] = ToByte(c.r);
                    raw[p++] = ToByte(c.g);
                    raw[p++] = ToByte(c.b);
                    raw[p++] = ToByte(c.a);
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width);
            WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Takes the size from a PNG header; the pixels start blank.
        public bool LoadImage(byte[] data)
        {
            // Only data that opens with the PNG signature loads here; Unity's LoadImage also
            // decodes JPG data.
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < Signature.Length; i++)
                if (data[i] != Signature[i]) return false;
            width = (int)ReadBE(data, 16);
            height = (int)ReadBE(data, 20);
            pixels = null;
            return true;
        }

        private static byte ToByte(float v)
        {
            return (byte)(Math.Clamp(v, 0f, 1f) * 255f + 0.5f);
        }

        private static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static uint ReadBE(byte[] b, int at)
        {
            return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)body.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(byte[] b, int at, int count, uint crc)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = at; i < at + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
