// Stand-in for Unity's asset classes: UnityEngine.Sprite, Texture, Texture2D, TextureFormat, TextAsset, AudioClip, Material, MaterialPropertyBlock, Bounds, ScriptableObject (blank, inert).
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public sealed partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height) { }

        /// <summary>
        /// Empty here; Unity's Apply uploads changed pixels, and ReadPixels copies screen pixels
        /// into the texture.
        /// </summary>
        public void Apply() { }

        public void LoadRawTextureData(byte[] data) { }

        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public sealed partial class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }

        public Texture2D texture { get { return m_Texture; } }

        public Rect rect { get { return m_Rect; } }

        /// <summary>
        /// Fixed at 100 pixels per unit and centred on the origin; Unity uses the pivot and
        /// pixelsPerUnit given to Create.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / 100f, m_Rect.height / 100f, 0f)); } }
    }

    public partial struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 size { get { return m_Extents * 2f; } }
    }

    public partial class TextAsset : Object
    {
        private readonly string m_Text;

        internal TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text { get { return m_Text; } }

        public override string ToString()
        {
            return m_Text;
        }
    }

    public sealed partial class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public partial class Material : Object
    {
        public Material(Material source)
        {
            // Only the name is copied here; Unity also copies the shader and properties.
            if (!ReferenceEquals(source, null)) name = source.name;
        }

        internal Material() { }

        public void SetColor(string name, Color value) { }

        public void SetTexture(string name, Texture value) { }

        public void SetTextureScale(string name, Vector2 value) { }
    }

    public sealed partial class MaterialPropertyBlock
    {
        public void SetColor(string name, Color value) { }

        public void SetTexture(string name, Texture value) { }
    }

    public partial class ScriptableObject : Object
    {
    }
}
