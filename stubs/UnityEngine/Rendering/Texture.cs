// Stand-in for Unity's Texture, Texture2D (pixels in memory, PNG/JPEG decode via StbImageSharp, PNG encode via StbImageWriteSharp), Sprite, Font and Material.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, DXT1 = 10 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
    }

    /// <summary>A texture holding RGBA pixels (rows top to bottom as decoded).</summary>
    public class Texture2D : Texture
    {
        byte[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height);
            m_Pixels = new byte[m_Width * m_Height * 4];
        }

        /// <summary>Decodes PNG or JPEG data, resizing the texture to the image; false (texture unchanged) when the data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                var img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                m_Width = img.Width; m_Height = img.Height; m_Pixels = img.Data;
                return true;
            }
            catch (Exception) { return false; }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new ImageWriter().WritePng(m_Pixels, m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        /// <summary>Writes a black opaque PNG of the given size (what a capture without a renderer gives).</summary>
        internal static byte[] BlankPng(int width, int height)
        {
            var t = new Texture2D(width, height);
            for (int i = 3; i < t.m_Pixels.Length; i += 4) t.m_Pixels[i] = 255;
            return t.EncodeToPNG();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>pivot is normalized to the rect (0..1); the sprite keeps it in pixels as Unity does.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) return null;
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture.name };
        }
    }

    public class Font : Object
    {
        /// <summary>A font asset from a .ttf/.otf file (only its name is kept: nothing is rendered).</summary>
        internal static Font FromFile(string path) => new Font { name = Path.GetFileNameWithoutExtension(path) };
    }

    public class Material : Object
    {
        public Material(Material source) { if (source != null) { name = source.name; mainTexture = source.mainTexture; } }
        public Texture mainTexture { get; set; }
    }
}
