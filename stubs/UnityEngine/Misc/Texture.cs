// Stand-in for Unity's UnityEngine.Texture, Texture2D and RenderTexture (the engine is not on
// this machine). Textures keep their size and settings; no pixels are drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private byte[] m_ImageBytes;

        public Texture2D() { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
        }

        // Keeps the encoded image and takes its size from the PNG or JPEG header, as Unity resizes
        // the texture to the image.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h))) return false;
            m_ImageBytes = data;
            m_Width = w;
            m_Height = h;
            return true;
        }

        // There is no screen to read and no graphics card to upload to.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        private static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
            w = BigEndian(d, 16, 4);
            h = BigEndian(d, 20, 4);
            return true;
        }

        // Walks the JPEG segments to the first start-of-frame marker, which holds the size.
        private static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                int length = BigEndian(d, i + 2, 2);
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    if (i + 8 >= d.Length) return false;
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }

        private static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int k = 0; k < count; k++) v = (v << 8) | d[at + k];
            return v;
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Temporary = new List<RenderTexture>();

        public static RenderTexture active { get; set; }

        public int depth { get; private set; }
        public RenderTextureFormat format { get; private set; }

        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() { return true; }
        public void Release() { }

        // Temporary textures are pooled: a released one of the same shape is handed out again.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture rt = s_Temporary.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (rt == null) return new RenderTexture(width, height, depthBuffer, format);
            s_Temporary.Remove(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Temporary.Contains(temp)) s_Temporary.Add(temp);
        }
    }
}
