// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (a real pixel buffer), RenderTexture (a pixel buffer nothing draws into but clears), TextureFormat, FilterMode, TextureWrapMode and Graphics (Blit copies pixels).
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
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20
    }

    public class Texture : Object
    {
        internal Color[] m_Pixels = new Color[0];
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } set { ResizeBuffer(value, m_Height); } }
        public virtual int height { get { return m_Height; } set { ResizeBuffer(m_Width, value); } }

        internal void ResizeBuffer(int a_Width, int a_Height)
        {
            a_Width = Math.Max(0, a_Width);
            a_Height = Math.Max(0, a_Height);
            Color[] pixels = new Color[a_Width * a_Height];
            for (int y = 0; y < Math.Min(a_Height, m_Height); ++y)
            {
                for (int x = 0; x < Math.Min(a_Width, m_Width); ++x)
                {
                    pixels[y * a_Width + x] = m_Pixels[y * m_Width + x];
                }
            }
            m_Pixels = pixels;
            m_Width = a_Width;
            m_Height = a_Height;
        }

        internal Color PixelClamped(int a_X, int a_Y)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return Color.clear;
            }
            int x = Math.Max(0, Math.Min(m_Width - 1, a_X));
            int y = Math.Max(0, Math.Min(m_Height - 1, a_Y));
            return m_Pixels[y * m_Width + x];
        }

        internal void Fill(Color a_Color)
        {
            for (int i = 0; i < m_Pixels.Length; ++i)
            {
                m_Pixels[i] = a_Color;
            }
        }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// textureFormat and mipChain are ignored: every format keeps full Color pixels here,
        /// whereas Unity stores only the channels of the format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            ResizeBuffer(width, height);
        }

        /// <summary>The pixel at x, y (clamped to the edges).</summary>
        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates always clamp here, whereas Unity clamps or repeats them
            // according to wrapMode.
            return PixelClamped(x, y);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        /// <summary>Copies the area of RenderTexture.active (or the blank screen) into this texture at destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture active = RenderTexture.active;
            int sourceX = (int)source.x;
            int sourceY = (int)source.y;
            for (int y = 0; y < (int)source.height; ++y)
            {
                for (int x = 0; x < (int)source.width; ++x)
                {
                    Color color = active != null ? active.PixelClamped(sourceX + x, sourceY + y) : Color.black;
                    SetPixel(destX + x, destY + y, color);
                }
            }
        }

        /// <summary>
        /// Empty: SetPixel already writes the buffer that Blit and ReadPixels read, so changes show
        /// without Apply, unlike Unity, where they reach the GPU only on Apply.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The render texture ReadPixels reads from (null: the screen).</summary>
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            ResizeBuffer(width, height);
        }

        internal void Clear(Color a_Color)
        {
            Fill(a_Color);
        }
    }

    public static class Graphics
    {
        /// <summary>Copies the source pixels into dest (nothing is shaded: the material is ignored).</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            // A null dest just returns here, while Unity then draws to the screen.
            if (source == null || dest == null || ReferenceEquals(source, dest))
            {
                return;
            }
            for (int y = 0; y < dest.height; ++y)
            {
                for (int x = 0; x < dest.width; ++x)
                {
                    int sx = dest.width > 0 ? x * source.m_Width / dest.width : 0;
                    int sy = dest.height > 0 ? y * source.m_Height / dest.height : 0;
                    dest.m_Pixels[y * dest.width + x] = source.PixelClamped(sx, sy);
                }
            }
        }
    }
}
